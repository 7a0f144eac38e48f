namespace ComGuruTerminal.Settings;

/// <summary>
/// Which columns precede the data in a trace line.
/// </summary>
public enum MetadataOptions
{
    None,
    TimeStamp,
    Direction,
    Both
}
