using System.Windows.Input;

namespace Oblafen.ViewModels
{
    /// <summary>
    /// One context menu item: the text shown and the command it runs.
    /// </summary>
    public class ContextMenuForViewModel
    {
        public ContextMenuForViewModel(string header, ICommand command)
        {
            Header = header;
            Command = command;
        }

        public string Header { get; }

        public ICommand Command { get; }
    }
}
