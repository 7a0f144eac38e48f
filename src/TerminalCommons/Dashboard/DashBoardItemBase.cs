/*
 * Holds the settings and live state of one dashboard item: a numeric range parsed from text, a
 * name, a description, a unit, the chosen display style, a list of key/label pairs and the value
 * currently shown. The text-backed setters parse and check their input and record the result with
 * SetInvalid or SetValid under the property's own name. The display style is a single enum exposed
 * as radio-style boolean properties plus one Visibility property per style. Value drives
 * ValueText, IsTrue and IsFalse, and the derived display properties are kept out of JSON.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json.Serialization;
using System.Windows;
using Oblafen.Applications.ControlObjects.Validables;

namespace TerminalCommons.Dashboard
{
	public abstract class DashBoardItemBase : ValidableObject
	{
		/// <summary>
		/// MaxValue starts at 65535 and MinValue at 0, and only the string setters change them.
		/// Each is assigned on every successful parse, even when the range check then marks the
		/// text invalid.
		/// </summary>
		public decimal MaxValue { get; private set; } = 65535;
		public decimal MinValue { get; private set; }

		public string MaxValueString
		{
			get => maxValueString;
			set
			{
				maxValueString = value;
				// Empty or blank text is stored but leaves MaxValue at its previous number.
				if (string.IsNullOrWhiteSpace(value))
				{
					SetInvalid("Max value cannot be empty.", nameof(MaxValueString));
					return;
				}
				// The overload used parses with the current culture. For example, "100" with
				// MinValue 0 gives MaxValue 100 and a valid state.
				if (decimal.TryParse(value, out var max))
				{
					MaxValue = max;
					// Only this property's error is updated. An error already set on
					// MinValueString stays until MinValueString is assigned again.
					if (max < MinValue)
					{
						SetInvalid("Max value cannot be less than min value.", nameof(MaxValueString));
					}
					else
					{
						SetValid(nameof(MaxValueString));
						RaisePropertyChange(nameof(MaxValue));
					}
				}
				else
				{
					SetInvalid($"Cannot parse value {value} to decadic number.", nameof(MaxValueString));
				}
			}
		}

		public string MinValueString
		{
			get => minValueString;
			set
			{
				minValueString = value;

				// Empty or blank text is stored but leaves MinValue at its previous number.
				if (string.IsNullOrWhiteSpace(value))
				{
					SetInvalid("Min value cannot be empty.", nameof(MinValueString));
					return;
				}
				if (decimal.TryParse(value, out var min))
				{
					MinValue = min;
					// For example, "70000" with MaxValue 65535 sets MinValue to 70000 but marks
					// the text invalid and raises no MinValue change.
					if (min > MaxValue)
					{
						SetInvalid("Min value cannot be greater than max value.", nameof(MinValueString));
					}
					else
					{
						SetValid(nameof(MinValueString));
						RaisePropertyChange(nameof(MinValue));
					}
				}
				else
				{
					SetInvalid($"Cannot parse value {value} to decadic number.", nameof(MinValueString));
				}
			}
		}

		public string Description
		{
			get => description;
			set
			{
				description = value;
				RaisePropertyChange(nameof(Description));
			}
		}

		/// <summary>
		/// Assigning this directly raises nothing, so the Visibility properties refresh only
		/// through the IsSelected setters.
		/// </summary>
		public DashboardViewType DashboardView { get; set; }

		public string Name
		{
			get => name;
			set
			{
				name = value;
				if (string.IsNullOrWhiteSpace(value))
				{
					SetInvalid("Name cannot be empty.", nameof(Name));
					return;
				}

				SetValid(nameof(Name));
			}
		}

		public string Unit
		{
			get => unit;
			set
			{
				unit = value;
				RaisePropertyChange(nameof(Unit));
			}
		}

		[JsonIgnore]
		public Visibility Bulb
		{
			// Collapsed rather than Hidden, so unselected views take no layout space.
			get => DashboardView == DashboardViewType.Bulb ? Visibility.Visible : Visibility.Collapsed;
		}

		[JsonIgnore]
		public bool BulbIsSelected
		{
			get => DashboardView == DashboardViewType.Bulb;
			set
			{
				// A false assignment is ignored. When a radio button is deselected, the style
				// chosen by the newly checked button is not overwritten.
				if (value)
				{
					DashboardView = DashboardViewType.Bulb;
					ViewChanged();
				}
			}
		}

		[JsonIgnore]
		public Visibility DigitalValue
		{
			get => DashboardView == DashboardViewType.DigitalValue ? Visibility.Visible : Visibility.Collapsed;
		}

		[JsonIgnore]
		public bool DigitalValueIsSelected
		{
			get => DashboardView == DashboardViewType.DigitalValue;
			set
			{
				if (value)
				{
					DashboardView = DashboardViewType.DigitalValue;
					ViewChanged();
				}
			}
		}

		[JsonIgnore]
		public Visibility Gauge
		{
			get => DashboardView == DashboardViewType.Gauge ? Visibility.Visible : Visibility.Collapsed;
		}

		[JsonIgnore]
		public bool GaugeIsSelected
		{
			get => DashboardView == DashboardViewType.Gauge;
			set
			{
				if (value)
				{
					DashboardView = DashboardViewType.Gauge;
					ViewChanged();
				}
			}
		}

		[JsonIgnore]
		public Visibility Graph
		{
			get => DashboardView == DashboardViewType.Graph ? Visibility.Visible : Visibility.Collapsed;
		}

		[JsonIgnore]
		public bool GraphIsSelected
		{
			get => DashboardView == DashboardViewType.Graph;
			set
			{
				if (value)
				{
					DashboardView = DashboardViewType.Graph;
					ViewChanged();
				}
			}
		}
		[JsonIgnore]
		public Visibility Histogram
		{
			get => DashboardView == DashboardViewType.Histogram ? Visibility.Visible : Visibility.Collapsed;
		}

		[JsonIgnore]
		public bool HistogramIsSelected
		{
			get => DashboardView == DashboardViewType.Histogram;
			set
			{
				if (value)
				{
					DashboardView = DashboardViewType.Histogram;
					ViewChanged();
				}
			}
		}

		[JsonIgnore]
		public Visibility IsFalse
		{
			// A negative value or NaN leaves both IsFalse and IsTrue collapsed.
			get => Value == 0 ? Visibility.Visible : Visibility.Collapsed;
		}

		[JsonIgnore]
		public Visibility IsTrue
		{
			get => Value > 0 ? Visibility.Visible : Visibility.Collapsed;
		}

		protected DashBoardItemBase()
		{
			// These go through the validating setters, so a new item starts with Name and both
			// range strings marked invalid. MinValue and MaxValue keep 0 and 65535.
			Name = string.Empty;
			Description = string.Empty;
			Unit = string.Empty;
			MinValueString = string.Empty;
			MaxValueString = string.Empty;
		}


		/// <summary>
		/// Only the Visibility properties are raised here, not the IsSelected booleans.
		/// </summary>
		private void ViewChanged()
		{
			RaisePropertyChange(nameof(Bulb));
			RaisePropertyChange(nameof(DigitalValue));
			RaisePropertyChange(nameof(Gauge));
			RaisePropertyChange(nameof(Graph));
			RaisePropertyChange(nameof(Histogram));
		}

		private ObservableCollection<ValueDescriptor> values = [];
		private string name = string.Empty;
		private string unit = string.Empty;
		private string description = string.Empty;
		/// <summary>
		/// The constructor overwrites these defaults with empty strings.
		/// </summary>
		private string minValueString = "0";
		private string maxValueString = "65535";

		[JsonIgnore]
		public ValueDescriptor? SelectedValue { get; set; }

		public ObservableCollection<ValueDescriptor> Values
		{
			get
			{
				return values;
			}

			set
			{
				// This raises no change notification. The first pair is selected, or null when the
				// collection is empty.
				values = value;
				SelectedValue = values.FirstOrDefault();
			}
		}

		[JsonIgnore]
		public string ValuesText
		{
			get
			{
				// For example, keys 0 "Off" and 1 "On" give "0=Off\n1=On".
				return string.Join("\n", Values.Select(x => $"{x.Key}={x.Value}"));
			}
		}

		[JsonIgnore]
		public string ValueText
		{
			get
			{
				// SingleOrDefault relies on unique keys, which AddValueInputBox enforces. A value
				// with no label, NaN included, gives empty text.
				return Values.SingleOrDefault(x => (double)x.Key == Value)?.Value ?? string.Empty;
			}
		}

		private double valueToShow = 0;

		[JsonIgnore]
		public double Value
		{
			get => valueToShow;
			set
			{
				// Raises only on change. Because NaN != NaN, assigning NaN always raises. The
				// value's label and bulb state follow it.
				if (valueToShow != value)
				{
					valueToShow = value;
					RaisePropertyChange(nameof(Value));
					RaisePropertyChange(nameof(ValueText));
					RaisePropertyChange(nameof(IsTrue));
					RaisePropertyChange(nameof(IsFalse));
				}
			}
		}
	}
}
