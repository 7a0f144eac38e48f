namespace Oblafen.Applications
{
    public static class ApplicationInfoExtensions
    {
        public static ApplicationInfo GetApplicationInfo(this IApplicationInfo appInfo)
        {
            // Reads Logo, so this throws when the icon file is absent.
            return new ApplicationInfo(appInfo.Name, appInfo.Version, appInfo.Logo);
        }

        /// <summary>
        /// Gets the base url for deployment.
        /// </summary>
        /// <returns>Absolute url for deployment folder.</returns>
        public static string GetDeploymentBaseUrl(this IApplicationInfo appInfo)
        {
            // Plain concatenation adds no separator, so DeploymentUrl must end with a slash.
            return appInfo.DeploymentUrl + appInfo.DeploymentFolderName;
        }
    }
}
