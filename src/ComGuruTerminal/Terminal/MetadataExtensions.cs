/*
 * Adds StringBuilder extension methods, in C# extension blocks, that write optional text sections
 * for a message log: a start header, workstation details, device metadata, message counts per
 * source and per type, and an end line. Each public method takes a condition, appends nothing when
 * it is false, and returns the same builder so calls can be chained. The private helpers are
 * reached only through those public methods. Sections are separated by lines of 50 dashes, and
 * detail lines start with a tab.
 */
using System.Text;
using ComGuruTerminal.Devices;
using ComGuruTerminal.Messages;
using Oblafen.Applications.Terminals;

namespace ComGuruTerminal.Terminal;

public static class MetadataExtensions {
    extension(StringBuilder sb) {
        // Puts the dash separator before its heading, so it can follow any earlier section.
        public StringBuilder AppendMessageStatisticsBasedOnSourceName(IEnumerable<Message> messages, bool condition) {
            if (condition) {
                sb.AppendLine(new string(c: '-', count: 50))
                  .AppendLine(value: "Message statistics (source):")
                  .AppendSourceStatistics(messages: messages);
            }

            return sb;
        }

        private StringBuilder AppendSourceStatistics(IEnumerable<Message> messages) {
            // The messages are enumerated once here and again for each distinct source, so a lazy
            // sequence is re-run every time and the work grows with sources times messages; for
            // sources A, B, A the output is "Source: A, Count: 2" and "Source: B, Count: 1".
            var sources = messages.Select(selector: m => m.Source)
                                  .Distinct()
                                  .ToArray();
            for (int i = 0; i < sources.Length; i++) {
                string source = sources[i];
                // Compares against the loop's own local copy, so each count uses the source of its
                // own iteration.
                int    count  = messages.Count(predicate: m => m.Source == source);
                sb.AppendLine($"	Source: {source}, Count: {count}");
            }

            return sb;
        }
    }

    extension(StringBuilder sb) {
        public StringBuilder AppendMessageStatisticsBasedOnType(IEnumerable<Message> messages, bool condition) {
            if (condition) {
                sb.AppendLine(new string(c: '-', count: 50))
                  .AppendLine(value: "Message statistics(type):")
                  .AppendTypeStatistics(messages: messages);
            }

            return sb;
        }

        // Same counting scheme as the source statistics, grouped by message type instead.
        private StringBuilder AppendTypeStatistics(IEnumerable<Message> messages) {
            var types = messages.Select(selector: m => m.Type)
                                .Distinct()
                                .ToArray();
            for (int i = 0; i < types.Length; i++) {
                var type  = types[i];
                int count = messages.Count(predicate: m => m.Type == type);
                sb.AppendLine($"	Type: {type}, Count: {count}");
            }

            return sb;
        }

        // Writes one tab-indented "key: value" line per entry, in the dictionary's enumeration
        // order.
        private StringBuilder AppendMetadata(Dictionary<string, string> metadata) {
            foreach ((string key, string value) in metadata) {
                sb.AppendLine($"	{key}: {value}");
            }

            return sb;
        }
    }

    extension(StringBuilder sb) {
        public StringBuilder AppendStartMessage(IEnumerable<IMessage> messages, bool condition) {
            if (condition) {
                // If Timestamp is a non-nullable value type such as DateTime, an empty message
                // sequence makes Min throw; the format gives millisecond precision.
                sb.AppendLine($"Log started at {messages.Select(selector: message => message.Timestamp)
                                                        .Min():yyyy-MM-dd HH:mm:ss.fff}")
                  .AppendLine($"Application: {System.Reflection.Assembly.GetEntryAssembly()
                                                                     ?.GetName()
                                                                     .Name} v{System.Reflection.Assembly.GetEntryAssembly()
                                                                                                     ?.GetName()
                                                                                                     .Version}")
                  .AppendLine(new string(c: '-', count: 50));
            }

            return sb;
        }

        // Uses Max over the same timestamps as the start header, with the same empty-sequence
        // behaviour.
        public StringBuilder AppendEndMessage(IEnumerable<IMessage> messages, bool condition) {
            if (condition) {
                sb.AppendLine(new string(c: '-', count: 50))
                  .AppendLine($"Log ended at {messages.Select(selector: message => message.Timestamp)
                                                      .Max():yyyy-MM-dd HH:mm:ss.fff}");
            }

            return sb;
        }

        // Every value comes from Environment at the moment of the call, not at the moment the
        // messages were logged.
        public StringBuilder AppendWorkstationInfo(bool condition) {
            if (condition) {
                sb.AppendLine(value: "Workstation Information:")
                  .AppendLine($"	Machine Name: {Environment.MachineName}")
                  .AppendLine($"	OS Version: {Environment.OSVersion}")
                  .AppendLine($"	64-bit OS: {Environment.Is64BitOperatingSystem}")
                  .AppendLine($"	Processor Count: {Environment.ProcessorCount}")
                  .AppendLine($"	User Domain Name: {Environment.UserDomainName}")
                  .AppendLine($"	User Name: {Environment.UserName}")
                  .AppendLine($"	CLR Version: {Environment.Version}")
                  .AppendLine($"	Current Directory: {Environment.CurrentDirectory}")
                  .AppendLine(new string(c: '-', count: 50));
            }

            return sb;
        }

        // Lists the device manager's DeviceMetadata as tab-indented key and value lines under one
        // heading.
        public StringBuilder AppendDeviceInfo(IDeviceManager devices, bool condition) {
            if (condition) {
                sb.AppendLine(value: "Device Information:")
                  .AppendMetadata(metadata: devices.DeviceMetadata)
                  .AppendLine(new string(c: '-', count: 50));
            }

            return sb;
        }
    }
}
