/*
 * Backs the toast page, where the generic sending-tile base handles the toast rules taken from the
 * toast service. This class adds only one fixed hyperlink entry for the context menu.
 */
using System.Collections.ObjectModel;

using ComGuruTerminal.Devices;
using ComGuruTerminal.Messages;

using Oblafen.Applications.Terminals;
using Oblafen.Applications.ViewModels;
using Oblafen.ViewModels.Hyperlinks;

using TerminalCommons.ViewModel;

namespace ComGuruTerminal.Toasts;

public sealed class ToastViewModel : SendingTileCollectionViewModel<string, IToastService, Toast, Message>, IAutoConfigurable
{
    /// <summary>
    /// A single fixed entry that pairs a display title with a web page.
    /// </summary>
    public ObservableCollection<ContextMenuForHyperLink> ContextCommands { get; } =
        [
            new("Simple SCADA center", "https://vendor.example/en/com-guru-terminal-simple-scada-center/")
        ];

    /// <summary>
    /// The base expects the toast service first.
    /// </summary>
    public ToastViewModel(IDeviceManager deviceManager, IToastService toastService, IMessageViewSettings settings)
        : base(toastService, deviceManager, settings) { }
}
