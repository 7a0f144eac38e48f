/*
 * Turns validation events into a bindable ErrorMessage, keeping the latest error text and clearing
 * it once the sender has no errors left.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ComGuruTerminal.Toasts;

public partial class ToastPage : Page, INotifyPropertyChanged
{
    public ToastPage()
    {
        InitializeComponent();
    }

    private string lastError = string.Empty;

    public string ErrorMessage { get; set; } = string.Empty;

    public event PropertyChangedEventHandler? PropertyChanged;

    private void OnValidationError(object sender, ValidationErrorEventArgs e)
    {
        if (e.Action == ValidationErrorEventAction.Added)
        {
            lastError = e.Error.ErrorContent.ToString() ?? "Input data is not valid.";
        }

        // After a removal, the last added text stays shown while the sender still reports another
        // error.
        ErrorMessage = Validation.GetHasError((DependencyObject)sender) ? lastError : string.Empty;

        // The auto-property setter raises nothing, so bindings refresh only through this call.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ErrorMessage"));
    }
}
