using System;
using System.IO;
using System.Linq;
using PriceMatrix;

namespace PriceMatrixExample
{
    /// <summary>
    /// Opens (or creates) pricematrix10.db in the folder given on the command line, builds two
    /// category paths for a price, prints the tree read back from the file and finds or creates a
    /// manufacturer. Running it again reuses the same rows.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: mono PriceMatrixExample.exe <folder>");
                return 1;
            }
            string folder = Path.GetFullPath(args[0]);
            Directory.CreateDirectory(folder);
            // The database and its Backup folder both go to the given folder.
            AppDomain.CurrentDomain.SetData("DataDirectory", folder);
            DbHelper.DbFilePathCustom = Path.Combine(folder, DbHelper.DB_FILE_NAME);

            Price price = DbHelper.Db.Table<Price>().FirstOrDefault();
            if (price == null)
                DbHelper.Db.Insert(price = new Price());

            Category root = DbHelper.Db.LoadCategory(price.Id);
            DbHelper.Db.CategoriesConstructFromString(root, price.Id, "Electronics->Phones->Smartphones");
            DbHelper.Db.CategoriesConstructFromString(root, price.Id, "Electronics->Laptops");

            Console.WriteLine("Categories of price " + price.Id + " in " + DbHelper.DbFilePath + ":");
            Print(DbHelper.Db.LoadCategory(price.Id), 0);

            var manufacturers = new ManufacturerHelper();
            manufacturers.Init();
            Manufacturer m = manufacturers.FindByNameOrCreate(" Acme ");
            Console.WriteLine("Manufacturer '" + m.Name + "' has id " + m.Id + "; "
                + DbHelper.Db.Table<Manufacturer>().Count() + " manufacturer row(s) stored.");
            DbHelper.Db.Close();
            return 0;
        }

        static void Print(Category category, int depth)
        {
            Console.WriteLine(new string(' ', depth * 2) + category.Name + " (Id " + category.Id + ")");
            foreach (Category child in category.SubCategories)
                Print(child, depth + 1);
        }
    }
}
