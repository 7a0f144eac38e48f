/*
 * Lets the user pick one item from a list, or from all values of an enum type, by clicking one of
 * the buttons that GetButtons creates in DynamicGrid. A click stores the item whose index is that
 * button's Tag in SelectedObject and closes the dialog with true. Cancel closes with false and
 * leaves SelectedObject at the first item.
 */
using static Oblafen.Applications.UI.Prompts.DynamicButtonsCreator;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System;

namespace Oblafen.Applications.UI.Prompts
{
    /// <summary>
    /// Interaction logic for DynamicButtonsWindow.xaml
    /// </summary>
    internal partial class DynamicButtonsWindow : Window
    {
        private readonly ObservableCollection<object> ChoiceContent;
        public DynamicButtonsWindow(string description, IEnumerable<object> content)
        {
            ChoiceContent = new ObservableCollection<object>(content);
            // First() throws on an empty sequence, so content must hold at least one item; this
            // item is also what SelectedObject holds after Cancel.
            this.SelectedObject = ChoiceContent.First();
            Description = description;
            DataContext = this;

            // Must run before GetButtons, because DynamicGrid only exists once the XAML is loaded.
            InitializeComponent();

            foreach (Button button in GetButtons(ChoiceContent, DynamicGrid))
            {
                button.Click += Button_Click;
            }
        }

        /// <summary>
        /// Only the type of content matters: its enum's values, in Enum.GetValues order, become the
        /// choices.
        /// </summary>
        public DynamicButtonsWindow(Enum content, string description) : this(description, GetEnumValues(content))
        {
        }

        private static List<object> GetEnumValues(Enum content)
        {
            var enumArray = Enum.GetValues(content.GetType());
            List<object> list = [];

            for (int i = 0; i < enumArray.Length; i++)
            {
                object? value = enumArray.GetValue(i);
                if (value != null)
                {
                    list.Add(value);
                }
            }

            return list;
        }

        public string Description { get; set; }
        public object SelectedObject { get; set; }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button btn)
            {
                // Tag is unboxed as an int and used as the index into ChoiceContent; a Tag of 2
                // selects the third item.
                SelectedObject = ChoiceContent[(int)btn.Tag];
            }

            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
