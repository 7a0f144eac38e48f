using System.ComponentModel;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ComGuruTerminal.Settings;
using Oblafen.Applications.About;
using Oblafen.Applications.Settings;
using Oblafen.Applications.UI.TabbedWindow;

namespace ComGuruTerminal
{
    /// <summary>
    /// A tab per page; the optional pages are shown as <see cref="MainViewSettings"/> says.
    /// </summary>
    public partial class MainWindow : TabbedWindow
    {
        #region Fields

        /// <summary>
        /// Every page declared in the XAML, shown or not.
        /// </summary>
        private readonly List<TabWindowItem> pages;
        private readonly MainViewSettings panels;
        private readonly RestoreBounds restoreBounds;
        private readonly CompositeDisposable subscriptions;
        private ListBox? tabList;

        #endregion

        #region Constructors

        public MainWindow(MainViewModel viewModel, MainViewSettings panels, RestoreBounds restoreBounds)
        {
            DataContext = viewModel;
            InitializeComponent();
            this.panels = panels;
            this.restoreBounds = restoreBounds;
            pages = [.. Tabs];
            ShowPanels();
            panels.PropertyChanged += Panels_PropertyChanged;
            this.ApplyRestoreBounds(restoreBounds);

            SetKeyBindings(viewModel.KeyBindings);
            subscriptions = new CompositeDisposable(viewModel.KeyBindingsChanged.Subscribe(SetKeyBindings),
                                                    viewModel.PageSwitch.Subscribe(SwitchPage));
        }

        #endregion

        #region Methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            tabList = GetTemplateChild("tabList") as ListBox;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            this.SaveRestoreBounds(restoreBounds);
            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            panels.PropertyChanged -= Panels_PropertyChanged;
            subscriptions.Dispose();
            base.OnClosed(e);
        }

        /// <summary>
        /// A page without a Tag is always shown; a Tag names its visibility in the settings.
        /// </summary>
        private bool IsShown(TabWindowItem page) =>
            page.Tag is not string name || (Visibility)typeof(MainViewSettings).GetProperty(name)!.GetValue(panels)! == Visibility.Visible;

        private void Panels_PropertyChanged(object? sender, PropertyChangedEventArgs e) => ShowPanels();

        private void ReportIssue_Click(object sender, RoutedEventArgs e)
        {
            ReportIssueForm form = ((App)Application.Current).GetService<ReportIssueForm>();
            form.Owner = this;
            form.ShowDialog();
        }

        private void SetKeyBindings(List<KeyBinding> keyBindings)
        {
            InputBindings.Clear();
            InputBindings.AddRange(keyBindings);
        }

        /// <summary>
        /// The page shown stays when it is still listed; else the first page is shown.
        /// </summary>
        private void ShowPanels()
        {
            object? selected = tabList?.SelectedItem;
            Tabs = pages.Where(IsShown).ToList();
            if (tabList != null)
            {
                tabList.SelectedItem = selected is TabWindowItem page && Tabs.Contains(page) ? page : Tabs[0];
            }
        }

        /// <summary>
        /// A hidden page is not switched to.
        /// </summary>
        private void SwitchPage(string label)
        {
            if (tabList != null && Tabs.FirstOrDefault(page => page.Label == label) is TabWindowItem page)
            {
                tabList.SelectedItem = page;
            }
        }

        #endregion
    }
}
