using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ComGuruTerminal.Responses
{
    /// <summary>
    /// Interaction logic for AutoResponsePage.xaml
    /// </summary>
    public partial class AutoResponsePage : Page, INotifyPropertyChanged
    {
        // This string is the message that eventually will be displayed on the dialog.
        public string ErrorMessage { get; set; } = string.Empty;

        // In some cases, the _last validation error doesn't get reported on, so we'll
        // store the last error to make sure that the last error message always gets set.
        private string _lastError = string.Empty;

        public AutoResponsePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This function gets called when create a validation error.
        /// </summary>
        /// <param name="sender">Object sending the message.</param>
        /// <param name="e">Error message arguments.</param>
        private void OnValidationError(object sender, ValidationErrorEventArgs e)
        {
            // Only Added events carry new text; on Removed the stored message is kept so that a
            // remaining error still shows it.
            if (e.Action == ValidationErrorEventAction.Added)
                _lastError = e.Error.ErrorContent.ToString() ?? "Input data is not valid.";

            // This checks whether the sender still has any error after this event, so the message
            // clears only once the input is fully valid.
            ErrorMessage = Validation.GetHasError((DependencyObject)sender)
                ? _lastError
                : string.Empty;

            
            // ErrorMessage raises no notification itself, so bound views update only through this
            // call.
            PropertyChanged?.Invoke(this, new (nameof(ErrorMessage)));
        }

        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler? PropertyChanged;

        #endregion
    }
}
