namespace Oblafen.Applications.SplashScreen
{
    /// <summary>
    /// Result of splash screen.
    /// </summary>
    public enum SplashResult
    {
        /// <summary>
        /// Values returned by the splash; the service treats only ShutdownRequested as stopping
        /// startup.
        /// </summary>
        UpdateSkipped,
        UpdateRequested,
        NoUpdateAvailable,
        ShutdownRequested
    }
}
