/*
 * Abstract base for per-column behaviour in a ListView: subclasses implement Draw, while Font and
 * ListView come from the attached Extender and are null until one is assigned. Mouse clicks reach
 * the column through MouseClick, which raises Click with the hit item and subitem wrapped in
 * ListViewColumnMouseEventArgs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyteBex
{
    public abstract class ListViewColumn
    {
        public abstract void Draw(DrawListViewSubItemEventArgs e);

        public event EventHandler<ListViewColumnMouseEventArgs> Click;

        protected ListViewColumn(int 
            columnIndex)
        {
            // Zero is a valid index; only negative values are rejected.
            if (columnIndex < 0)
            {
                throw new ArgumentException(null, "columnIndex");
            }

            ColumnIndex = columnIndex;
        }

        /// <summary>
        /// Assignable by subclasses and by code in the same assembly, which is how a column gets
        /// attached to an extender.
        /// </summary>
        public virtual ListViewExtender Extender { get; protected internal set; }

        public int ColumnIndex { get; private set; }

        public virtual Font Font
        {
            get
            {
                return Extender == null ? null : Extender.Font;
            }
        }

        public ListView ListView
        {
            get
            {
                return Extender == null ? null : Extender.ListView;
            }
        }

        public virtual void MouseClick(MouseEventArgs e, ListViewItem item, ListViewItem.ListViewSubItem subItem)
        {
            if (Click != null)
            {
                Click(this, new ListViewColumnMouseEventArgs(e, item, subItem));
            }
        }

        /// <summary>
        /// Repaints only the subitem's bounds rather than the whole list, and does nothing while no
        /// extender is attached.
        /// </summary>
        public virtual void Invalidate(ListViewItem item, ListViewItem.ListViewSubItem subItem)
        {
            if (Extender != null)
            {
                Extender.ListView.Invalidate(subItem.Bounds);
            }
        }
    }

    public class ListViewColumnMouseEventArgs : MouseEventArgs
    {
        /// <summary>
        /// Button, click count, coordinates and wheel delta are copied from the original event so
        /// handlers see the same mouse state.
        /// </summary>
        public ListViewColumnMouseEventArgs(MouseEventArgs e, ListViewItem item, ListViewItem.ListViewSubItem subItem)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            Item = item;
            SubItem = subItem;
        }

        public ListViewItem Item { get; private set; }
        public ListViewItem.ListViewSubItem SubItem { get; private set; }
    }
}
