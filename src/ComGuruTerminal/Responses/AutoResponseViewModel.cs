/*
 * Adds no logic of its own: it hands the response service, device manager and view settings to the
 * shared sending tile base, and offers three help hyperlinks as context menu entries.
 */
using ComGuruTerminal.Devices;
using ComGuruTerminal.Messages;
using Oblafen.Applications.Terminals;
using Oblafen.Applications.ViewModels;
using Oblafen.ViewModels.Hyperlinks;
using TerminalCommons.ViewModel;

namespace ComGuruTerminal.Responses;

public sealed class AutoResponseViewModel : SendingTileCollectionViewModel<string, IResponseService, AutoResponse, Message>, IAutoConfigurable
{
    public ObservableCollection<ContextMenuForHyperLink> ContextCommands { get; } =
    [
        new("Simple SCADA center", "https://vendor.example/en/com-guru-terminal-simple-scada-center/"),
        new("Lightweight penetration and robustness testing", "https://vendor.example/en/com-guru-terminal-lightweight-penetration-and-robustness-testing/"),
        new("Device or application emulator", "https://vendor.example/en/com-guru-terminal-device-or-application-emulator/"),
    ];

    public AutoResponseViewModel(IDeviceManager deviceManager, IResponseService responseService, IMessageViewSettings settings) : base(responseService, deviceManager, settings)
    {
    }
}
