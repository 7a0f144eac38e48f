namespace Oblafen.Applications.About
{
    /// <summary>
    /// Name, version and licence of the application for a view to show.
    /// </summary>
    public class AboutViewModel
    {
        private readonly IAboutService aboutService;

        public AboutViewModel(IAboutService aboutService)
        {
            this.aboutService = aboutService;
        }

        public string Name => aboutService.Name;

        public string Version => aboutService.Version;

        public string LicenseInfo => aboutService.LicenseInfo;

        public string IssueReport => aboutService.IssueReport;
    }
}
