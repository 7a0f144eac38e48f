/*
 * Window theme choice. Auto is zero, so it is the default value.
 */
namespace Oblafen.Applications.UI.TabbedWindow;

public enum WindowsTheme
{
   Auto,
   Light,
   Dark
}
