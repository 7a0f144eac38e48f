namespace ComGuruTerminal.Settings;

/// <summary>
/// How a message's data is written to a trace line.
/// </summary>
public enum DataFormat
{
    Text,
    Hexadecimal
}
