/*
 * Carries a branch, installer URL and version text, each defaulting to "unknown".
 */
using System;

namespace Oblafen.Msi
{
    public class DeployVersion
    {
        public string Branch { get; set; } = "unknown";

        public string Url { get; set; } = "unknown";

        public string Version { get; set; } = "unknown";
    }
}
