namespace ComGuruTerminal.Messages;

/// <summary>
/// Incoming and Outgoing carry device data; the others are notices shown in the terminal.
/// </summary>
public enum MessageType
{
    Incoming,
    Outgoing,
    Error,
    Handshake,
    Info
}
