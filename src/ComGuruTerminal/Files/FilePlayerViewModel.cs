/*
 * View model for the file player tiles. It is the generic sending tile collection view model, with
 * IFilePlayerService as its item source and the device manager passed to the base. Its only
 * addition is ContextCommands, three context-menu hyperlink entries that each pair a caption with
 * a web page.
 */
using ComGuruTerminal.Devices;
using ComGuruTerminal.Messages;
using Oblafen.Applications.Terminals;
using Oblafen.Applications.ViewModels;
using Oblafen.ViewModels.Hyperlinks;
using System.Collections.ObjectModel;
using TerminalCommons.ViewModel;

namespace ComGuruTerminal.Files
{
    public sealed class FilePlayerViewModel : SendingTileCollectionViewModel<string, IFilePlayerService, FilePlayer, Message>, IAutoConfigurable
    {
        public FilePlayerViewModel(IDeviceManager deviceManager, IFilePlayerService filePlayerService, IMessageViewSettings settings)
            :base(filePlayerService, deviceManager, settings)
        {
        }

        /// <summary>
        /// Built once per view model instance, from fixed captions and links.
        /// </summary>
        public ObservableCollection<ContextMenuForHyperLink> ContextCommands { get; } =
        [
            new ContextMenuForHyperLink("Lightweight penetration and robustness testing", "https://vendor.example/en/com-guru-terminal-lightweight-penetration-and-robustness-testing/"),
            new ContextMenuForHyperLink("Device or application emulator", "https://vendor.example/en/com-guru-terminal-device-or-application-emulator/"),
            new ContextMenuForHyperLink("Device control and configuration", "https://vendor.example/en/com-guru-terminal-device-control-and-configuration/"),
        ];
    }
}
