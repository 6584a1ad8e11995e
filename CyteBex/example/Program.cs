using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CyteBex;

namespace CyteBexExample
{
    /// <summary>
    /// Builds a small category tree with a few products and shows it in CategoryTreeUserControl.
    /// Tick categories (the ticks are kept in a file for the next start), right-click a category
    /// for "Show attributes", double-click it to open its first product in the product view, whose
    /// Save keeps the edits.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();

            var root = Category.CreateRootCategory();
            var phones = CategoryAdd(root, "Phones", "1");
            var smartphones = CategoryAdd(phones, "Smartphones", "2");
            var android = CategoryAdd(smartphones, "Android", "3");
            CategoryAdd(phones, "Feature phones", "4");
            var laptops = CategoryAdd(root, "Laptops", "5");
            CategoryAdd(laptops, "Gaming", "6");

            var phone = ProductCreate("A-100", "Android phone 100", "199", android);
            phone.ImageAdd("a100-front.jpg", "front");
            phone.ImageAdd("a100-back.jpg", "back");
            phone.AddDynamicAttribute("Screen", "6.1\"");
            var black = new Combination { Art = "A-100-B", Name = "Android phone 100, black", Price = "199" };
            black.AddDynamicAttribute("Color", "Black");
            var white = new Combination { Art = "A-100-W", Name = "Android phone 100, white", Price = "209" };
            white.AddDynamicAttribute("Color", "White");
            phone.CombinationsAdd(new List<Combination> { black, white });
            ProductCreate("L-7", "Gaming laptop 7", "1299", laptops);

            var tree = new CategoryTreeUserControl { Dock = DockStyle.Fill };
            tree.Init(root, Path.Combine(Path.GetTempPath(), "CyteBexExample.checked.txt"));
            tree.treeView.NodeMouseDoubleClick += (s, e) =>
            {
                var category = (Category)e.Node.Tag;
                if (category.Products.Count == 0)
                {
                    return;
                }
                var view = new AnyStoreManager.Views.ProductView { CloseAllow = true };
                // Save hands on a new product built from the view; it takes the shown one's place.
                view.OnProductSave += p => category.Products[0] = p;
                view.ProductShow(category.Products[0]);
                view.Show();
            };

            var form = new Form { Text = "CyteBex example: category tree", Width = 400, Height = 450 };
            form.Controls.Add(tree);
            form.FormClosing += (s, e) => tree.UnloadCall();
            Application.Run(form);
        }

        static Category CategoryAdd(Category parent, string name, string id)
        {
            var category = parent.AddCategory(name);
            category.ID = id;
            category.SetAttributeValue("DESCRIPTION", name + " of the example shop");
            return category;
        }

        static Product ProductCreate(string art, string name, string price, Category category)
        {
            var p = new Product { Art = art, Name = name, Price = price };
            p.SmallDescription = "<p>" + name + "</p>";
            p.FullDescription = "<p><b>" + name + "</b>, example product.</p>";
            category.ProductsAdd(p);
            return p;
        }
    }
}
