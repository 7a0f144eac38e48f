using System.Windows.Controls;

namespace ComGuruTerminal.Settings;

/// <summary>
/// Interaction logic for SettingPage.xaml
/// </summary>
public partial class SettingPage : Page {
    /// <summary>
    /// The view model comes from the service provider (ViewModelProvider in the XAML).
    /// </summary>
    public SettingPage() {
        InitializeComponent();
    }
}
