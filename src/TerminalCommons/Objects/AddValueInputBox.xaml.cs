/*
 * Modal dialog that collects a new key/label pair for a dashboard item. The key must parse as a
 * decimal, must not already be among the given values and must lie in the inclusive min to max
 * range, and the label must not be blank. The window is its own DataContext and raises
 * PropertyChanged only for ErrorMessage, which gates the OK command. After ShowDialog returns
 * true, the caller reads Key and Value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Oblafen.ViewModels;

namespace TerminalCommons.Objects
{
	public partial class AddValueInputBox : Window, System.ComponentModel.INotifyPropertyChanged
	{
		public ICommand CancelCommand
		{
			get
			{
				// Each read builds a new command object.
				return new RelayCommand(obj =>
				{
					DialogResult = false;
					Close();
				});
			}
		}

		public string ErrorMessage
		{
			get
			{
				if (string.IsNullOrEmpty(KeyErrorMessage) && string.IsNullOrEmpty(ValueErrorMessage))
				{
					return string.Empty;
				}
				else
				{
					// When both checks fail, the key error is shown first.
					return string.IsNullOrEmpty(KeyErrorMessage) ? ValueErrorMessage : KeyErrorMessage;
				}
			}
		}
		public decimal Key { get; private set; }

		public string KeyString
		{
			get => keyString;
			set
			{
				keyString = value;
				// If parsing fails, Key keeps its last parsed number.
				if (decimal.TryParse(value, out decimal key))
				{
					Key = key;
					// The duplicate check runs before the range check. For example, with min 0 and
					// max 10, "12" gives the range message, and "1" with an existing key 1 gives
					// "Key already exists."
					KeyErrorMessage = values.Any(x => x.Key == key) ? "Key already exists." : key < min || key > max ? $"Key must be between {min} and {max}." : string.Empty;
				}
				else
				{
					KeyErrorMessage = "Cannot parse to decadic number.";
				}
				PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("ErrorMessage"));
			}
		}

		public ICommand OkCommand
		{
			get
			{
				return new RelayCommand(obj =>
				{
					DialogResult = true;
					Close();
				},
				obj => string.IsNullOrEmpty(ErrorMessage));
			}
		}

		public string Value
		{
			get => value;
			set
			{
				this.value = value;
				ValueErrorMessage = string.IsNullOrWhiteSpace(value) ? "Text cannot be empty." : string.Empty;
				PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("ErrorMessage"));
			}
		}

		private string KeyErrorMessage {get; set;} = string.Empty;
		private string ValueErrorMessage {get; set;} = string.Empty;

		public AddValueInputBox(IEnumerable<Dashboard.ValueDescriptor> values, decimal min, decimal max)
		{
			this.values = values;
			this.min = min;
			this.max = max;
			// This runs before the window is bound, so key 0 is checked at once. If min is above 0
			// or a key 0 already exists, the dialog opens showing an error.
			KeyString = "0";

			DataContext = this;

			InitializeComponent();
		}

		private readonly decimal max;
		private readonly decimal min;
		private string keyString = string.Empty;
		/// <summary>
		/// The default label is not blank, so ValueErrorMessage starts empty.
		/// </summary>
		private string value = "<new value description>";
		private readonly IEnumerable<Dashboard.ValueDescriptor> values;

		public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;
	}
}
