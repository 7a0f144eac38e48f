namespace Oblafen.Applications
{
    /// <summary>
    /// Dummy app info used in tests where <see cref="IApplicationInfo"/> is using
    /// dependency injection and its instance is hard to control.
    /// </summary>
    public class DummyAppInfo : AppInfoBase, IApplicationInfo
    {
        /// <summary>
        /// Empty, so the deployment base URL is just the folder name.
        /// </summary>
        public override string DeploymentUrl => string.Empty;
    }
}
