/*
 * A find dialog for the category tree: each click of Find (or Enter) flattens the tree into one
 * node list and selects the next node whose text contains the typed text, ignoring case, after the
 * current selection. The search wraps around to the start of the list. When nothing matches, the
 * dialog shows a message and leaves the selection unchanged.
 */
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

		private Label labelName;
		private TextBox textBoxName;
		private Button buttonFind;
		private Button buttonClose;

		public FindCategoryInCategoryTree()
		{
			InitializeComponent();
		}

		private void buttonFind_Click(object sender, EventArgs e)
		{
			TreeView tree = CategoryTreeUserControl.treeView;
			List<TreeNode> nodes = UITreeBuilder.NodesAllGet(tree.Nodes).ToList();
			// With no selected node, IndexOf gives -1 and the search starts at index 0. With 5
			// nodes and the third one selected, start is 3, so nodes are tried in the order 3, 4,
			// 0, 1, 2. The selected node comes last, so it is found again only when it is the sole
			// match. An empty search text matches the first node tried.
			int start = nodes.IndexOf(tree.SelectedNode) + 1;
			TreeNode found = nodes.Skip(start).Concat(nodes.Take(start))
				.FirstOrDefault(n => n.Text.IndexOf(textBoxName.Text, StringComparison.CurrentCultureIgnoreCase) >= 0);
			if (found == null)
			{
				// The dialog's own title is used as the caption of the message box.
				MessageBox.Show(this, "Category not found: " + textBoxName.Text, Text);
				return;
			}
			tree.SelectedNode = found;
			found.EnsureVisible();
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.labelName = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.buttonFind = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelName
			// 
			this.labelName.AutoSize = true;
			this.labelName.Location = new System.Drawing.Point(8, 15);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(40, 14);
			this.labelName.TabIndex = 0;
			this.labelName.Text = "Name:";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(60, 12);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(220, 20);
			this.textBoxName.TabIndex = 1;
			// 
			// buttonFind
			// 
			this.buttonFind.Location = new System.Drawing.Point(60, 44);
			this.buttonFind.Name = "buttonFind";
			this.buttonFind.Size = new System.Drawing.Size(100, 23);
			this.buttonFind.TabIndex = 2;
			this.buttonFind.Text = "Find next";
			this.buttonFind.UseVisualStyleBackColor = true;
			this.buttonFind.Click += new System.EventHandler(this.buttonFind_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(180, 44);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(100, 23);
			this.buttonClose.TabIndex = 3;
			this.buttonClose.Text = "Close";
			this.buttonClose.UseVisualStyleBackColor = true;
			// 
			// FindCategoryInCategoryTree
			// 
			this.AcceptButton = this.buttonFind;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(300, 80);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.buttonFind);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FindCategoryInCategoryTree";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Find category";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
