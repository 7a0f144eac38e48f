/*
 * Backs the timer page, where the generic sending-tile base handles the timed commands taken from
 * the timer service and the device manager. This class adds only a fixed list of hyperlink entries
 * for the context menu.
 */
using System.Collections.ObjectModel;

using ComGuruTerminal.Devices;
using ComGuruTerminal.Messages;

using Oblafen.Applications.Terminals;
using Oblafen.Applications.ViewModels;
using Oblafen.ViewModels.Hyperlinks;

using TerminalCommons.ViewModel;

namespace ComGuruTerminal.Timers;

public sealed class TimerViewModel : SendingTileCollectionViewModel<string, ITimerService, TimedCommand, Message>, ISingletonAutoConfigurable
{
    /// <summary>
    /// Three fixed entries, each pairing a display title with a web page.
    /// </summary>
    public ObservableCollection<ContextMenuForHyperLink> ContextCommands { get; } =
        [
            new("Simple SCADA center", "https://vendor.example/en/com-guru-terminal-simple-scada-center/"),
            new("Lightweight penetration and robustness testing", "https://vendor.example/en/com-guru-terminal-lightweight-penetration-and-robustness-testing/"),
            new("Device or application emulator", "https://vendor.example/en/com-guru-terminal-device-or-application-emulator/")
        ];

    /// <summary>
    /// The base takes the timer service first, ahead of the device manager and settings.
    /// </summary>
    public TimerViewModel(IDeviceManager deviceManager, ITimerService timerService, IMessageViewSettings settings)
        : base(timerService, deviceManager, settings) { }
}
