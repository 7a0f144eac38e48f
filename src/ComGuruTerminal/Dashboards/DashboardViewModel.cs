using ComGuruTerminal.Devices;
using ComGuruTerminal.Messages;
using Oblafen.Applications.Terminals;
using Oblafen.Applications.ViewModels;
using TerminalCommons.Dashboard;
using TerminalCommons.Objects;

namespace ComGuruTerminal.Dashboards;

/// <summary>
/// Tile view model of the dashboard; list handling comes from the generic base.
/// </summary>
public sealed class DashboardViewModel : DashBoardTileCollectionViewModel<IDashboardService, RegexDashBoardItem, Message>, IAutoConfigurable
{
    public DashboardViewModel(IDeviceManager deviceManager, IDashboardService dashboardService, IMessageViewSettings settings)
        : base(dashboardService, deviceManager, settings) { }
}
