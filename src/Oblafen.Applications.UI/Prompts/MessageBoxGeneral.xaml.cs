/*
 * Code-behind for the general message window. The constructors fill plain properties that the XAML
 * binds to through a DataContext of itself. They also pick a severity icon from a merged resource
 * dictionary and build the title from the severity. The OK button just closes the window.
 */
using System.Windows;
using System.Windows.Media;

namespace Oblafen.Applications.UI.Prompts;

internal partial class MessageBoxGeneral : Window
{
    public ImageSource? IconSrc { get; set; }
    public string Text { get; set; } = string.Empty;
    public string TextDetails { get; set; } = string.Empty;
    /// <summary>
    /// Hidden keeps the details area's layout space, unlike Collapsed.
    /// </summary>
    public Visibility TextDetailsEnabled { get; set; }

    public MessageBoxGeneral(string message, string details = "")
        : this(message, string.Empty, Severity.INFO, details) { }

    public MessageBoxGeneral(string message, Severity severity, string details = "")
        : this(message, string.Empty, severity, details) { }

    public MessageBoxGeneral(string message, string title, Severity severity, string details = "")
    {
        // These are auto-properties without change notification, so all of them are assigned
        // before InitializeComponent creates the bindings.
        DataContext = this;
        Text = message;
        TextDetails = details;
        TextDetailsEnabled = string.IsNullOrEmpty(details) ? Visibility.Hidden : Visibility.Visible;
        // The icon dictionary must be merged before GetIcon runs, because FindResource throws when
        // a key such as "MsgBoxError" cannot be found.
        Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new System.Uri("pack://application:,,,/Oblafen.Applications.UI;component/Prompts/MessageBoxIcons.xaml") });
        IconSrc = GetIcon(severity);

        InitializeComponent();

        // Severity WARNING with title "Save" gives "WARNING: Save"; an empty title gives just
        // "WARNING".
        Title = (!string.IsNullOrEmpty(title)) ? $"{severity}: {title}" : severity.ToString();
    }

    /// <summary>
    /// Returns the Icon to use for this message box based on the severity.
    /// </summary>
    private ImageSource? GetIcon(Severity severity)
    {
        // EXCEPTION reuses the warning icon, and any unmatched severity, including INFO, falls
        // back to the info icon.
        return severity switch
        {
            Severity.ERROR => (ImageSource)FindResource("MsgBoxError"),
            Severity.WARNING => (ImageSource)FindResource("MsgBoxWarning"),
            Severity.EXCEPTION => (ImageSource)FindResource("MsgBoxWarning"),
            Severity.SUCCESS => (ImageSource)FindResource("MsgBoxSuccess"),
            _ => (ImageSource)FindResource("MsgBoxInfo"),
        };
    }

    private void OKButton_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
