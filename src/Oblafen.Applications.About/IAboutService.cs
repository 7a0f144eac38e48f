namespace Oblafen.Applications.About
{
    /// <summary>
    /// What the application tells about itself: name, version and licence.
    /// </summary>
    public interface IAboutService
    {
        string Name { get; }

        string Version { get; }

        string LicenseInfo { get; }

        /// <summary>
        /// The facts an issue report needs, as plain text to copy.
        /// </summary>
        string IssueReport { get; }
    }
}
