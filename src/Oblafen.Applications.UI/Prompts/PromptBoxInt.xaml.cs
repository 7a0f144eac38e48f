/*
 * Modal prompt for an int. TextBox_Error handles the text box's validation errors by flipping
 * HasError, and NoError mirrors it for the view. OK closes with true and Cancel with false; the
 * caller reads UserInput afterwards. Show wraps ShowDialog and blocks until the window closes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Oblafen.Applications.UI.Prompts
{
    /// <summary>
    /// Interaction logic for PromptBoxInt.xaml
    /// </summary>
    internal partial class PromptBoxInt : Window, INotifyPropertyChanged
    {
        bool hasError;

        public event PropertyChangedEventHandler? PropertyChanged;

        public string? Description { get; set; }
        /// <summary>
        /// Also raises NoError's change, since NoError is computed from hasError and has no setter
        /// of its own to notify.
        /// </summary>
        public bool HasError
        {
            get => hasError;
            set
            {
                hasError = value;
                NotifyPropertyChanged(nameof(HasError));
                NotifyPropertyChanged(nameof(NoError));
            }
        }

        public int UserInput { get; set; }
        public bool NoError => !this.HasError;

        public PromptBoxInt(string title, int defaultValue = 0, string? description = "Insert number (int).")
        {
            UserInput = defaultValue;
            Description = description;

            DataContext = this;
            Title = title;

            InitializeComponent();
        }

        public void NotifyPropertyChanged([CallerMemberName] string propName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }

        public void Show()
        {
            ShowDialog();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Returns true whatever HasError holds, so UserInput keeps the last value written to it.
        /// </summary>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        /// <summary>
        /// Flips HasError on each validation Error event without reading e.Action: an added error
        /// turns it true, and the matching removal turns it false again.
        /// </summary>
        private void TextBox_Error(object sender, ValidationErrorEventArgs e)
        {
            HasError = !HasError;
        }
    }
}
