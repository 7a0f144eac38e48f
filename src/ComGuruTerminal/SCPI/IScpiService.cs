namespace ComGuruTerminal.SCPI;

/// <summary>
/// SCPI service; it has no members yet.
/// </summary>
public interface IScpiService
{
}
