/*
 * A WPF window base that, while initializing, creates its native handle early and uses DWM calls
 * to extend the frame over the whole client area, turn on dark mode, make the WPF render
 * background transparent and request the Mica system backdrop. The handle and HwndSource captured
 * in OnInitialized are shared by every helper, so the helpers only work after that capture. Each
 * DWM result goes through Marshal.ThrowExceptionForHR, so a failing HRESULT throws and the
 * remaining steps do not run.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace Oblafen.Applications.UI
{
    public partial class DarkWindow : Window
    {
        // Declarations of constants as defined in Windows SDK Dwmapi.h
        private const int DWMWA_SYSTEMBACKDROP_TYPE = 38;
        private const int DWMWA_USE_IMMERSIVE_DARK_MODE = 20;

        private IntPtr windowHandle = IntPtr.Zero;
        private HwndSource windowHwndSource;

        protected override void OnInitialized(EventArgs e)
        {
            WindowInteropHelper interopHelper = new WindowInteropHelper(this);
            // EnsureHandle creates the HWND before the window is shown, so the DWM calls below
            // already have a real handle to act on.
            interopHelper.EnsureHandle();
            windowHandle = interopHelper.Handle;
            windowHwndSource = HwndSource.FromHwnd(windowHandle);

            ExtendFrame();
            SetDarkMode(true);
            // Without a transparent render background, WPF's opaque fill would cover the Mica
            // backdrop that DWM draws behind the client area.
            SetNativeWindowTransparentBackground();
            SetBackgroundType(BackgroundType.Mica);

            base.OnInitialized(e);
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

        private void ExtendFrame()
        {
            // A margin of -1 on every side tells DWM to extend the frame across the entire client
            // area.
            var margins = new Margins(-1);
            Marshal.ThrowExceptionForHR(DwmExtendFrameIntoClientArea(windowHandle, ref margins));
        }

        private void SetBackgroundType(BackgroundType backgroundType)
        {
            Marshal.ThrowExceptionForHR(DwmSetBackgroundType(windowHandle, DWMWA_SYSTEMBACKDROP_TYPE, ref backgroundType, Marshal.SizeOf<int>()));
        }

        private void SetDarkMode(bool useDarkMode)
        {
            // The bool is marshalled as a four-byte Win32 BOOL, which is why the size passed is
            // that of an int.
            Marshal.ThrowExceptionForHR(DwmSetWindowStyle(windowHandle, DWMWA_USE_IMMERSIVE_DARK_MODE, ref useDarkMode, Marshal.SizeOf<int>()));
        }

        private void SetNativeWindowTransparentBackground()
        {
            // HwndSource.FromHwnd can return null, and in that case the render background is left
            // as it is.
            if (windowHwndSource is null)
                return;

            windowHwndSource.CompositionTarget.BackgroundColor = Color.FromArgb(0, 0, 0, 0);
        }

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

        private enum BackgroundType
        {
            Auto = 0,
            None = 1,
            Mica = 2,
            Acrylic = 3,
            Tabbed = 4
        }
    }
}
