using System.Windows.Controls;

namespace ComGuruTerminal.Dashboards;

/// <summary>
/// Tiles of the dashboard: each shows its value over time.
/// </summary>
public partial class DashboardPage : Page
{
    public DashboardPage()
    {
        InitializeComponent();
    }
}
