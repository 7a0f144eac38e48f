using Oblafen.Log;

namespace Oblafen.Applications.UI.Prompts;

/// <summary>
/// Provides convenient extension methods for showing <see cref="MsgBox"/> alerts directly off of an <see cref="ILogger"/> instance.
/// </summary>
public static class LoggerMessageBoxExtensions
{
    /// <summary>
    /// Logs an error and instantly shows an error <see cref="MsgBox"/> populated with the exception message.
    /// </summary>
    public static void ShowError(this ILogger logger, string message, Exception exception)
    {
        // The exception is passed to the logger but only its message reaches the box, so the stack
        // trace appears in the log and never on screen.
        logger.Error(message, exception);
        MsgBox.Show(message, Severity.ERROR, exception.Message);
    }

    /// <summary>
    /// Logs a string error and instantly shows an error <see cref="MsgBox"/>.
    /// </summary>
    public static void ShowError(this ILogger logger, string message, string details, params object[] args)
    {
        // The same format arguments are given to both the log template and the box text, so
        // placeholders in either message or details are filled from one argument list.
        logger.Error($"{message}: [{details}]", args);
        Show(Severity.ERROR, message, details, args);
    }

    /// <summary>
    /// Logs information and instantly shows an info <see cref="MsgBox"/>.
    /// </summary>
    public static void ShowInfo(this ILogger logger, string message, string details, params object[] args)
    {
        // Info and success both log at information level; only the icon and title of the box tell
        // them apart.
        logger.Information($"{message}: [{details}]", args);
        Show(Severity.INFO, message, details, args);
    }

    /// <summary>
    /// Logs a warning and instantly shows a warning <see cref="MsgBox"/>.
    /// </summary>
    public static void ShowWarning(this ILogger logger, string message, string details, params object[] args)
    {
        logger.Warning($"{message}: [{details}]", args);
        Show(Severity.WARNING, message, details, args);
    }

    /// <summary>
    /// Logs information and instantly shows a success <see cref="MsgBox"/>.
    /// </summary>
    public static void ShowSuccess(this ILogger logger, string message, string details, params object[] args)
    {
        logger.Information($"{message}: [{details}]", args);
        Show(Severity.SUCCESS, message, details, args);
    }

    /// <summary>
    /// Both message and details are formatted with the same arguments before display, so a
    /// placeholder index that is valid in one must not run past the arguments for the other.
    /// </summary>
    private static void Show(Severity severity, string message, string details, object[] args)
    {
        string formattedMessage = LoggerHelper.TryFormat(message, args);
        string formattedDetails = LoggerHelper.TryFormat(details, args);

        // Details that format to whitespace only are passed on as an empty string, which makes the
        // box hide its details area.
        if (string.IsNullOrWhiteSpace(formattedDetails))
        {
            // Show returns without waiting for the box to close, so the caller keeps running while
            // it is open.
            MsgBox.Show(formattedMessage, severity, "");
        }
        else
        {
            MsgBox.Show(formattedMessage, severity, formattedDetails);
        }
    }

    /// <summary>
    /// Logs an error and instantly shows an error <see cref="MsgBox"/> dialog blocking the thread, populated with the exception message.
    /// </summary>
    public static void ShowDialogError(this ILogger logger, string message, Exception exception)
    {
        logger.Error(message, exception);
        MsgBox.ShowDialog(message, Severity.ERROR, exception.Message);
    }

    /// <summary>
    /// Logs a string error and instantly shows an error <see cref="MsgBox"/> dialog blocking the thread.
    /// </summary>
    public static void ShowDialogError(this ILogger logger, string message, string details, params object[] args)
    {
        logger.Error($"{message}: [{details}]", args);
        ShowDialog(Severity.ERROR, message, details, args);
    }

    /// <summary>
    /// Logs information and instantly shows an info <see cref="MsgBox"/> dialog blocking the thread.
    /// </summary>
    public static void ShowDialogInfo(this ILogger logger, string message, string details, params object[] args)
    {
        logger.Information($"{message}: [{details}]", args);
        ShowDialog(Severity.INFO, message, details, args);
    }

    /// <summary>
    /// Logs a warning and instantly shows a warning <see cref="MsgBox"/> dialog blocking the thread.
    /// </summary>
    public static void ShowDialogWarning(this ILogger logger, string message, string details, params object[] args)
    {
        logger.Warning($"{message}: [{details}]", args);
        ShowDialog(Severity.WARNING, message, details, args);
    }

    /// <summary>
    /// Logs information and instantly shows a success <see cref="MsgBox"/> dialog blocking the thread.
    /// </summary>
    public static void ShowDialogSuccess(this ILogger logger, string message, string details, params object[] args)
    {
        logger.Information($"{message}: [{details}]", args);
        ShowDialog(Severity.SUCCESS, message, details, args);
    }

    /// <summary>
    /// This repeats the logic of Show but opens the box modally, so a change to how details are
    /// formatted or hidden has to be made in both places.
    /// </summary>
    private static void ShowDialog(Severity severity, string message, string details, object[] args)
    {
        string formattedMessage = LoggerHelper.TryFormat(message, args);
        string formattedDetails = LoggerHelper.TryFormat(details, args);

        if (string.IsNullOrWhiteSpace(formattedDetails))
        {
            // ShowDialog blocks the calling thread until the user closes the box.
            MsgBox.ShowDialog(formattedMessage, severity, "");
        }
        else
        {
            MsgBox.ShowDialog(formattedMessage, severity, formattedDetails);
        }
    }
}
