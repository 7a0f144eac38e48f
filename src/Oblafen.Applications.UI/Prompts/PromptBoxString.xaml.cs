/*
 * Modal prompt for a line of text that starts with defaultValue and places the caret after it with
 * the box focused. HasError is flipped by each validation error event on the text box, and NoError
 * mirrors it. OK closes with true and Cancel with false; the caller reads UserInput. Show wraps
 * ShowDialog and blocks until the window closes.
 */
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Oblafen.Applications.UI.Prompts
{
    /// <summary>
    /// Interaction logic for PromptBoxString.xaml
    /// </summary>
    internal partial class PromptBoxString : Window, INotifyPropertyChanged
    {
        bool hasError;

        public event PropertyChangedEventHandler? PropertyChanged;

        public string UserInput { get; set; }
        public string? Description { get; set; }
        /// <summary>
        /// Setting this also raises NoError's change, because NoError is derived from it.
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
        public bool NoError => !this.HasError;

        public PromptBoxString(string title, string defaultValue = "default", string? description = "Insert text.")
        {
            UserInput = defaultValue;
            Description = description;

            DataContext = this;
            Title = title;

            InitializeComponent();

            // Selecting zero characters at Text.Length puts the caret at the end of the box's
            // text, so typing appends rather than replacing it.
            tbox.Select(tbox.Text.Length, 0);
            tbox.Focus();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        public void Show()
        {
            ShowDialog();
        }

        /// <summary>
        /// Each Error event flips the flag: an added error sets it true, and its removal sets it
        /// false.
        /// </summary>
        private void TextBox_Error(object sender, ValidationErrorEventArgs e)
        {
            HasError = !HasError;
        }

        public void NotifyPropertyChanged([CallerMemberName] string propName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
    }
}
