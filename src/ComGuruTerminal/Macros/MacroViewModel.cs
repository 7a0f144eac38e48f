/*
 * View model for the macro tiles. It is the generic sending tile collection view model over
 * IMacroService, plus two context-menu hyperlink entries in ContextCommands. It is marked
 * ISingletonAutoConfigurable, where the file player view model uses IAutoConfigurable.
 */
using ComGuruTerminal.Devices;
using ComGuruTerminal.Messages;
using Oblafen.Applications.Terminals;
using Oblafen.Applications.ViewModels;
using Oblafen.ViewModels.Hyperlinks;
using System.Collections.ObjectModel;
using TerminalCommons.ViewModel;

namespace ComGuruTerminal.Macros
{
    public sealed class MacroViewModel : SendingTileCollectionViewModel<string, IMacroService, Macro, Message>, ISingletonAutoConfigurable
    {
        public MacroViewModel(IDeviceManager deviceManager, IMacroService macroService, IMessageViewSettings settings)
            : base(macroService, deviceManager, settings)
        {
        }

        public ObservableCollection<ContextMenuForHyperLink> ContextCommands { get; } = new ObservableCollection<ContextMenuForHyperLink>()
        {
            new ContextMenuForHyperLink("Device or application emulator", "https://vendor.example/en/com-guru-terminal-device-or-application-emulator/"),
            new ContextMenuForHyperLink("Device control and configuration", "https://vendor.example/en/com-guru-terminal-device-control-and-configuration/"),
        };
    }
}
