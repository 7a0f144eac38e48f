/*
 * Holds an operating-system identifier and compares it, giving a single SystemId match flag.
 */
namespace Oblafen.License;

public record SystemInfo(string SystemId)
{
	public MatchCollection Compare(SystemInfo system) =>
    new()
    {
        { "SystemId", SystemId == system.SystemId }
    };
}
