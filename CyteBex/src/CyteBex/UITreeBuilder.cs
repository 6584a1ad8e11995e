using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace CyteBex
{
	/// <summary>
	/// Shows a category tree in a TreeView with check boxes (one node per category below the root,
	/// node.Tag = its Category) and keeps the ticked categories in a file, one ID per line.
	/// </summary>
	public class UITreeBuilder
	{
		public Category RootCategory;

		public TreeView TreeViewCatalog;

		public string CheckedFile;

		public void BuidTreeView()
		{
			TreeViewCatalog.BeginUpdate();
			TreeViewCatalog.Nodes.Clear();
			if (RootCategory != null)
			{
				NodesAdd(TreeViewCatalog.Nodes, RootCategory);
			}
			TreeViewCatalog.EndUpdate();
		}

		private static void NodesAdd(TreeNodeCollection nodes, Category parent)
		{
			foreach (Category category in parent.SubCategories)
			{
				TreeNode node = nodes.Add(category.Name);
				node.Tag = category;
				node.ToolTipText = category.GetFullName() + " (ID " + category.ID + ")";
				NodesAdd(node.Nodes, category);
			}
		}

		internal static IEnumerable<TreeNode> NodesAllGet(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				yield return node;
				foreach (TreeNode child in NodesAllGet(node.Nodes))
				{
					yield return child;
				}
			}
		}

		/// <summary>
		/// Copies the node checks into Category.IsDownloadable; categories without a node (the
		/// root) are not downloadable.
		/// </summary>
		public void CategoryCheckingsActualize()
		{
			if (RootCategory == null)
			{
				return;
			}
			foreach (Category category in RootCategory.GetCategoryList())
			{
				category.IsDownloadable = false;
			}
			foreach (TreeNode node in NodesAllGet(TreeViewCatalog.Nodes))
			{
				((Category)node.Tag).IsDownloadable = node.Checked;
			}
		}

		/// <summary>
		/// Ticks the categories listed in catIdsToSelect, or when it is null the ones in CheckedFile.
		/// </summary>
		public void CheckedCategoriesReadFromFile(List<string> catIdsToSelect)
		{
			if (catIdsToSelect == null && !string.IsNullOrEmpty(CheckedFile) && File.Exists(CheckedFile))
			{
				catIdsToSelect = File.ReadAllLines(CheckedFile).ToList();
			}
			var ids = new HashSet<string>(catIdsToSelect ?? new List<string>());
			foreach (TreeNode node in NodesAllGet(TreeViewCatalog.Nodes))
			{
				node.Checked = ids.Contains(((Category)node.Tag).ID);
			}
		}

		public void CheckedCategoriesSaveToFile()
		{
			if (string.IsNullOrEmpty(CheckedFile))
			{
				return;
			}
			File.WriteAllLines(CheckedFile, NodesAllGet(TreeViewCatalog.Nodes).Where(n => n.Checked).Select(n => ((Category)n.Tag).ID));
		}
	}
}
