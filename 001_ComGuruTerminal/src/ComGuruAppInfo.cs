using Oblafen.Applications;

namespace ComGuruTerminal
{
    /// <summary>
    /// Facts about ComGuru Terminal: its name, and the folders of its settings, logs, help and
    /// assets (from <see cref="AppInfoBase"/>).
    /// </summary>
    public class ComGuruAppInfo : AppInfoBase, IApplicationInfo
    {
        /// <summary>
        /// No update server: the splash screen finds no deployment and only preloads.
        /// </summary>
        public override string DeploymentUrl => string.Empty;

        public override string Name => "ComGuru Terminal";
    }
}
