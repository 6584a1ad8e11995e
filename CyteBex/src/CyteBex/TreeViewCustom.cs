using System.Windows.Forms;

namespace CyteBex
{
	/// <summary>
	/// TreeView with check boxes whose check state stays in step with the box drawn: a double click
	/// on a check box toggles the drawn box twice but raises AfterCheck only once, so it is ignored.
	/// </summary>
	public class TreeViewCustom : TreeView
	{
		private const int WM_LBUTTONDBLCLK = 0x203;

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_LBUTTONDBLCLK && CheckBoxes)
			{
				var hit = HitTest(PointToClient(Cursor.Position));
				if (hit.Location == TreeViewHitTestLocations.StateImage)
				{
					return;
				}
			}
			base.WndProc(ref m);
		}
	}
}
