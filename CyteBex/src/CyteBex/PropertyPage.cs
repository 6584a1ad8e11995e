/*
 * Base user control for property-sheet pages. Subclasses override Title, which defaults to the
 * concrete type's name, and Image and Artikul, which default to null. OnSetActive and OnApply are
 * hooks that by default only print the title to debug output. Pages holds child pages and starts
 * empty.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace CyteBex
{
    public class PropertyPage : UserControl
    {
        private IList<PropertyPage>     _pages;

        public IList<PropertyPage>      Pages
        {
            get { return this._pages; }
            // Private setter: the list can be filled by callers but not replaced.
            private set { this._pages = value; }
        }

        // Constructor
        public PropertyPage ()
        {
            Pages = new List<PropertyPage> ();
        }

        public virtual string Title
        {
            get
            {
                return this.GetType().Name;
            }
        }
        public virtual Image Image
        {
            get
            {
                return null;
            }
        }
        public virtual void OnSetActive ()
        {
            Debug.Print ("OnSetActive: " + Title);
        }
        public virtual void OnApply ()
        {
            Debug.Print ("OnApply: " + Title);
        }

        public virtual string Artikul
        {
            get
            {
                return null;
            }
        }
    }
}
