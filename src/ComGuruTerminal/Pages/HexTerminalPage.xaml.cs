/*
 * Code-behind for the hex terminal page. It takes its view model from the XAML DataContext and
 * forwards the Enter, Up and Down keys to sending and to history navigation. It also re-fits the
 * list's grid columns whenever the view model raises UpdateSize.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ComGuruTerminal.HexTerminal;
using Oblafen.Applications.Terminals.History;

namespace ComGuruTerminal.Pages;

public partial class HexTerminal : Page
{
#region Private Fields

    readonly HexTerminalViewModel viewModel;

#endregion

#region Public Constructors

    public HexTerminal()
    {
        InitializeComponent();
        viewModel = (HexTerminalViewModel)DataContext;
        viewModel.UpdateSize += ListView_SizeChanged;
    }

#endregion

#region Private Methods

    private void ListView_SizeChanged()
    {
        // Dispatcher.Invoke runs Resize on the page's UI thread and waits for it, since the
        // columns can only be changed there.
        Dispatcher.Invoke(Resize);
    }

    void TextBlock_KeyDown(object sender, KeyEventArgs e)
    {
        if (Key.Enter == e.Key)
        {
            viewModel.SendCommand.Execute(null);
        }

        if (Key.Up == e.Key)
        {
            viewModel.HistoryUp();
        }

        if (Key.Down == e.Key)
        {
            viewModel.HistoryDown();
        }
    }

    void Resize()
    {
        // Setting NaN alone would not change a column that is already auto-sized, so its current
        // width is pinned first, and switching back to NaN makes WPF measure it again. Fixed-width
        // columns end up auto-sized too.
        foreach (var column in ((GridView)terminal.View).Columns)
        {
            if (double.IsNaN(column.Width))
            {
                column.Width = column.ActualWidth;
            }

            column.Width = double.NaN;
        }
    }

#endregion
}
