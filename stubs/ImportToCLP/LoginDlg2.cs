// Stand-in for the sign-in dialog of the maker's account service (LoginDlg2). The service can't be
// had here: this stand-in never signs in, shows nothing and blocks nothing.
using System.Windows.Forms;

namespace CatalogLoader
{
    public class LoginDlg2
    {
        /// <summary>
        /// The current instance; null until one is created.
        /// </summary>
        public static LoginDlg2 Instance { get; private set; }

        public LoginDlg2()
        {
            Instance = this;
        }

        /// <summary>
        /// Attaches to the owner form; nobody is signed in, so nothing is changed on it.
        /// </summary>
        public void Init(Form owner, bool b1, bool b2, bool b3)
        {
        }
    }
}
