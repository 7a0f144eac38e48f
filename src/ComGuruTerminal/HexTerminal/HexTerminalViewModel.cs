/*
 * Terminal view model whose send command turns the typed Command text into characters with
 * MultipleNumeralSystemCharParsers and sends them to the device. Any failure is logged rather than
 * thrown.
 */
using ComGuruTerminal.Devices;
using ComGuruTerminal.Settings;
using ComGuruTerminal.Terminal;
using Oblafen.Applications.Terminals;
using Oblafen.Applications.Terminals.History;
using Oblafen.Log;
using Oblafen.Strings;
using System;
using System.Windows.Input;

namespace ComGuruTerminal.HexTerminal
{
    public sealed class HexTerminalViewModel : ComTerminalViewModel
    {
        private readonly ILogger logger = LoggerFactory.GetLogger<HexTerminalViewModel>();

        public HexTerminalViewModel(IDeviceManager deviceManager, IMessageViewSettings settings, IStringHistoryProvider history,
            FileExportSettings fileExportSettings, TracerSettings tracerSettings)
            : base(deviceManager, settings, history, fileExportSettings, tracerSettings)
        {
            // Enabled only while the device manager reports a connection.
            sendCommand = LazyCommandFactory.Create(SendData, _ => devices.IsConnected);
        }

        private readonly Lazy<ICommand> sendCommand;

        public ICommand SendCommand => sendCommand.Value;

        private void SendData()
        {
            try
            {
                // Parsing comes first, so text that fails to parse sends nothing; the command
                // enters history only after the send returns, and Messages is refreshed last.
                char[] parsed = MultipleNumeralSystemCharParsers.ParseChars(Command);
                devices.SendData(parsed, "HEX Terminal");
                AddCommandToHistory();
                RaisePropertyChange("Messages");
            }
            catch (Exception ex)
            {
                logger.Error($"Unable send data due to: {ex.Message} ", ex);
            }
        }
    }
}
