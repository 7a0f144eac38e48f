/*
 * Treats the assembly of T as an installed deployment when a deployment.ini file sits beside it,
 * and checks for and applies updates for that deployment. The constructor reads the branch from
 * that file. CheckForUpdate fetches deploy.json for the branch, stores the parsed result in
 * AvailableVersion and compares its version with the assembly version. Update repeats that check,
 * downloads the installer to a temporary .msi file and hands off to a hidden cmd.exe that installs
 * it passively, deletes it and relaunches the running executable. Undeployed copies never report
 * an update.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Oblafen.Files.Windows;
using Oblafen.Log;

namespace Oblafen.Msi
{
    /// <summary>
    /// T only selects the assembly whose location, version and product name are used.
    /// </summary>
    public class MsiDeployment<T>
        where T : class
    {
        /// <summary>
        /// Static, so one client is shared by every instance of the same closed generic type.
        /// </summary>
        private static readonly HttpClient httpClient = new HttpClient();

        /// <summary>
        /// Case-insensitive matching lets keys such as "version" or "Version" fill the same
        /// property, and trailing commas in deploy.json are tolerated.
        /// </summary>
        private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            AllowTrailingCommas = true,
        };

        private readonly Assembly appAssembly;

        private readonly string baseUri;
        private readonly IniFile ini;

        /// <summary>
        /// Stays empty unless deployment.ini exists, because it is assigned only in the
        /// constructor's deployed branch.
        /// </summary>
        private readonly string branch = string.Empty;
        private readonly ILogger logger = LoggerFactory.GetLogger<MsiDeployment<T>>();
        public DeployVersion? AvailableVersion { get; private set; }

        public bool IsDeployed { get; private set; }

        public string LaunchURI => Environment.ProcessPath;

        public Version Version => appAssembly.GetName().Version;

        /// <summary>
        /// Falls back to "unknown" when the assembly carries no version.
        /// </summary>
        public string VersionString => Version?.ToString() ?? "unknown";

        public MsiDeployment(string baseUri)
        {
            if (!Uri.IsWellFormedUriString(baseUri, UriKind.Absolute))
            {
                throw new ArgumentException("Argument 'baseUri' is not a valid URI.");
            }

            this.baseUri = baseUri.TrimEnd('/');
            appAssembly = typeof(T).Assembly;
            // A null directory, as for an assembly at a drive root, throws instead of building a
            // path.
            var file =
                new FileInfo(
                    Path.Combine(Path.GetDirectoryName(appAssembly.Location) ??
                                 throw new DirectoryNotFoundException($"Directory not found for '{appAssembly.Location}'"),
                                 "deployment.ini"));
            IsDeployed = file.Exists;

            // Created even when the file is missing; it is only read when deployed.
            ini = new IniFile(file);
            if (IsDeployed)
            {
                branch = ini.Read("Deployment", "Branch");
                logger.Debug("Deployed version: {0}", GetDeployedName());
            }
            else
            {
                logger.Debug("Undeployed version: {0}", GetDeployedName("undeployed"));
            }
        }

        public string GetDeployedName(string undeployedExtension = "")
        {
            var name = FileVersionInfo.GetVersionInfo(appAssembly.Location).ProductName;
            if (name != null)
            {
                if (IsDeployed)
                {
                    try
                    {
                        // A non-production branch is appended with its first letter upper-cased,
                        // e.g. "beta" gives "Name Beta"; an empty branch makes branch[0] throw,
                        // which falls back to the plain name.
                        return branch == "production" ? name : $"{name} {char.ToUpperInvariant(branch[0])}{branch[1..]}";
                    }
                    catch (Exception)
                    {
                        return name;
                    }
                }

                // The space is added only for a non-empty extension, so "App" with "undeployed"
                // gives "App undeployed" and with "" gives "App".
                return name + (string.IsNullOrEmpty(undeployedExtension) ? string.Empty : " ") + undeployedExtension;
            }

            return string.Empty;
        }

        public async Task<bool> CheckForUpdate(CancellationToken cancellationToken)
        {
            // Short-circuits, so an undeployed copy makes no network request.
            return IsDeployed && await TryCheckForUpdatesOfDeployedApp(cancellationToken).ConfigureAwait(false);
        }

        public async Task Update(CancellationToken cancellationToken)
        {
            // The fresh check sets AvailableVersion, so the newest installer is the one downloaded.
            var update = await CheckForUpdate(cancellationToken);
            // When update is true, AvailableVersion is non-null, because the check only returns
            // true after a non-null parse.
            var availableVersion = AvailableVersion;
            if (update)
            {
                try
                {
                    var tempFilePath = Path.ChangeExtension(Path.GetTempFileName(), ".msi");
                    {
                        // The inner block disposes both streams before cmd.exe starts, so the .msi
                        // is complete and closed when the installer opens it.
                        await using var remoteStream = await httpClient.GetStreamAsync(availableVersion!.Url, cancellationToken);
                        await using var fs = new FileStream(tempFilePath, FileMode.CreateNew);
                        await remoteStream.CopyToAsync(fs, cancellationToken);
                    }
                    // Start MSI in passive mode, delete it and relaunch the application
                    var cmd =
                        $"/C \"start /w \"\"\"\" \"\"\"{tempFilePath}\"\"\" /norestart /passive && del /f \"\"\"{tempFilePath}\"\"\" && start \"\"\"\" \"\"\"{LaunchURI}\"\"\" \"";
                    // Update returns right after launching; the command line runs on its own.
                    Process.Start(new ProcessStartInfo("cmd.exe", cmd)
                                      { UseShellExecute = true, CreateNoWindow = true, WindowStyle = ProcessWindowStyle.Hidden });
                    logger.Information($"Successfully downloaded and started '{availableVersion.Url}'");
                }
                catch (Exception e)
                {
                    // Download and launch failures, cancellation included, are logged rather than
                    // rethrown.
                    logger.Error($"Installing from '{availableVersion!.Url}' failed due to: {e.Message}");
                }
            }
        }

        private async Task<bool> TryCheckForUpdatesOfDeployedApp(CancellationToken cancellationToken)
        {
            var result = false;
            try
            {
                var response = await httpClient.GetAsync($"{baseUri}/{branch}/deploy.json", cancellationToken).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    var version = JsonSerializer.Deserialize<DeployVersion>(await response.Content.ReadAsStringAsync(cancellationToken), jsonOptions);
                    // Set even when the version is not newer.
                    AvailableVersion = version;
                    if (version is not null && Version.Parse(version.Version) > Version)
                    {
                        result = true;
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error("Failed to check for updates due to: {0}", e.Message);
            }

            return result;
        }
    }
}
