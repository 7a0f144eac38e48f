/*
 * Data classes for an SCPI device and its commands, each with a name and description; ScpiService
 * and ScpiViewModel declare no members.
 */
namespace ComGuruTerminal.SCPI;

public class ScpiDevice
{
    public ObservableCollection<ScpiCommand> Commands { get; } = [];
    public string Description { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
}

public class ScpiService : IScpiService
{
}

public class ScpiViewModel
{
}

public class ScpiCommand
{
    public string Description { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
}
