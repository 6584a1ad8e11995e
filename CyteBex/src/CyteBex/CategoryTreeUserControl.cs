/*
 * A WinForms control that shows a checkable tree of categories, built by a UITreeBuilder from a
 * root Category. Init must run first: it gives the builder the root, the tree view and the
 * checked-file path, builds the nodes, then restores saved checks. Checking a node passes its
 * state down to every descendant, and the two buttons check or uncheck the whole tree.
 * CategoriesSelectedIdsGet reads the checks back as category IDs, and UnloadCall saves them to the
 * file. The context menu acts on the selected node's Category.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CyteBex
{
	public class CategoryTreeUserControl : UserControl
	{
		public Category RootCategory;

		public UITreeBuilder TreeBuilder = new UITreeBuilder();

		private IContainer components = null;

		public string CheckedFile;

		/// <summary>
		/// When false, UpdateCheckedNodes does nothing, so check changes stay on the node itself
		/// instead of spreading to its children.
		/// </summary>
		private bool m_AllowToCheckTreeItems = true;

		private Panel panelBotton;

		private ContextMenuStrip contextMenuStrip;

		private ToolStripMenuItem findToolStripMenuItem;

		private ToolStripMenuItem openInBrowserToolStripMenuItem;

		public Button buttonAllSel;

		public Button buttonUnSellAll;

		public TreeViewCustom treeView;

		private ToolStripMenuItem copyFullPathToolStripMenuItem;

		private ToolStripMenuItem showAttributesToolStripMenuItem;

		public CategoryTreeUserControl()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Calls the builder's CategoryCheckingsActualize before reading IsDownloadable, then keeps
		/// only the categories that have that flag set.
		/// </summary>
		public List<string> CategoriesSelectedIdsGet()
		{
			List<Category> categoryList = this.RootCategory.GetCategoryList();
			List<string> ids = new List<string>(categoryList.Count);
			this.TreeBuilder.CategoryCheckingsActualize();
			foreach (Category category in categoryList)
			{
				if (!category.IsDownloadable)
				{
					continue;
				}
				ids.Add(category.ID);
			}
			return ids;
		}

		private void CategoryTreeUserControl_Load(object sender, EventArgs e)
		{
		}

		private void copyFullPathToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (this.treeView.SelectedNode != null && this.treeView.SelectedNode.Tag is Category)
			{
				Category category = this.treeView.SelectedNode.Tag as Category;
				try
				{
					Clipboard.SetText(category.GetFullName());
				}
				catch (Exception exception)
				{
					LogView.MsgBoxStop(exception.Message);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void findToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (var dlg = new FindCategoryInCategoryTree()
			{
				CategoryTreeUserControl = this
			})
				dlg.ShowDialog();
		}

		/// <summary>
		/// A null root or an empty checkedFile keeps the earlier value, so the first call must pass
		/// a root.
		/// </summary>
		public void Init(Category root = null, string checkedFile = "", List<string> catIdsToSelect = null)
		{
			if (root != null)
			{
				this.RootCategory = root;
			}
			if (checkedFile != "")
			{
				this.CheckedFile = checkedFile;
			}
			this.TreeBuilder.RootCategory = this.RootCategory;
			this.TreeBuilder.TreeViewCatalog = this.treeView;
			this.TreeBuilder.CheckedFile = this.CheckedFile;
			this.TreeBuilder.BuidTreeView();
			// Cascading is off while saved checks are restored, so a restored parent does not
			// overwrite the children's own saved states.
			this.m_AllowToCheckTreeItems = false;
			this.TreeBuilder.CheckedCategoriesReadFromFile(catIdsToSelect);
			this.m_AllowToCheckTreeItems = true;
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(CategoryTreeUserControl));
			this.panelBotton = new Panel();
			this.buttonAllSel = new Button();
			this.buttonUnSellAll = new Button();
			this.contextMenuStrip = new ContextMenuStrip(this.components);
			this.openInBrowserToolStripMenuItem = new ToolStripMenuItem();
			this.findToolStripMenuItem = new ToolStripMenuItem();
			this.copyFullPathToolStripMenuItem = new ToolStripMenuItem();
			this.showAttributesToolStripMenuItem = new ToolStripMenuItem();
			this.treeView = new TreeViewCustom();
			this.panelBotton.SuspendLayout();
			this.contextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			componentResourceManager.ApplyResources(this.panelBotton, "panelBotton");
			this.panelBotton.Controls.Add(this.buttonAllSel);
			this.panelBotton.Controls.Add(this.buttonUnSellAll);
			this.panelBotton.Name = "panelBotton";
			componentResourceManager.ApplyResources(this.buttonAllSel, "buttonAllSel");
			this.buttonAllSel.AllowDrop = true;
			this.buttonAllSel.Name = "buttonAllSel";
			this.buttonAllSel.UseVisualStyleBackColor = true;
			this.buttonAllSel.Click += new EventHandler(this.buttonAllSel_Click);
			componentResourceManager.ApplyResources(this.buttonUnSellAll, "buttonUnSellAll");
			this.buttonUnSellAll.Name = "buttonUnSellAll";
			this.buttonUnSellAll.UseVisualStyleBackColor = true;
			this.buttonUnSellAll.Click += new EventHandler(this.buttonUnSellAll_Click);
			componentResourceManager.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
			this.contextMenuStrip.Items.AddRange(new ToolStripItem[] { this.openInBrowserToolStripMenuItem, this.findToolStripMenuItem, this.copyFullPathToolStripMenuItem, this.showAttributesToolStripMenuItem });
			this.contextMenuStrip.Name = "contextMenuStrip";
			componentResourceManager.ApplyResources(this.openInBrowserToolStripMenuItem, "openInBrowserToolStripMenuItem");
			this.openInBrowserToolStripMenuItem.Name = "openInBrowserToolStripMenuItem";
			this.openInBrowserToolStripMenuItem.Click += new EventHandler(this.openInBrowserToolStripMenuItem_Click);
			componentResourceManager.ApplyResources(this.findToolStripMenuItem, "findToolStripMenuItem");
			this.findToolStripMenuItem.Name = "findToolStripMenuItem";
			this.findToolStripMenuItem.Click += new EventHandler(this.findToolStripMenuItem_Click);
			componentResourceManager.ApplyResources(this.copyFullPathToolStripMenuItem, "copyFullPathToolStripMenuItem");
			this.copyFullPathToolStripMenuItem.Name = "copyFullPathToolStripMenuItem";
			this.copyFullPathToolStripMenuItem.Click += new EventHandler(this.copyFullPathToolStripMenuItem_Click);
			componentResourceManager.ApplyResources(this.showAttributesToolStripMenuItem, "showAttributesToolStripMenuItem");
			this.showAttributesToolStripMenuItem.Name = "showAttributesToolStripMenuItem";
			this.showAttributesToolStripMenuItem.Click += new EventHandler(this.showAttributesToolStripMenuItem_Click);
			componentResourceManager.ApplyResources(this.treeView, "treeView");
			this.treeView.CheckBoxes = true;
			this.treeView.ContextMenuStrip = this.contextMenuStrip;
			this.treeView.Name = "treeView";
			this.treeView.ShowNodeToolTips = true;
			this.treeView.AfterCheck += new TreeViewEventHandler(this.treeView_AfterCheck);
			componentResourceManager.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.treeView);
			this.Controls.Add(this.panelBotton);
			this.Name = "CategoryTreeUserControl";
			this.Load += new EventHandler(this.CategoryTreeUserControl_Load);
			this.panelBotton.ResumeLayout(false);
			this.contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Sets each top-level node, then spreads its state through all nodes below it.
		/// </summary>
		public void SetChecking(bool isChecked)
		{
			foreach (TreeNode node in this.treeView.Nodes)
			{
				node.Checked = isChecked;
				this.UpdateCheckedNodes(node);
			}
		}

		private void showAttributesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (this.treeView.SelectedNode == null)
			{
				return;
			}
			Category category = this.treeView.SelectedNode.Tag as Category;
			if (category == null)
			{
				return;
			}
			// Wraps the category in a Product so ProductView can show its attributes in a modal
			// dialog.
			Product product = new Product();
			product.Init(category);
			AnyStoreManager.Views.ProductView view = new AnyStoreManager.Views.ProductView()
			{
				CloseAllow = true
			};
			view.ProductShow(product);
			view.ShowDialog();
			view.Dispose();
		}

		private void treeView_AfterCheck(object sender, TreeViewEventArgs e)
		{
			this.UpdateCheckedNodes(e.Node);
		}

		public void UnloadCall()
		{
			this.TreeBuilder.CheckedCategoriesSaveToFile();
		}

		private void buttonUnSellAll_Click(object sender, EventArgs e)
		{
			this.SetChecking(false);
		}

		private void buttonAllSel_Click(object sender, EventArgs e)
		{
			this.SetChecking(true);
		}

		/// <summary>
		/// Works recursively and depth first. For example, checking a parent with two children that
		/// each have one child checks all four nodes below it.
		/// </summary>
		private void UpdateCheckedNodes(TreeNode node)
		{
			if (!this.m_AllowToCheckTreeItems)
			{
				return;
			}
			foreach (TreeNode child in node.Nodes)
			{
				child.Checked = node.Checked;
				this.UpdateCheckedNodes(child);
			}
		}

		private void openInBrowserToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (this.treeView.SelectedNode != null && this.treeView.SelectedNode.Tag is Category)
			{
				Category category = this.treeView.SelectedNode.Tag as Category;
				try
				{
					List<string> sourceUrls = category.SourceUrls;
					// A null or empty URL list does nothing; otherwise only the first URL is
					// opened.
					if (sourceUrls == null || sourceUrls.Count() <= 0)
					{
						return;
					}
					Process.Start(sourceUrls[0]);
				}
				catch (Exception exception)
				{
					MessageBox.Show(exception.Message);
				}
			}
		}
	}
}
