/*
 * Wraps a WPF window's native handle and HwndSource so that the window can extend its frame, pick
 * a system backdrop and toggle dark mode through DWM, with each call gated on the OS build number.
 * On builds below 22000 it instead paints the WPF render background solid black or white. Callers
 * construct it with a window, call the setters while the window lives, and dispose it to release
 * the HwndSource.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace Oblafen.Applications.UI.TabbedWindow
{
    internal partial class DwmNative : IDisposable
    {
        // Declarations of constants as defined in Windows SDK Dwmapi.h
        private const int DWMWA_SYSTEMBACKDROP_TYPE = 38;
        private const int DWMWA_USE_IMMERSIVE_DARK_MODE = 20;

        private IntPtr windowHandle = IntPtr.Zero;
        private readonly HwndSource windowHwndSource;

        public DwmNative(Window window)
        {
            WindowInteropHelper interopHelper = new WindowInteropHelper(window);
            // EnsureHandle creates the HWND even if the window has not been shown yet, so the
            // handle is valid from construction onward.
            interopHelper.EnsureHandle();
            windowHandle = interopHelper.Handle;
            windowHwndSource = HwndSource.FromHwnd(windowHandle);
        }

        public void Dispose()
        {
            windowHwndSource?.Dispose();
            windowHandle = IntPtr.Zero;
        }

        public void ExtendFrame()
        {
            var margins = new Margins(-1);
            Marshal.ThrowExceptionForHR(DwmExtendFrameIntoClientArea(windowHandle, ref margins));
        }

        public void SetBackgroundType(BackgroundType backgroundType)
        {
            const int Build22621 = 22621;
            // Below build 22621 the request is skipped silently: no backdrop is set and nothing
            // throws.
            if (Environment.OSVersion.Version.Build >= Build22621)
                Marshal.ThrowExceptionForHR(DwmSetBackgroundType(windowHandle, DWMWA_SYSTEMBACKDROP_TYPE, ref backgroundType, Marshal.SizeOf<int>()));
        }

        public void SetDarkMode(bool useDarkMode)
        {
            int buildNumber = Environment.OSVersion.Version.Build;

            const int Build18985 = 18985;
            // The immersive dark mode attribute is only sent from build 18985 onward.
            if (buildNumber >= Build18985)
                Marshal.ThrowExceptionForHR(DwmSetWindowStyle(windowHandle, DWMWA_USE_IMMERSIVE_DARK_MODE, ref useDarkMode, Marshal.SizeOf<int>()));

            const int Build22000 = 22000;
            // Below build 22000 the render background is also set to opaque black for dark mode or
            // opaque white otherwise. From 22000 onward it is left to the backdrop setters.
            if (buildNumber < Build22000)
            {
                if (useDarkMode) SetNativeWindowSolidDarkBackground();
                else SetNativeWindowSolidBackground();
            }
        }

        public void SetNativeWindowSolidBackground()
        {
            windowHwndSource.CompositionTarget.BackgroundColor = Color.FromArgb(255, 255, 255, 255);
        }

        public void SetNativeWindowSolidDarkBackground()
        {
            windowHwndSource.CompositionTarget.BackgroundColor = Color.FromArgb(255, 0, 0, 0);
        }

        public void SetNativeWindowTransparentBackground()
        {
            // An alpha of 0 lets the DWM backdrop show through the WPF surface. TabbedWindow uses
            // it with the Mica, Acrylic and Tabbed backdrops.
            windowHwndSource.CompositionTarget.BackgroundColor = Color.FromArgb(0, 0, 0, 0);
        }

        [LibraryImport("dwmapi.dll")]
        private static unsafe partial int DwmExtendFrameIntoClientArea(
            IntPtr hwnd,
            ref Margins pMarInset);

        [LibraryImport("dwmapi.dll", EntryPoint = "DwmSetWindowAttribute")]
        private static unsafe partial int DwmSetBackgroundType(
            IntPtr hwnd,
            int dwAttribute,
            ref BackgroundType pvAttribute,
            int cbAttribute);

        [LibraryImport("dwmapi.dll", EntryPoint = "DwmSetWindowAttribute")]
        private static unsafe partial int DwmSetWindowStyle(
            IntPtr hwnd,
            int dwAttribute,
            [MarshalAs(UnmanagedType.Bool)] ref bool pvAttribute,
            int cbAttribute);

        [StructLayout(LayoutKind.Sequential)]
        private struct Margins
        {
            public int Left;
            public int Right;
            public int Top;
            public int Bottom;

            public Margins(int margins)
            {
                Left = Right = Top = Bottom = margins;
            }
        }
    }
}
