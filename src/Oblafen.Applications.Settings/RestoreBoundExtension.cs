/*
 * Copies a window's size and position to and from a RestoreBounds object. Saving truncates the
 * window's double values to ints, and RestoreBounds persists each one as it is set.
 */
using System.Windows;

namespace Oblafen.Applications.Settings;

public static class RestoreBoundExtension
{
	public static void ApplyRestoreBounds(this Window window, RestoreBounds restoreBounds)
	{
		window.Height = restoreBounds.Height;
		window.Width = restoreBounds.Width;
		window.Left = restoreBounds.Left;
		window.Top = restoreBounds.Top;
	}

	public static void SaveRestoreBounds(this Window window, RestoreBounds restoreBounds)
	{
		restoreBounds.Height = (int)window.Height;
		restoreBounds.Width = (int)window.Width;
		restoreBounds.Left = (int)window.Left;
		restoreBounds.Top = (int)window.Top;
	}

}
