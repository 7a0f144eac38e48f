/*
 * Builds one fixed-size button per content item and places them in the given grid, filling at most
 * three columns per row and adding rows as needed.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace Oblafen.Applications.UI.Prompts
{
    internal static class DynamicButtonsCreator
    {
        private const int MaxColumns = 3;
        public static ObservableCollection<Button> GetButtons(ObservableCollection<object> content, Grid grid)
        {
            ObservableCollection<Button> buttons = [];

            // Columns are capped at three. For example, 2 items give 2 columns, and 5 items give 3
            // columns and 2 rows, with the fourth item at row 1, column 0. Definitions are added
            // to whatever the grid already holds.
            var columnCount = content.Count >= MaxColumns ? MaxColumns : content.Count;
            for (int i = 0; i < columnCount; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition());

            grid.RowDefinitions.Add(new RowDefinition());

            int currentRow = 0;
            int currentColumn = 0;
            for (int i = 0; i < content.Count; i++)
            {
                if (currentColumn >= MaxColumns)
                {
                    currentColumn = 0;
                    grid.RowDefinitions.Add(new RowDefinition());
                    currentRow++;
                }

                var label = content[i].ToString() ?? string.Empty;

                // Tag holds the item's index, so a click handler can map the button back to its
                // content entry.
                Button button = new()
                {
                    Width = 100,
                    Height = 40,
                    Content = label,
                    Tag = i
                };
                Grid.SetColumn(button, currentColumn);
                Grid.SetRow(button, currentRow);

                buttons.Add(button);
                grid.Children.Add(button);

                currentColumn++;
            }

            return buttons;
        }
    }
}
