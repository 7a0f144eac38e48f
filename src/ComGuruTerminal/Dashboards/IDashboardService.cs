using Oblafen.Applications.ControlObjects.Collections;
using TerminalCommons.Objects;

namespace ComGuruTerminal.Dashboards;

/// <summary>
/// The stored dashboard tiles, fed by received data.
/// </summary>
public interface IDashboardService : ICollectionService<RegexDashBoardItem>
{
}
