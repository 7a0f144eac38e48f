/*
 * Mutable value type carrying an application's name, version and logo, as built from an
 * IApplicationInfo by GetApplicationInfo.
 */
using System.Windows.Media.Imaging;

namespace Oblafen.Applications
{
    public struct ApplicationInfo
    {
        public ApplicationInfo(string appName, string appVersion, BitmapImage logo)
        {
            AppName = appName;
            AppVersion = appVersion;
            Logo = logo;
        }

        /// <summary>
        /// Name of application
        /// </summary>
        public string AppName { readonly get => appName; set => appName = value; }
        /// <summary>
        /// The getters are marked readonly, so reading them through a readonly instance needs no
        /// defensive copy.
        /// </summary>
        string appName;

        /// <summary>
        /// Version of application
        /// </summary>
        public string AppVersion { readonly get => appVersion; set => appVersion = value; }
        string appVersion;

        /// <summary>
        /// Logo of application
        /// </summary>
        public BitmapImage Logo { readonly get => logo; set => logo = value; }
        BitmapImage logo;
    }
}
