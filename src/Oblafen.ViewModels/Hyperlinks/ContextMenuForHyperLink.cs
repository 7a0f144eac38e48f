using System.Diagnostics;

namespace Oblafen.ViewModels.Hyperlinks
{
    /// <summary>
    /// A context menu item whose command opens the address with the shell's default handler.
    /// </summary>
    public class ContextMenuForHyperLink : ContextMenuForViewModel
    {
        public ContextMenuForHyperLink(string header, string url)
            : base(header, new RelayCommand(_ => Process.Start(new ProcessStartInfo(url) { UseShellExecute = true })))
        {
        }
    }
}
