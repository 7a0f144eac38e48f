using System;
using System.Globalization;
using System.Management;
using System.Security.Principal;
using System.Windows;
using Microsoft.Win32;

namespace Oblafen.Applications.UI.TabbedWindow
{
    /// <summary>
    /// Monitors and reports changes to the system's Windows theme, allowing applications to respond to theme updates in
    /// real time.
    /// </summary>
    /// <remarks>ThemeWatcher subscribes to system notifications and raises the ThemeChanged event whenever the
    /// user switches between light, dark, or high contrast themes. This class is useful for applications that need to
    /// dynamically adjust their user interface to match the current system theme. Theme change detection relies on
    /// Windows registry notifications and may require appropriate user and system permissions to function
    /// correctly.</remarks>
    public class ThemeWatcher : IDisposable
    {
        /// <summary>
        /// Path under HKEY_CURRENT_USER; the watcher reaches the same key through HKEY_USERS by
        /// using the user's SID.
        /// </summary>
        private const string RegistryKeyPath = @"Software\Microsoft\Windows\CurrentVersion\Themes\Personalize";
        private const string RegistryValueName = "AppsUseLightTheme";
        private ManagementEventWatcher? watcher;

        /// <summary>
        /// Initializes a new instance of the ThemeWatcher class.
        /// </summary>
        public ThemeWatcher()
        {
            // Watching begins as soon as the object is built and lasts until Dispose.
            StartThemeWatching();
        }

        /// <summary>
        /// Occurs when the application theme is changed.
        /// </summary>
        public event EventHandler<ThemeChangedEventArgs>? ThemeChanged;

        /// <summary>
        /// Gets the current Windows theme.
        /// </summary>
        public static WindowsTheme Theme => GetWindowsTheme();

        /// <summary>
        /// Stops watching and releases the WMI event subscription.
        /// </summary>
        public void Dispose()
        {
            watcher?.Stop();
            watcher?.Dispose();
        }

        /// <summary>
        /// Determines the current Windows theme setting for the application.
        /// </summary>
        /// <remarks>The method checks the user registry setting to determine the Windows theme. If the
        /// application is running in high contrast mode, this method returns
        /// <see cref="WindowsTheme.HighContrast"/> regardless of the registry value.</remarks>
        /// <returns>A <see cref="WindowsTheme"/> value indicating the current Windows theme. Returns
        /// <see cref="WindowsTheme.HighContrast"/> if high contrast mode is active; otherwise, returns
        /// <see cref="WindowsTheme.Light"/> or <see cref="WindowsTheme.Dark"/> based on the user's theme preference.</returns>
        private static WindowsTheme GetWindowsTheme()
        {
            try
            {
                // Check if high contrast mode is active
                if (SystemParameters.HighContrast)
                    return WindowsTheme.HighContrast;

                // A missing key makes key null, and the check below then falls back to Light.
                using var key = Registry.CurrentUser.OpenSubKey(RegistryKeyPath);
                var value = key?.GetValue(RegistryValueName);

                // A value of 0 means dark; any positive value means light.
                if (value is int intValue)
                    return (intValue > 0) ? WindowsTheme.Light : WindowsTheme.Dark;

                // Default to light theme if the key is missing or invalid
                return WindowsTheme.Light;
            }
            catch
            {
                // Fallback if registry access fails
                return WindowsTheme.Default;
            }
        }

        /// <summary>
        /// Starts monitoring the Windows registry for theme changes and subscribes to theme change events.
        /// </summary>
        /// <remarks>This method sets up a watcher that listens for changes to the application's theme
        /// setting in the registry. When a theme change is detected, it triggers the appropriate event or callback.
        /// This method should be called once during application initialization to enable dynamic theme updates.
        /// Exceptions encountered during setup are handled internally and do not propagate to the caller.</remarks>
        private void StartThemeWatching()
        {
            using WindowsIdentity currentUser = WindowsIdentity.GetCurrent();
            // WMI registry events cannot watch HKEY_CURRENT_USER, so the query uses HKEY_USERS
            // with the SID prefixed to the path; backslashes are doubled for WQL string literals.
            string query = string.Format(
                CultureInfo.InvariantCulture,
                "SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_USERS' AND KeyPath = '{0}\\\\{1}' AND ValueName = '{2}'",
                currentUser.User?.Value,
                RegistryKeyPath.Replace(@"\", @"\\", StringComparison.Ordinal),
                RegistryValueName);

            // Any failure while setting up the watcher is swallowed, and in that case no theme
            // changes are ever reported.
            try
            {
                watcher = new ManagementEventWatcher(query);
                watcher.EventArrived += Watcher_EventArrived;
                watcher.Start();
            }
            catch
            {
            }
        }

        private void Watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // The theme is read again from the registry instead of being taken from the event
            // data.
            ThemeChanged?.Invoke(this, new ThemeChangedEventArgs(Theme));
        }

        /// <summary>
        /// Represents the available Windows color themes and high contrast mode options.
        /// </summary>
        /// <remarks>Use this enumeration to specify or query the current Windows theme in scenarios such
        /// as application theming, accessibility, or UI adaptation. The values correspond to the standard Windows color
        /// schemes and accessibility settings.</remarks>
        public enum WindowsTheme
        {
            Default = 0,
            Light,
            Dark,
            HighContrast,
        }
    }
}
