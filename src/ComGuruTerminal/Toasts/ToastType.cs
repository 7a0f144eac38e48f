namespace ComGuruTerminal.Toasts;

/// <summary>
/// Kind of notification a toast rule raises; stored as its number.
/// </summary>
public enum ToastType
{
    Error,
    Info,
    Minus,
    Plus,
    Update,
    Warning
}
