/*
 * Moves EEPROM configuration as JSON between files, the connected device and O150 objects. Loading
 * from the device is a request and reply split across two methods: LoadRobotEEPROM puts a fresh
 * TaskCompletionSource in tcs and sends "O150". ReceiveMessage, subscribed to the device manager
 * in the constructor, then completes it with the next message whose text begins with { "org", or
 * fails it on an error message. File text has the whitespace outside string values removed before
 * its {"org" prefix is checked. Writes send the serialized O150 after "O650 ", and Dispose ends
 * the subscription and cancels a pending load.
 */
using ComGuruTerminal.Devices;
using ComGuruTerminal.EEPROM.JsonData;
using ComGuruTerminal.Messages;
using ComGuruTerminal.Settings;
using Microsoft.Win32;
using Oblafen.Applications.Json;
using Oblafen.Log;
using Oblafen.Telemetry.Tracing;
using System;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ComGuruTerminal.EEPROM
{
    internal sealed class EEPROMService : IEEPROMService, IDisposable
    {
        private readonly ILogger logger = LoggerFactory.GetLogger<ComGuruSettings>();
        private readonly ITracing tracer = TracingFactory.GetTracer<ComGuruSettings>();
        private readonly IDeviceManager deviceManager;
        private readonly IJsonService jsonService;
        /// <summary>
        /// Subscription to device messages taken in the constructor; it stays active until Dispose.
        /// </summary>
        private readonly IDisposable _subscription;

        /// <summary>
        /// Pending device load: LoadRobotEEPROM replaces it, while ReceiveMessage and Dispose
        /// complete it; it is null until the first load.
        /// </summary>
        private TaskCompletionSource<string>? tcs;

        public EEPROMService(IJsonService jsonService, IDeviceManager deviceManager)
        {
            using var _ = tracer.Start(".ctor");
            this.deviceManager = deviceManager;
            this.jsonService = jsonService;
            _subscription = deviceManager.Subscribe(ReceiveMessage);
        }

        private void ReceiveMessage(Message value)
        {
            // Only the message type is checked; any error message is logged, not only ones for
            // this request, and fails a pending load.
            if (value.Type == MessageType.Error)
            {
                logger.Error("Error occurred when receiving EEPROM data from device!");
                tcs?.TrySetException(new InvalidOperationException("Error occurred when receiving EEPROM data from device!"));
            }
            else if (value.Data is not null)
            {
                string? data = value.Data.ToString();
                // Device replies are matched on their raw text, so the prefix needs exactly one
                // space after the brace; text starting "{\"org\"" is ignored.
                if (data?.StartsWith("{ \"org\"", StringComparison.Ordinal) == true)
                {
                    // With no pending request, the null-conditional drops the reply; a reply after
                    // the load has completed is dropped too.
                    tcs?.TrySetResult(data);
                }
            }
        }

        public string LoadFileJson(string filePath)
        {
            using var step = tracer.Start("LoadFileJson");

            // Exceptions from File.ReadAllText are not caught here and reach the caller; only
            // formatting failures are turned into messages.
            string json = UnformatJson(File.ReadAllText(filePath));

            // Stripping whitespace first lets indented and compact files match alike, e.g. "{\n
            // \"org\": 1}" becomes "{\"org\":1}".
            if (json.StartsWith("{\"org\"", StringComparison.Ordinal))
            {
                try
                {
                    return JsonFormatter.FormatJson(json);
                }
                catch
                {
                    logger.Error("EEPROM file serialization error.");
                    // Errors come back as the returned text rather than as an exception, so the
                    // caller receives this message in place of JSON.
                    return "EEPROM file serialization error.";
                }
            }
            else
            {
                return "Unknown file format.";
            }
        }

        public O150 LoadEEPROMFromJson(string json)
        {
            using var step = tracer.Start("LoadEEPROMFromJson");

            // Expects the same spaced prefix that ReceiveMessage accepts; a wrong prefix, a failed
            // parse or a null result all yield a default O150.
            if (json.StartsWith("{ \"org\"", StringComparison.Ordinal))
            {
                try
                {
                    return JsonSerializer.Deserialize<O150>(json) ?? new O150();
                }
                catch
                {
                    logger.Error("File deserialization error.");
                }
            }
            return new();
        }

        public O150 LoadFileEEPROM(string filePath)
        {
            using var step = tracer.Start("LoadFileEEPROM");

            string json = UnformatJson(File.ReadAllText(filePath));

            if (json.StartsWith("{\"org\"", StringComparison.Ordinal))
            {
                try
                {
                    // Parsing goes through the injected JSON service, unlike LoadEEPROMFromJson;
                    // any exception it throws is logged and a default O150 is returned.
                    return jsonService.LoadJson<O150>(json);
                }
                catch
                {
                    logger.Error("EEPROM file serialization error!");
                }
            }

            return new();
        }

        public async Task<string> LoadRobotEEPROM()
        {
            using var activity = tracer.Start("LoadRobotEEPROM");

            // Checked before tcs is replaced, so on a disconnected device an earlier pending load
            // is left as it was.
            ThrowIfDeviceNotConnected();

            tcs = new TaskCompletionSource<string>();
            deviceManager.SendData("O150", "ORF Configurator");
            // Completes only when ReceiveMessage sets a reply or an error, or when Dispose cancels
            // it; a cancelled load surfaces here as TaskCanceledException.
            return await tcs.Task;
        }

        public void SaveDeviceEEPROM(O150 o150)
        {
            using var activity = tracer.Start("SaveDeviceEEPROM");

            ThrowIfDeviceNotConnected();
            // The O150 data is sent first and the "O301" command after it, in that order.
            SendToDeviceEEPROM(o150);
            deviceManager.SendData("O301", "ORF Configurator");
        }

        private void ThrowIfDeviceNotConnected()
        {
            if (!deviceManager.IsConnected)
            {
                logger.Error("Device is not connected or not accessible!");
                throw new InvalidOperationException("Device is not connected or not accessible!");
            }
        }

        public void SaveJsonEEPROMToFile(string jsonFile)
        {
            using var step = tracer.Start("SaveJsonEEPROMToFile");

            // An empty or null text only logs a hint and opens no dialog.
            if (string.IsNullOrEmpty(jsonFile))
            {
                logger.Information("Please load EEPROM from device or from file!");
            }
            else
            {
                SaveFileDialog dialog = new SaveFileDialog
                {
                    DefaultExt = ".json",
                    Filter = "JSON File (.json)|*.json"
                };

                // ShowDialog returns a nullable bool, so only an explicit true writes;
                // File.WriteAllText overwrites an existing file at the chosen path.
                if (dialog.ShowDialog() == true)
                {
                    File.WriteAllText(dialog.FileName, jsonFile);
                }
            }
        }

        public void SendToDeviceEEPROM(O150 o150)
        {
            using var step = tracer.Start("SendToDeviceEEPROM");

            ThrowIfDeviceNotConnected();
            // The text "O650 " is followed by the object's compact System.Text.Json form.
            deviceManager.SendData("O650 " + JsonSerializer.Serialize(o150), "ORF Configurator");
        }

        /// <summary>
        /// Removes the whitespace between JSON tokens; string values, with their spaces and
        /// escapes, are kept as they are.
        /// Example: "{ \"org\": \"a b\" }" becomes "{\"org\":\"a b\"}".
        /// </summary>
        private static string UnformatJson(string json)
            => Regex.Replace(json, "(\"(?:\\\\.|[^\"\\\\])*\")|\\s+", "$1");

        /// <summary>
        /// Stops receiving device messages; a pending load is cancelled.
        /// </summary>
        public void Dispose()
        {
            _subscription.Dispose();
            tcs?.TrySetCanceled();
        }
    }
}
