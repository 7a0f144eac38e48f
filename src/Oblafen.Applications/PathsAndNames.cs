/*
 * Resolves the entry assembly's name and the default and per-user settings directories. Each
 * property is recomputed on every read. A property throws InvalidOperationException if the entry
 * assembly or a needed path is unavailable.
 */
using System;
using System.IO;
using System.Reflection;

namespace Oblafen.Applications
{
    public static class PathsAndNames
    {
        public static AssemblyName AssemblyName
        {
            get
            {
                // The entry assembly can be null, for example when called from unmanaged code,
                // hence the explicit check.
                AssemblyName? name = Assembly.GetEntryAssembly()?.GetName();
                if (name == null) throw new InvalidOperationException("Unable to get assembly name.");
                return name;
            }
        }

        /// <summary>
        /// Folder, where Default settings is stored.
        /// </summary>
        public static string DefaultSettingsDirectory => Path.GetDirectoryName(AppContext.BaseDirectory) ?? throw new InvalidOperationException("Unable to get Default settings path.");

        /// <summary>
        /// Gets the path for current application version user settings.
        /// </summary>
        public static string UserSettingsDirectory
        {
            get
            {
                string? name = Assembly.GetEntryAssembly()?.GetName().Name;
                if (name == null) throw new InvalidOperationException("Unable to get assembly name.");
                // Gives ApplicationData\<assembly name>, the same folder for every version of the
                // application.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), name);
            }
        }
    }
}
