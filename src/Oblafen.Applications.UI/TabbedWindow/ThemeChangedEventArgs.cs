/*
 * Carries the Windows theme that was current when a theme change notification was raised.
 */
using System;

namespace Oblafen.Applications.UI.TabbedWindow
{
    public class ThemeChangedEventArgs : EventArgs
    {
        public ThemeChangedEventArgs(ThemeWatcher.WindowsTheme windowsTheme)
        {
            Theme = windowsTheme;
        }

        public ThemeWatcher.WindowsTheme Theme { get; }
    }
}
