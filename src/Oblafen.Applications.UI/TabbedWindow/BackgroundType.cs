/*
 * Window backdrop choices. Auto is zero, so it is the default value.
 */
namespace Oblafen.Applications.UI.TabbedWindow;

public enum BackgroundType
{
   Auto,
   None,
   Mica,
   Acrylic,
   Tabbed
}
