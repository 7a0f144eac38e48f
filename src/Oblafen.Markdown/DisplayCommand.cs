/*
 * Opens a link given as the command parameter. When the constructor flag is set, absolute http or
 * https URLs go to the shell's default handler. Every other URL, absolute or relative, is passed
 * to the owning viewer's Open. IsExecutable controls CanExecute and raises CanExecuteChanged only
 * when the value actually changes.
 */
using System.Diagnostics;

using System.Windows.Input;


namespace Oblafen.Markdown;

public sealed class DisplayCommand(MarkdownScrollViewer owner, bool openBrowserWithAbsolutePath) : ICommand
{
    readonly bool OpenBrowserWithAbsolutePath = openBrowserWithAbsolutePath;
    readonly MarkdownScrollViewer Owner = owner;

    public event EventHandler? CanExecuteChanged;

    bool isExecutable = true;

    public bool IsExecutable
    {
        get => isExecutable;
        set
        {
            if (value == isExecutable) return;
            isExecutable = value;
            CanExecuteChanged?.Invoke(this, new EventArgs());
        }
    }

    public bool CanExecute(object? parameter) => isExecutable;

    public void Execute(object? parameter)
    {
        // A null parameter throws; any other object becomes the URL through its ToString.
        var url = parameter?.ToString() ?? throw new ArgumentNullException(nameof(parameter));

        var isAbsolute = Uri.IsWellFormedUriString(url, UriKind.Absolute);
        if (OpenBrowserWithAbsolutePath & isAbsolute)
        {
            var scheme = new Uri(url).Scheme;
            if (scheme == Uri.UriSchemeHttp || scheme == Uri.UriSchemeHttps)
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true, Verb = "open" });
                return;
            }
        }

        // Reached for non-web schemes, for relative links, or when the shell option is off.
        if (isAbsolute)
            Owner.Open(new Uri(url), true);
        else
            Owner.Open(new Uri(url, UriKind.Relative), true);
    }
}
