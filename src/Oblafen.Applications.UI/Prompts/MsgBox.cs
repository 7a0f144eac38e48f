/*
 * Static entry points for the general message window. Every overload builds a MessageBoxGeneral
 * inside Invoker.Invoke. Show opens it non-modally and returns, while ShowDialog blocks inside the
 * invoked lambda until the window closes. Overloads without a severity get INFO from the window's
 * two-argument constructor.
 */
using System.Windows;
using Oblafen.Async.Windows;

namespace Oblafen.Applications.UI.Prompts;

public static class MsgBox
{
    public static void Show(string message, string details = "")
    {
        Invoker.Invoke(() => {
            new MessageBoxGeneral(message, details).Show();
        });
    }

    public static void Show(string message, Severity severity, string details = "")
    {
        Invoker.Invoke(() => {
            new MessageBoxGeneral(message, severity, details).Show();
        });
    }

    public static void Show(string message, string title, Severity severity, string details = "")
    {
        Invoker.Invoke(() => {
            new MessageBoxGeneral(message, title, severity, details).Show();
        });
    }

    public static void ShowDialog(string message, string details = "")
    {
        Invoker.Invoke(() => {
            new MessageBoxGeneral(message, details).ShowDialog();
        });
    }

    public static void ShowDialog(string message, Severity severity, string details = "")
    {
        Invoker.Invoke(() => {
            new MessageBoxGeneral(message, severity, details).ShowDialog();
        });
    }

    public static void ShowDialog(string message, string title, Severity severity, string details = "")
    {
        Invoker.Invoke(() => {
            new MessageBoxGeneral(message, title, severity, details).ShowDialog();
        });
    }

    /// <summary>
    /// A blank title becomes "Exceptions", so the window title reads "EXCEPTION: Exceptions". The
    /// stack trace becomes the details, with fallback text when it is null, as for an exception
    /// that was never thrown. The box is non-modal.
    /// </summary>
    public static void ShowException(Exception exception, string title = "", Severity severity = Severity.EXCEPTION)
    {
        string titleString = (string.IsNullOrWhiteSpace(title)) ? "Exceptions" : title;
        Show(exception.Message, titleString, severity, exception.StackTrace ?? "No stack trace available.");
    }
}
