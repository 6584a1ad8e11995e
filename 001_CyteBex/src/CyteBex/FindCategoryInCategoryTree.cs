using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace CyteBex
{
	/// <summary>
	/// Find dialog of CategoryTreeUserControl: selects the next category whose name contains the
	/// given text (case-insensitive), starting after the selected node and wrapping around.
	/// </summary>
	public class FindCategoryInCategoryTree : Form
	{
		public CategoryTreeUserControl CategoryTreeUserControl { get; set; }

		private readonly TextBox textBoxName = new TextBox { Location = new System.Drawing.Point(60, 12), Width = 220 };

		public FindCategoryInCategoryTree()
		{
			var buttonFind = new Button { Text = "Find next", Location = new System.Drawing.Point(60, 44), Width = 100 };
			var buttonClose = new Button { Text = "Close", Location = new System.Drawing.Point(180, 44), Width = 100, DialogResult = DialogResult.Cancel };
			buttonFind.Click += (s, e) => FindNext();
			Controls.Add(new Label { Text = "Name:", Location = new System.Drawing.Point(8, 15), AutoSize = true });
			Controls.AddRange(new Control[] { textBoxName, buttonFind, buttonClose });
			AcceptButton = buttonFind;
			CancelButton = buttonClose;
			Text = "Find category";
			ClientSize = new System.Drawing.Size(300, 80);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
		}

		private void FindNext()
		{
			TreeView tree = CategoryTreeUserControl.treeView;
			List<TreeNode> nodes = UITreeBuilder.NodesAllGet(tree.Nodes).ToList();
			int start = nodes.IndexOf(tree.SelectedNode) + 1;
			TreeNode found = nodes.Skip(start).Concat(nodes.Take(start))
				.FirstOrDefault(n => n.Text.IndexOf(textBoxName.Text, StringComparison.CurrentCultureIgnoreCase) >= 0);
			if (found == null)
			{
				MessageBox.Show(this, "Category not found: " + textBoxName.Text, Text);
				return;
			}
			tree.SelectedNode = found;
			found.EnsureVisible();
		}
	}
}
