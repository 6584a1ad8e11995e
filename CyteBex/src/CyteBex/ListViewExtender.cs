using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CyteBex
{
    /// <summary>
    /// Makes a details-view ListView owner-drawn and hands the drawing and mouse clicks of the
    /// sub-items in attached columns to those ListViewColumn objects; other columns draw as usual.
    /// </summary>
    public class ListViewExtender
    {
        readonly Dictionary<int, ListViewColumn> _columns = new Dictionary<int, ListViewColumn>();

        public ListViewExtender(ListView listView)
        {
            ListView = listView;
            ListView.OwnerDraw = true;
            ListView.DrawColumnHeader += (s, e) => e.DrawDefault = true;
            ListView.DrawItem += (s, e) => e.DrawDefault = ListView.View != View.Details;
            ListView.DrawSubItem += OnDrawSubItem;
            ListView.MouseClick += OnMouseClick;
        }

        public ListView ListView { get; private set; }

        /// <summary>
        /// The list's own font.
        /// </summary>
        public virtual Font Font
        {
            get { return ListView.Font; }
        }

        /// <summary>
        /// Attaches the column, replacing one attached before at the same index.
        /// </summary>
        public void AddColumn(ListViewColumn column)
        {
            column.Extender = this;
            _columns[column.ColumnIndex] = column;
        }

        private ListViewColumn GetColumn(int index)
        {
            ListViewColumn column;
            _columns.TryGetValue(index, out column);
            return column;
        }

        /// <summary>
        /// The attached column under the point, with the item and sub-item there; null when none.
        /// </summary>
        private ListViewColumn GetColumnAt(int x, int y, out ListViewItem item, out ListViewItem.ListViewSubItem subItem)
        {
            subItem = null;
            item = ListView.GetItemAt(x, y);
            if (item == null)
                return null;

            subItem = item.GetSubItemAt(x, y);
            return subItem == null ? null : GetColumn(item.SubItems.IndexOf(subItem));
        }

        protected virtual void OnDrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            ListViewColumn column = GetColumn(e.ColumnIndex);
            if (column == null)
                e.DrawDefault = true;
            else
                column.Draw(e);
        }

        protected virtual void OnMouseClick(object sender, MouseEventArgs e)
        {
            ListViewItem item;
            ListViewItem.ListViewSubItem subItem;
            ListViewColumn column = GetColumnAt(e.X, e.Y, out item, out subItem);
            if (column != null)
                column.MouseClick(e, item, subItem);
        }
    }
}
