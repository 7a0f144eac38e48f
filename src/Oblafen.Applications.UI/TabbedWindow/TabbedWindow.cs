using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Page = System.Windows.Controls.Page;

namespace Oblafen.Applications.UI.TabbedWindow
{
    /// <summary>
    /// Represents a window with a tabbed interface for managing application pages and theming options.
    /// </summary>
    /// <remarks>The TabbedWindow class provides support for dynamic tab navigation, page animations, and
    /// automatic theme switching (light or dark) based on user preferences or system settings. It includes dependency
    /// properties for customizing appearance, navigation, and visual effects. This class is typically used as a base for
    /// windows that host multiple related pages, such as settings dialogs or multi-section applications. Subclasses can
    /// override theme-related behavior to implement custom actions when the theme changes.</remarks>
    public class TabbedWindow : Window
    {
        public static readonly DependencyProperty AnimatePageChangeProperty =
            DependencyProperty.Register(nameof(AnimatePageChange), typeof(bool), typeof(TabbedWindow), new PropertyMetadata(true));

        public static readonly DependencyProperty AppVersionProperty =
            DependencyProperty.Register(nameof(AppVersion), typeof(string), typeof(TabbedWindow));

        public static readonly DependencyProperty BackgroundTypeProperty =
            DependencyProperty.Register(nameof(BackgroundType), typeof(BackgroundType), typeof(TabbedWindow), new FrameworkPropertyMetadata(BackgroundType.Auto, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, BackgroundTypeChanged));

        public static readonly DependencyProperty BottomWidgetContentProperty =
            DependencyProperty.Register(nameof(BottomWidgetContent), typeof(object), typeof(TabbedWindow));

        public static readonly DependencyProperty LeftWidgetContentProperty =
            DependencyProperty.Register(nameof(LeftWidgetContent), typeof(object), typeof(TabbedWindow));

        public static readonly DependencyProperty MenuWidthProperty =
            DependencyProperty.Register(nameof(MenuWidth), typeof(double), typeof(TabbedWindow), new PropertyMetadata(200.0));

        /// <summary>
        /// The default list would be one instance shared by every window, so the constructor gives
        /// each window a list of its own.
        /// </summary>
        public static readonly DependencyProperty TabsProperty =
            DependencyProperty.Register(nameof(Tabs), typeof(List<TabWindowItem>), typeof(TabbedWindow), new FrameworkPropertyMetadata(new List<TabWindowItem>(), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty ThemeProperty =
            DependencyProperty.Register(nameof(Theme), typeof(WindowsTheme), typeof(TabbedWindow), new PropertyMetadata(WindowsTheme.Auto, ThemeChanged));

        private readonly DwmNative dwmNative;
        /// <summary>
        /// Fades a page in over 0.2 seconds when navigation happens.
        /// </summary>
        private readonly DoubleAnimation fadeAnimation = new DoubleAnimation { Duration = TimeSpan.FromSeconds(0.2), DecelerationRatio = 0.8, From = 0, To = 1, EasingFunction = new CubicEase { EasingMode = EasingMode.EaseInOut } };
        private readonly Color foregroundColorDark = Color.FromRgb(238, 238, 238);
        private readonly Color foregroundColorLight = Color.FromRgb(51, 51, 51);
        /// <summary>
        /// Slides a page up from 50 units below into place over 0.1 seconds; the negative bottom
        /// keeps the page height constant while it moves.
        /// </summary>
        private readonly ThicknessAnimation slideAnimation = new ThicknessAnimation { Duration = TimeSpan.FromSeconds(0.1), From = new Thickness(0, 50, 0, -50), To = new Thickness(0, 0, 0, 0), EasingFunction = new SineEase { EasingMode = EasingMode.EaseOut } };
        private readonly ThemeWatcher themeWatcher = new ThemeWatcher();

        /// <summary>
        /// Initializes a new instance of the TabbedWindow class.
        /// </summary>
        /// <remarks>This constructor initializes the window's resources, sets up DWM integration, and
        /// subscribes to required events for proper tabbed window behavior. The window's style is applied from the
        /// custom resource dictionary. Suitable for creating windows with a tab-based interface that supports
        /// system-integrated theming and frame customization.</remarks>
        public TabbedWindow()
        {
            // The merged dictionary has to be loaded before the Style lookup below, because that
            // style is defined in it.
            ResourceDictionary resourcesDict = new ResourceDictionary { Source = new Uri("pack://application:,,,/Oblafen.Applications.UI;component/TabbedWindow/TabbedWindow.xaml") };
            this.Resources.MergedDictionaries.Add(resourcesDict);
            // Created in the constructor so the native handle exists before OnInitialized calls
            // SetBackground.
            dwmNative = new DwmNative(this);
            this.Style = (Style)this.Resources[typeof(TabbedWindow)];
            SetValue(TabsProperty, new List<TabWindowItem>());

            Loaded += TabbedWindow_Loaded;
            themeWatcher.ThemeChanged += ThemeWatcher_ThemeChanged;
        }

        /// <summary>
        /// Gets or sets a value indicating whether page change animations are enabled.
        /// </summary>
        public bool AnimatePageChange
        {
            get => (bool)GetValue(AnimatePageChangeProperty);
            set => SetValue(AnimatePageChangeProperty, value);
        }

        /// <summary>
        /// Gets or sets the application version string associated with this tabbed window.
        /// </summary>
        public string AppVersion
        {
            get => (string)GetValue(AppVersionProperty);
            set => SetValue(AppVersionProperty, value);
        }
        public BackgroundType BackgroundType
        {
            get => (BackgroundType)GetValue(BackgroundTypeProperty);
            set => SetValue(BackgroundTypeProperty, value);
        }
        public object? BottomWidgetContent
        {
            get => GetValue(BottomWidgetContentProperty);
            set => SetValue(BottomWidgetContentProperty, value);
        }
        public object? LeftWidgetContent
        {
            get => GetValue(LeftWidgetContentProperty);
            set => SetValue(LeftWidgetContentProperty, value);
        }
        /// <summary>
        /// Gets or sets the width, in device-independent units, of the menu displayed in the tabbed window.
        /// </summary>
        public double MenuWidth
        {
            get => (double)GetValue(MenuWidthProperty);
            set => SetValue(MenuWidthProperty, value);
        }
        /// <summary>
        /// Gets or sets the collection of tab items displayed in the tabbed window.
        /// </summary>
        public List<TabWindowItem> Tabs
        {
            get => (List<TabWindowItem>)GetValue(TabsProperty);
            set => SetValue(TabsProperty, value);
        }
        /// <summary>
        /// Gets or sets the theme used by the tabbed window, controlling its visual style.
        /// </summary>
        public WindowsTheme Theme
        {
            get => (WindowsTheme)GetValue(ThemeProperty);
            set => SetValue(ThemeProperty, value);
        }

        /// <summary>
        /// Handles the closure of the window and ensures that native resources are properly released.
        /// </summary>
        /// <remarks>Override this method to perform additional cleanup when the window is closed. Always
        /// call the base implementation to maintain expected application lifecycle behavior and resource
        /// management.</remarks>
        protected override void OnClosed(EventArgs e)
        {
            dwmNative.Dispose();
            themeWatcher.Dispose();
            base.OnClosed(e);
        }

        /// <summary>
        /// Performs custom processing when the window is initialized.
        /// </summary>
        /// <remarks>Override this method to execute logic that should occur after the window is created
        /// but before it is displayed. Always call the base implementation to ensure proper initialization of the
        /// window.</remarks>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnInitialized(EventArgs e)
        {
            // The frame and theme are applied before the base call raises Initialized.
            SetBackground();
            base.OnInitialized(e);
        }

        /// <summary>
        /// Called when the theme has been changed, allowing derived classes to respond to theme updates.
        /// </summary>
        /// <param name="useDarkTheme">true if the dark theme is enabled; otherwise, false.</param>
        protected virtual void ThemeChanged(bool useDarkTheme)
        {
        }

        private static void BackgroundTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TabbedWindow window)
                window.SetBackgroundType();
        }

        private static void ThemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TabbedWindow window)
                window.SetTheme();
        }

        private void Frame_Navigated(object sender, NavigationEventArgs e)
        {
            // When animation is turned off, pages are swapped in with no effect.
            if (AnimatePageChange == false)
                return;

            if (e.Content is Page page)
            {
                page.BeginAnimation(FrameworkElement.MarginProperty, slideAnimation);
                page.BeginAnimation(OpacityProperty, fadeAnimation);
            }
        }

        private void SetBackground()
        {
            const int Build22000 = 22000;
            if (Environment.OSVersion.Version.Build >= Build22000)
                dwmNative.ExtendFrame();

            SetTheme();
        }

        /// <summary>
        /// The composition background is made transparent only for translucent backdrops; Auto and
        /// None, and all builds before 22621, get a solid background instead.
        /// </summary>
        private void SetBackgroundType()
        {
            const int Build22621 = 22621;
            if (Environment.OSVersion.Version.Build >= Build22621)
            {
                switch (BackgroundType)
                {
                    case BackgroundType.Auto:
                    case BackgroundType.None:
                        dwmNative.SetNativeWindowSolidBackground();
                        break;
                    case BackgroundType.Mica:
                    case BackgroundType.Acrylic:
                    case BackgroundType.Tabbed:
                        dwmNative.SetNativeWindowTransparentBackground();
                        break;
                }
                dwmNative.SetBackgroundType(BackgroundType);
            }
            else
            {
                dwmNative.SetNativeWindowSolidBackground();
            }
        }

        private void SetTheme()
        {
            bool useDarkTheme = this.UseDarkTheme();
            // Templates look up the ForegroundColor resource dynamically, so replacing it restyles
            // text at run time.
            this.Resources["ForegroundColor"] = useDarkTheme ? foregroundColorDark : foregroundColorLight;
            dwmNative.SetDarkMode(useDarkTheme);
            ThemeChanged(useDarkTheme);
        }

        private void TabbedWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The frame belongs to the template and is found only after Loaded; when it is absent,
            // no animation is attached.
            if (Template.FindName("mainFrame", this) is System.Windows.Controls.Frame mainFrame)
                mainFrame.Navigated += Frame_Navigated;
        }

        /// <summary>
        /// The registry watcher raises its event on a thread that is not the UI thread, so theme
        /// work is marshalled to the dispatcher.
        /// </summary>
        private void ThemeWatcher_ThemeChanged(object? sender, ThemeChangedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                SetTheme();
            }));
        }

        private bool UseDarkTheme()
        {
            return Theme switch
            {
                WindowsTheme.Auto => ThemeWatcher.Theme == ThemeWatcher.WindowsTheme.Dark,
                WindowsTheme.Dark => true,
                WindowsTheme.Light => false,
                _ => false
            };
        }
    }
}
