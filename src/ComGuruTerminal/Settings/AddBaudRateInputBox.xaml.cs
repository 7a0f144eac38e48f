/*
 * Dialog window that asks for a baud rate, starting at 9600, and binds to itself. OK closes it
 * with DialogResult true, but only while ErrorMessage is empty; Cancel closes it with false.
 * Validation errors feed ErrorMessage, which in turn gates OK.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ComGuruTerminal.Settings
{
    public partial class AddBaudRateInputBox : Window, INotifyPropertyChanged
    {
        private readonly Lazy<ICommand> okCommand;
        private readonly Lazy<ICommand> cancelCommand;

        public event PropertyChangedEventHandler PropertyChanged;

        public ICommand CancelCommand
        {
            get
            {
                return cancelCommand.Value;
            }
        }

        public ICommand OkCommand
        {
            get
            {
                return okCommand.Value;
            }
        }

        public int BaudRate { get; set; } = 9600;

        public string ErrorMessage { get; set; } = string.Empty;
        private string lastError = string.Empty;

        public AddBaudRateInputBox()
        {
            // Binding paths then resolve against this window's own properties.
            this.DataContext = this;

            okCommand = LazyCommandFactory.Create(
                executeObject => {
                    this.DialogResult = true;
                    this.Close();
                },
                executeObject => {
                    return string.IsNullOrEmpty(ErrorMessage);
                }
                );

            cancelCommand = LazyCommandFactory.Create(
                executeObject => {
                    this.DialogResult = false;
                    this.Close();
                },
                null
                );

            InitializeComponent();
        }

        private void OnValidationError(object sender, ValidationErrorEventArgs e)
        {
            if (e.Action == ValidationErrorEventAction.Added)
            {
                lastError = e.Error.ErrorContent.ToString() ?? "Input data is not valid.";
            }

            // The sender may still report an earlier error after one is removed, so its overall
            // state decides between the message and empty.
            ErrorMessage = Validation.GetHasError(sender as DependencyObject) ? lastError : string.Empty;

            // ErrorMessage raises no notification itself, so bound views update only through this
            // call.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ErrorMessage)));
        }
    }
}
