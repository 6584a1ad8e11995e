/*
 * Gives typed access to one localized string, read through a ResourceManager that is created on
 * first use and looked up in the culture held by Culture.
 */
namespace CyteBex.ResourcesCulture.ActivateNotificatResources
{
    /// <summary>
    /// Strings of ActivateNotificationDlg: typed access to ActivateNotificatResource.resx, in the style of the generated classes.
    /// </summary>
    internal class ActivateNotificatResource
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("CyteBex.ResourcesCulture.ActivateNotificatResources.ActivateNotificatResource", typeof(ActivateNotificatResource).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// When this is left null, GetString looks up the current thread's UI culture.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// This is null when the key is in none of the resource sets the lookup falls back through.
        /// </summary>
        internal static string NoticeAboutAgreement { get { return ResourceManager.GetString("NoticeAboutAgreement", Culture); } }
    }
}
