using System.IO;
using Oblafen.Applications;
using Oblafen.Files.Windows;

namespace ComGuruTerminal
{
    /// <summary>
    /// Facts about ComGuru Terminal: its name, and the folders of its settings, logs, help and
    /// assets (from <see cref="AppInfoBase"/>).
    /// </summary>
    public class ComGuruAppInfo : AppInfoBase, IApplicationInfo
    {
        /// <summary>
        /// The update server's address, the Url of the deployment.ini beside the program (which
        /// also names the Branch); empty without one, and then the splash screen only preloads.
        /// </summary>
        public override string DeploymentUrl =>
            new IniFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "deployment.ini"))).Read("Deployment", "Url");

        public override string Name => "ComGuru Terminal";
    }
}
