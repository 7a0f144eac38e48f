using System.Windows.Controls;

namespace ComGuruTerminal.Settings;

/// <summary>
/// Interaction logic for SettingPage.xaml
/// </summary>
public partial class SettingPage : Page {
    /// <summary>
    /// The page is an empty Grid.
    /// </summary>
    public SettingPage() {
        InitializeComponent();
    }
}
