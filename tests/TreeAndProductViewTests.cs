/*
 * Tests for a category tree control and for two product editors, a form and a user control, all
 * fed the same sample product. ProductSample builds a product with attributes, two images, a
 * dynamic attribute and one combination per color, and places it in a new category. Snapshot
 * flattens everything a view shows into one string, so a round trip through ProductShow and
 * ProductFromUI can be checked with a single equality. Private controls are reached by reflection
 * through Member, and grid events that the runtime does not raise are invoked directly. Each test
 * gets its own temp directory, which the tree test uses for its checked-state file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AnyStoreManager.Views;
using CyteBex;
using CyteBex.Controls.ProductViewControl;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Category tree control and product views. Windows Forms: run under xvfb.
    /// </summary>
    [Collection("WinForms")]
    public class TreeAndProductViewTests : IDisposable
    {
        /// <summary>
        /// The Guid suffix keeps directories of parallel or repeated runs apart; xUnit builds a new
        /// instance per test, so every test gets a fresh directory.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "TreeAndProductViewTests_" + Guid.NewGuid().ToString("N"));

        public TreeAndProductViewTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // Recursive delete also removes the checked-state file written by the tree control.
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Each color gives one combination whose Art is "A-1-" plus the color: "Blue" gives
        /// "A-1-Blue", the value CombinationRowDelete later looks up in the grid's first column.
        /// </summary>
        private static Product ProductSample(params string[] colors)
        {
            var p = new Product { Art = "A-1", Name = "Phone", Price = "120", SmallDescription = "<p>small</p>", FullDescription = "<p>full <b>text</b></p>", UrlsExtra = "http://127.0.0.1/a" };
            // Set so that Snapshot also covers this field.
            p.IdClpDb = 42;
            p.SetAttributeValue("BRAND", "Acme");
            p.ImageAdd("http://127.0.0.1/1.jpg", "front");
            p.ImageAdd("http://127.0.0.1/2.jpg", "back");
            p.AddDynamicAttribute("Screen", "6 inch");
            p.CombinationsAdd(colors.Select(color =>
            {
                var c = new Combination { Art = "A-1-" + color, Name = "Phone " + color, Price = "121" };
                c.AddDynamicAttribute("Color", color);
                return c;
            }).ToList());
            // Snapshot reads p.Category.Name, so the product has to belong to a category before
            // any snapshot is taken.
            Category.CreateRootCategory().AddCategory("Phones").ProductsAdd(p);
            return p;
        }

        private static IEnumerable<string> Dynamic(Product p)
        {
            // Each dynamic attribute pair's value is used as the attribute key, and the stored
            // value is read from the product, giving "key=value" lines in the attributes' order.
            return p.GetDynamicAttributes().Select(kvp => kvp.Key + "=" + p.GetAttributeValue(kvp.Value, ""));
        }

        /// <summary>
        /// What a product view shows and edits, as one text.
        /// </summary>
        private static string Snapshot(Product p)
        {
            // Price goes through its parsed double and is printed with the invariant culture, so
            // the text does not depend on the machine's decimal separator; combination prices
            // below stay raw strings.
            var lines = new List<string> { p.Art, p.Name, p.PriceDoubleUnsafe.ToString(CultureInfo.InvariantCulture), p.SmallDescription, p.FullDescription, p.UrlsExtra, p.GetAttributeValue("BRAND", ""), p.IdClpDb.ToString(), p.Category.Name };
            lines.AddRange(p.ImagesGet().Select(kvp => kvp.Key + " " + kvp.Value));
            lines.AddRange(Dynamic(p));
            // Combinations are listed in their stored order, so a view that reorders them fails
            // the equality even if none is lost.
            foreach (var c in p.CombinationsGet(Product.CNT_CMB_VALUE, Product.CNT_CMB_NEXT))
            {
                lines.Add(c.Art + " " + c.Name + " " + c.Price + " " + string.Join(",", Dynamic(c)));
            }
            return string.Join("\n", lines);
        }

        private static T Member<T>(object o, string name)
        {
            // GetField returns null for an unknown name, which ends in a NullReferenceException,
            // and a field of another type fails the cast; either way a renamed control surfaces
            // here.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        [Fact]
        public void ProductComesBackEqualFromBothViews()
        {
            var p = ProductSample("Red", "Blue");
            // The expected text is taken before any view touches p, so a view that changed the
            // product it was given would still be caught.
            string expected = Snapshot(p);
            // Checks the sample itself, so a failure below points at the views rather than at
            // ProductSample.
            Assert.Equal(2, p.ImagesCount);
            Assert.Equal(2, p.CombinationsGet(Product.CNT_CMB_VALUE, Product.CNT_CMB_NEXT).Count);

            using (var view = new ProductView { CloseAllow = true })
            {
                view.ProductShow(p);
                Assert.Equal(expected, Snapshot(view.ProductFromUI()));
            }
            using (var control = new ProductViewUserControl())
            {
                control.ProductShow(p);
                // The user control must yield the same text as the form; both views are disposed
                // by their using blocks.
                Assert.Equal(expected, Snapshot(control.ProductFromUI()));
            }
        }

        /// <summary>
        /// Deletes the combination row of art as the Delete key does, after the variants tab was
        /// selected twice; returns the grid.
        /// </summary>
        private static DataGridView CombinationRowDelete(Control view, string art)
        {
            // Selecting the tab attaches the row deletion handlers, once.
            var tabs = Member<TabControl>(view, "tabControlProductInfo");
            // Selecting the tab a second time makes a handler attached twice show up in the
            // callers' asserts as a second save or a second removed row.
            tabs.SelectedTab = Member<TabPage>(view, "tabPageCombinations");
            tabs.SelectedTab = Member<TabPage>(view, "tabPageDesc");
            tabs.SelectedTab = Member<TabPage>(view, "tabPageCombinations");
            var grid = Member<DataGridView>(view, "dataGridViewCombinations");
            // Lets pending messages from the tab switches run, so the grid rows exist before they
            // are read.
            Application.DoEvents();
            // Single throws if no row, or more than one row, carries this art.
            var row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == art);
            // Only the target row stays selected, matching what the Delete key acts on.
            grid.ClearSelection();
            row.Selected = true;

            // The events of the Delete key as Windows Forms raises them (Mono's grid raises neither).
            typeof(DataGridView).GetMethod("OnUserDeletingRow", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new DataGridViewRowCancelEventArgs(row) });
            // Raised after OnUserDeletingRow with the same row, in the order the grid uses;
            // nothing here removes the row, so any change to the grid comes from the view's
            // handlers.
            typeof(DataGridView).GetMethod("OnUserDeletedRow", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new DataGridViewRowEventArgs(row) });
            return grid;
        }

        [Fact]
        public void DeletingACombinationRowRemovesExactlyThatCombination()
        {
            using (var view = new ProductView { CloseAllow = true })
            {
                Product saved = null;
                int saves = 0;
                // The save handler counts calls and keeps the last product passed; it returns it
                // as the delegate requires.
                view.OnProductSave += x => { saves++; return saved = x; };
                view.ProductShow(ProductSample("Red", "Blue", "Green"));
                // The view is shown before the deletion, as it is when a user presses the key.
                view.Show();
                var grid = CombinationRowDelete(view, "A-1-Blue");

                Assert.Equal(1, saves);
                // The saved product, the product rebuilt from the UI and the grid rows must all
                // keep Red before Green with only Blue gone.
                Assert.Equal(new[] { "A-1-Red", "A-1-Green" }, saved.CombinationsGet(Product.CNT_CMB_VALUE, Product.CNT_CMB_NEXT).Select(c => c.Art));
                Assert.Equal(new[] { "A-1-Red", "A-1-Green" }, view.ProductFromUI().CombinationsGet(Product.CNT_CMB_VALUE, Product.CNT_CMB_NEXT).Select(c => c.Art));
                Assert.Equal(new[] { "A-1-Red", "A-1-Green" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));
                // A value the deletion does not touch must survive the save.
                Assert.Equal("Acme", saved.GetAttributeValue("BRAND", ""));
            }
        }

        [Fact]
        public void ProductControlSavesDeletesOpensVariantAndKeepsEditsOnImageAdd()
        {
            using (var form = new Form())
            {
                // The control is hosted in a shown form so its child controls are created, as in
                // real use.
                var control = new ProductViewUserControl { Dock = DockStyle.Fill };
                form.Controls.Add(control);
                form.Show();
                Product saved = null;
                int saves = 0;
                control.OnProductSave += x => { saves++; return saved = x; };
                control.ProductShow(ProductSample("Red", "Blue", "Green"));

                var grid = CombinationRowDelete(control, "A-1-Blue");
                // One save comes from the row deletion alone.
                Assert.Equal(1, saves);
                Assert.Equal(new[] { "A-1-Red", "A-1-Green" }, saved.CombinationsGet(Product.CNT_CMB_VALUE, Product.CNT_CMB_NEXT).Select(c => c.Art));

                // "As product..." opens the variant in a product view.
                var column = Member<DataGridViewButtonColumn>(control, "OpenAsProduct");
                // After Blue is deleted the rows are Red at index 0 and Green at index 1, so row 1
                // of the button column opens the Green variant.
                typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new DataGridViewCellEventArgs(column.Index, 1) });
                // The newest open ProductView is taken to be the one the click opened.
                var variant = Application.OpenForms.OfType<ProductView>().Last();
                Assert.Equal("A-1-Green", variant.ProductFromUI().Art);
                variant.Close();

                // An image added keeps the unsaved name; CSS classes remove keeps other attributes.
                control.textBoxName.Text = "Phone X";
                control.ImageAdd("http://127.0.0.1/3.jpg", "side");
                var editor = control.htmlEditorControlFull;
                // The paragraph carries a class attribute plus a single-quoted style, and the link
                // an href, so the tool has something to remove and something to keep.
                editor.BodyHtml = "<p class=\"a\" style='b'><a href=\"u\">l</a></p>";
                // The tool is found by its text; Single fails if the button is missing or
                // duplicated.
                editor.toolStripCustomTools.Items.Cast<ToolStripItem>().Single(i => i.Text == "CSS classes remove").PerformClick();
                Member<Button>(control, "buttonSave").PerformClick();
                // The second save comes from the button, after the one from the deletion.
                Assert.Equal(2, saves);
                Assert.Equal("Phone X", saved.Name);
                // Two images from the sample plus the one added.
                Assert.Equal(3, saved.ImagesCount);
                // Only the class attribute is gone; the style keeps its single quotes and the link
                // keeps its href.
                Assert.Equal("<p style='b'><a href=\"u\">l</a></p>", saved.FullDescription);
            }
        }

        /// <summary>
        /// Phones(1) > Smartphones(2) > Android(3), Phones > Feature phones(4), Laptops(5) > Gaming(6).
        /// </summary>
        private static Category TreeSample()
        {
            var root = Category.CreateRootCategory();
            var phones = root.AddCategory("Phones");
            // IDs are set after AddCategory and are what CategoriesSelectedIdsGet reports.
            phones.ID = "1";
            var smartphones = phones.AddCategory("Smartphones");
            smartphones.ID = "2";
            smartphones.AddCategory("Android").ID = "3";
            phones.AddCategory("Feature phones").ID = "4";
            var laptops = root.AddCategory("Laptops");
            laptops.ID = "5";
            laptops.AddCategory("Gaming").ID = "6";
            return root;
        }

        private static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
        {
            // Flattens depth-first with each parent before its children, so Phones, Smartphones,
            // Android, Feature phones, Laptops, Gaming come in tree order.
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));
        }

        [Fact]
        public void TreeChecksSurviveUnloadAndNewInit()
        {
            string file = Path.Combine(_dir, "checked.txt");
            using (var tree = new CategoryTreeUserControl())
            {
                tree.Init(TreeSample(), file);
                // Only the two branches sit at the top level; the other four are nested.
                Assert.Equal(new[] { "Phones", "Laptops" }, tree.treeView.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(6, Nodes(tree.treeView.Nodes).Count());

                // Ticking a branch ticks its whole subtree; then one child is unticked.
                Nodes(tree.treeView.Nodes).Single(n => n.Text == "Phones").Checked = true;
                // Unticking one child after ticking its parent leaves Phones, Smartphones and
                // Android ticked.
                Nodes(tree.treeView.Nodes).Single(n => n.Text == "Feature phones").Checked = false;
                // Sorting as strings is enough here because every id is a single digit.
                Assert.Equal(new[] { "1", "2", "3" }, tree.CategoriesSelectedIdsGet().OrderBy(id => id));
                // The second control gets its ticks back only from this file, so the state has to
                // be written here.
                tree.UnloadCall();
            }
            using (var tree = new CategoryTreeUserControl())
            {
                // The restored tick of Phones must not tick Feature phones again.
                tree.Init(TreeSample(), file);
                // Tree order from Nodes fixes the order compared here.
                Assert.Equal(new[] { "Phones", "Smartphones", "Android" }, Nodes(tree.treeView.Nodes).Where(n => n.Checked).Select(n => n.Text));
                Assert.Equal(new[] { "1", "2", "3" }, tree.CategoriesSelectedIdsGet().OrderBy(id => id));

                // Ids given to Init win over the file.
                tree.Init(null, "", new List<string> { "6" });
                Assert.Equal(new[] { "6" }, tree.CategoriesSelectedIdsGet());
            }
        }
    }
}
