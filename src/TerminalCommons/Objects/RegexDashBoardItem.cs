/*
 * Dashboard item that reads its value out of incoming text with a user-supplied regular
 * expression. RegexString compiles and validates the pattern. TryDisplay parses the first capture
 * group as an invariant-culture decimal into Value. The context menu adds labels through
 * AddValueInputBox, bounded by the current MinValue and MaxValue, and removes the selected label.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Oblafen.Applications.Terminals;
using Oblafen.ViewModels;
using TerminalCommons.Dashboard;

namespace TerminalCommons.Objects
{
	public sealed partial class RegexDashBoardItem : DashBoardItemBase
	{
		public ObservableCollection<ContextMenuForViewModel> ContextCommands { get; } = new ObservableCollection<ContextMenuForViewModel>();

		public ICommand AddValue
		{
			get
			{
				return new RelayCommand(obj =>
				{
					var inputBox = new AddValueInputBox(Values, MinValue, MaxValue);

					if (inputBox.ShowDialog() == true)
					{
						// SelectedValue is left unchanged after adding.
						Values.Add(new Dashboard.ValueDescriptor(inputBox.Key, inputBox.Value));
					}
					// This is raised even when the dialog is cancelled.
					RaisePropertyChange(nameof(Values));
				},
				obj => true);
			}
		}

		public ICommand RemoveValue
		{
			get
			{
				return new RelayCommand(obj =>
				{
					var selectedValue = SelectedValue;

					if (selectedValue != null)
					{
						Values.Remove(selectedValue);
					}

					// After removal, the selection falls back to the first label, or null when
					// none remain.
					SelectedValue = Values.FirstOrDefault();

					RaisePropertyChange(nameof(Values));
					RaisePropertyChange(nameof(SelectedValue));
				},
				obj => Values.Count > 0);
			}
		}

		[JsonIgnore]
		public Regex Regex { get; set; } = Numbers();

		public string RegexString
		{
			get => regexString;
			set
			{
				regexString = value;
				try
				{
					// If construction throws, Regex keeps the previously compiled pattern while
					// RegexString holds the rejected text.
					Regex = new Regex(value);
					SetValid(nameof(RegexString));
					RaisePropertyChange(nameof(Regex));
				}
				catch (System.Exception ex)
				{
					SetInvalid($"Invalid regular expression:\n{ex.Message}", nameof(RegexString));
				}
				RaisePropertyChange(nameof(RegexString));
			}
		}

		public void TryDisplay(string data)
		{
			var match = Regex.Match(data);

			// Group 0 is the whole match, so this requires at least one capture group. With no
			// match, Value stays unchanged. For example, the default pattern turns "42" into 42
			// and ignores "042".
			if (match.Success && match.Groups.Count > 1)
			{
				// NumberStyles.Number allows a sign, thousands separators and a decimal point but
				// no exponent. With the pattern "t=(\S+)", the text "t=1e3" therefore yields NaN.
				if (decimal.TryParse(match.Groups[1].Value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out var value))
				{
					if ((double)value != Value)
					{
						Value = (double)value;
					}
				}
				else
				{
					Value = double.NaN;
				}
			}
		}

		public RegexDashBoardItem()
		{
			// The base constructor has already run. Feeding the default pattern back through
			// RegexString makes the text and its valid state match the compiled default.
			RegexString = Regex.ToString();

			ContextCommands.Add(new ContextMenuForViewModel("Add value", AddValue));
			ContextCommands.Add(new ContextMenuForViewModel("Remove value", RemoveValue));
		}
		[System.Text.RegularExpressions.GeneratedRegex("^(0|[1-9][0-9]*)$")]
		private static partial Regex Numbers();
		private string regexString = string.Empty;
	}
}
