/*
 * Modal prompt for a double. The text box edits UserInputStr, and OK parses it with
 * double.TryParse. On success UserInput takes the value and the dialog returns true; on failure
 * HasError is set and the window stays open. Show wraps ShowDialog and blocks until the window
 * closes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Oblafen.Applications.UI.Prompts
{
    /// <summary>
    /// Interaction logic for PromptBoxDouble.xaml
    /// </summary>
    internal partial class PromptBoxDouble : Window, INotifyPropertyChanged
    {
        bool hasError;

        public event PropertyChangedEventHandler? PropertyChanged;

        public string? Description { get; set; }
        /// <summary>
        /// The text box starts with defaultValue in the current culture, as OK parses it. UserInput
        /// keeps defaultValue until a parse succeeds, so Cancel returns it unchanged.
        /// </summary>
        public string UserInputStr { get; set; } = string.Empty;

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged, so the view can
        /// show or clear its error state.
        /// </summary>
        public bool HasError
        {
            get => hasError;
            set
            {
                hasError = value;
                NotifyPropertyChanged(nameof(HasError));
            }
        }
        public double UserInput { get; set; }

        public PromptBoxDouble(string title, double defaultValue = 0, string? description = "Insert number (double).")
        {
            UserInput = defaultValue;
            UserInputStr = defaultValue.ToString();
            Description = description;

            DataContext = this;
            Title = title;

            InitializeComponent();
        }

        public void NotifyPropertyChanged([CallerMemberName] string propName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Hides Window.Show, so calling it through this type opens the window modally; calling it
        /// through a Window reference runs the base, non-modal Show.
        /// </summary>
        public void Show()
        {
            ShowDialog();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // Input "abc" fails to parse, so UserInput keeps its previous value and the error
            // branch below runs.
            if (double.TryParse(this.UserInputStr, out double result))
            {
                this.UserInput = result;
                this.HasError = false;
                DialogResult = true;
                return;
            }

            // No DialogResult is set here, so the window stays open and the user can correct the
            // text.
            this.HasError = true;
        }
    }
}
