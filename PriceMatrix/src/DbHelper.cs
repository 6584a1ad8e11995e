/*
 * Holds the application's single SQLite connection in a static field, opened lazily the first time
 * Db is read. Opening copies an existing database file into a Backup folder, or seeds a missing
 * one from a file beside the executable. It then makes sure every mapped table and two
 * Product2Category indexes exist. IndexExists reads SQLite's index list for a table and is called
 * from inside Init, after the connection is assigned.
 */
using PriceMatrix;
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using System.Windows.Forms;

namespace PriceMatrix
{
    public class DbHelper
    {
        /// <summary>
        /// Stays null until Init runs; callers go through Db, so the first read triggers Init.
        /// </summary>
        static CustomLogicSQLiteConnection _Db = null;

        public static CustomLogicSQLiteConnection Db
        {
            get
            {
                if(_Db == null)
                {
                    Init();
                }
                return _Db;
            }
        }

        public static string DB_FILE_NAME = "pricematrix10.db";
        public static string DbFilePathCustom = "";
        public static string DbFilePath
        {
            get
            {
                // A non-empty DbFilePathCustom replaces the default location under
                // Utils.ApplicationDataDirectory.
                if (!string.IsNullOrEmpty(DbFilePathCustom))
                    return DbFilePathCustom;

                return System.IO.Path.Combine(Utils.ApplicationDataDirectory, DB_FILE_NAME);
            }
        }

        public static void Init()
        {

            string pathDb = DbFilePath;
            if (File.Exists(pathDb))
            {
                // The backup folder and file name come from ApplicationDataDirectory and
                // DB_FILE_NAME even when DbFilePathCustom points elsewhere.
                string backupFolder = System.IO.Path.Combine(Utils.ApplicationDataDirectory, "Backup");
                if (!Directory.Exists(backupFolder))
                {
                    Directory.CreateDirectory(backupFolder);
                }

                // Appending the current Ticks gives each run's backup its own name, so every Init
                // on an existing file adds one more copy.
                string backupFilePath = System.IO.Path.Combine(backupFolder, DB_FILE_NAME + DateTime.Now.Ticks.ToString());
                File.Copy(pathDb, backupFilePath);
            }
            else
            {
                // If no sample file exists either, nothing is copied and the connection below is
                // opened on the missing path.
                string initSampleDbPath = System.IO.Path.Combine(Application.StartupPath, DB_FILE_NAME);
                if (File.Exists(initSampleDbPath))
                {
                    File.Copy(initSampleDbPath, pathDb);
                }
            }
            // _Db is assigned before the index checks below, so IndexExists, which reads Db, does
            // not re-enter Init.
            _Db = new CustomLogicSQLiteConnection(pathDb, false);

             // sqlite-net's CreateTable only creates a table that is missing, so this list runs on
             // every start against existing data.
             _Db.CreateTable<Config>();
            _Db.CreateTable<Category>();
            _Db.CreateTable<Manufacturer>();
            _Db.CreateTable<Price>();
            _Db.CreateTable<PriceConfigBase>();

            _Db.CreateTable<PriceExcelConfig>();
            _Db.CreateTable<PriceXMLConfig>();
            _Db.CreateTable<PriceYMLConfig>();
            _Db.CreateTable<Product>();
            _Db.CreateTable<Image>();

            _Db.CreateTable<Reference>();
            _Db.CreateTable<Product2Category>();
            _Db.CreateTable<Currency>();
            _Db.CreateTable<CostFormula>();
            _Db.CreateTable<CostFormulaCategory>();
            _Db.CreateTable<CostFormulaManufacturer>();
            _Db.CreateTable<CostFormulaProduct>();
            _Db.CreateTable<PriceExcelFeatureConfig>();
            _Db.CreateTable<PriceExcelCombinationAttributeConfig>();


            _Db.CreateTable<PriceExcelCombinationConfig>();
            _Db.CreateTable<PriceExcelImageConfig>();
            _Db.CreateTable<PriceExcelExtraDescriptionConfig>();
            _Db.CreateTable<EmailClientConfig>();
            _Db.CreateTable<MPNDetectionConfig>();
            _Db.CreateTable<MPNExcludeWord>();
            _Db.CreateTable<MPNExcludeSubWord>();
            _Db.CreateTable<AvailabilityCustomConfig>();


            _Db.CreateTable<feature>();
            _Db.CreateTable<feature_lang>();
            _Db.CreateTable<feature_product>();
            _Db.CreateTable<feature_value>();
            _Db.CreateTable<feature_value_lang>();

            _Db.CreateTable<attribute>();
            _Db.CreateTable<attribute_group>();
            _Db.CreateTable<attribute_group_lang>();
            _Db.CreateTable<attribute_lang>();
            _Db.CreateTable<product_attribute>();
            _Db.CreateTable<product_attribute_combination>();
            _Db.CreateTable<product_attribute_image>();

            _Db.CreateTable<UserActions>();

            _Db.CreateTable<PriceRecalcConfig>();
            _Db.CreateTable<PriceCurrency>();
            _Db.CreateTable<CategoryCopyFromToRule>();

            _Db.CreateTable<product_description>();
            _Db.CreateTable<product_description_product_id>();
            _Db.CreateTable<InputMarginFormula>();

            try
            {
                // Any failure is swallowed, so startup continues without this index.
                if(!IndexExists("Product2Category","idx_product_category"))
                _Db.Execute(@"CREATE INDEX main.idx_product_category ON Product2Category (ProductId ASC, CategoryId ASC)");

              }
            catch
            {
            }

            try
            {
                // A unique index cannot be built while existing rows repeat the same ProductId,
                // CategoryId and PriceId; the catch then tries a plain index under the same name.
                if (!IndexExists("Product2Category", "idx_product_category_price"))
                    _Db.Execute(@"CREATE UNIQUE INDEX main.idx_product_category_price ON Product2Category (ProductId ASC, CategoryId ASC, PriceId ASC)");

            }
            catch
            {

                try
                {
                    if (!IndexExists("Product2Category", "idx_product_category_price"))
                        _Db.Execute(@"CREATE INDEX main.idx_product_category_price ON Product2Category (ProductId ASC, CategoryId ASC, PriceId ASC)");
                }
                catch
                {
                }
            }
          


        }
        public class SqliteIndex
        {
            public int seq { get; set; }
            public string name { get; set; }
            public bool unique { get; set; }
        }

        public static bool IndexExists(string tableName, string indexName)
        {
            List<SqliteIndex> sqliteIndices = Db.Query<SqliteIndex>($"PRAGMA index_list({tableName})").ToList();
            var q = sqliteIndices.Where(t => t.name.ToLower() == indexName.ToLower());
            return q.Count() > 0;
        }
    }
}
