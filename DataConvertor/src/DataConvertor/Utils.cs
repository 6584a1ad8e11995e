/*
 * Reshapes a SimpleWrapper for price-updater use. It hides the range, delimiter, encoding,
 * results-folder and last-line controls, then moves the grid and the ignore group box into the
 * space that frees up.
 */
using System.Windows.Forms;

namespace DataConvertor
{
    public class Utils
    {
        public static void SimpleWrapperUiForPriceUpdaterInit(SimpleWrapper control) {           
            control.groupBoxRanges.Visible = false;
            control.gbDelimiter.Visible = false;
            control.cbEncoding.Visible = false;
            control.labelEncoding.Visible = false;
            control.buttonOpenFolderResults.Visible = false;
            control.udLast.Visible = false;
            control.label5.Visible = false;

            control.dgvMain.Top = 100;
            control.dgvMain.Left = 10;
            control.dgvMain.Width = control.dgvMain.Width - 2;
            control.dgvMain.Height +=105;

            // Depends on the grid's new top and height, so this line must run after the grid has
            // been resized.
            control.buttonRunConvertion.Top = control.dgvMain.Top + control.dgvMain.Height + 10;

            control.groupBoxIngores.Top = 40;
            control.groupBoxIngores.Left = 10;
            control.groupBoxIngores.Height = 50;
        }
    }
}
