/*
 * Code-behind for the terminal page: it takes its view model from the DataContext that the XAML
 * sets, re-fits the list view's columns whenever the view model raises UpdateSize, and maps Enter,
 * Up and Down in the input box to sending a command and moving through command history.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Oblafen.Applications.Terminals.History;

namespace ComGuruTerminal.Terminal;

/// <summary>
///     Interaction logic for TerminalPage.xaml
/// </summary>
public partial class TerminalPage : Page {
    private readonly ComTerminalViewModel viewModel;

    public TerminalPage() {
        InitializeComponent();

        // Must follow InitializeComponent, which is where the XAML assigns DataContext; a
        // DataContext of any other type makes the cast throw.
        viewModel                 = (ComTerminalViewModel) DataContext;
        viewModel.UpdateSize += ListView_SizeChanged;
    }

    private void ListView_SizeChanged() {
        // Invoke runs Resize on the page's UI thread and blocks the caller until it finishes,
        // because columns may only be changed on that thread.
        Dispatcher.Invoke(callback: Resize);
    }

    private void Resize() {
        var gridView = (GridView) terminal.View;
        foreach (var column in gridView.Columns) {
            // Setting Width to NaN makes a GridView column auto-size only when the value actually
            // changes, so a column already at NaN is first pinned to its actual width and the
            // reset to NaN then triggers a fresh measure.
            if (double.IsNaN(column.Width)) {
                column.Width = column.ActualWidth;
            }

            column.Width = double.NaN;
        }
    }

    private void TextBlock_KeyDown(object sender, KeyEventArgs e) {
        switch (e.Key) {
            case Key.Enter:
                // Passes null as the command parameter.
                viewModel.SendCommand.Execute(null);
                break;
            case Key.Up:
                viewModel.HistoryUp();
                break;
            case Key.Down:
                viewModel.HistoryDown();
                break;
        }
    }
}
