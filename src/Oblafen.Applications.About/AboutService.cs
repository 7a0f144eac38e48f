using System;
using Oblafen.Applications.License;

namespace Oblafen.Applications.About
{
    /// <summary>
    /// Reads name and version from the application info and the licence text from the licence
    /// service.
    /// </summary>
    public class AboutService : IAboutService
    {
        private readonly IApplicationInfo applicationInfo;
        private readonly ILicenseService licenseService;

        public AboutService(IApplicationInfo applicationInfo, ILicenseService licenseService)
        {
            this.applicationInfo = applicationInfo;
            this.licenseService = licenseService;
        }

        public string Name => applicationInfo.Name;

        public string Version => applicationInfo.Version;

        public string LicenseInfo => licenseService.LicenseInfo;

        /// <summary>
        /// Four lines joined by Environment.NewLine, with no trailing newline. Every read rebuilds
        /// the text from the current values.
        /// </summary>
        public string IssueReport => $"{Name} {Version}{Environment.NewLine}" +
                                     $"{LicenseInfo}{Environment.NewLine}" +
                                     $"{Environment.OSVersion}{Environment.NewLine}" +
                                     $"Log: {applicationInfo.LogFilePath.FullName}";
    }
}
