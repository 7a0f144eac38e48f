/*
 * Holds one terminal message as raw characters and a display string, together with its time, type
 * and source; the type decides the hex view and the display brush. One public constructor takes
 * text and uses its characters as the data. The other takes characters and builds the text,
 * rendering control characters as the chosen view setting decides. Both chain to a private
 * constructor that stamps the local time and adds three clipboard copy commands.
 */
using ComGuruTerminal.Settings;
using Oblafen.Applications.Terminals;
using Oblafen.Strings;
using Oblafen.ViewModels;
using System.Text;
using System.Windows.Media;
using static Oblafen.Strings.StringBuilderExtensions;

namespace ComGuruTerminal.Messages;

public sealed class Message : EventArgs, IMessage
{
    public char[] Data { get; set; }
    public string Hex
    {
        // Each char is cast to a byte first, so an incoming message with data 'A','B' gives
        // "41-42". Error, Info and any other types show Text instead.
        get => Type switch
        {
            MessageType.Incoming or MessageType.Outgoing or MessageType.Handshake => BitConverter.ToString(Data.Select(c => (byte)c)
                                                                                                              .ToArray()),
            _ => Text
        };
    }
    public string Text { get; set; }
    public DateTime Timestamp { get; set; }
    public MessageType Type { get; set; }
    public string Source { get; set; }
    public ObservableCollection<ContextMenuForViewModel> Commands { get; } = [];
    public Brush Color
    {
        get => Type switch
        {
            MessageType.Incoming => Brushes.DodgerBlue,
            MessageType.Outgoing => Brushes.Gold,
            MessageType.Error => Brushes.Crimson,
            MessageType.Handshake => Brushes.YellowGreen,
            MessageType.Info => Brushes.Gray,
            _ => Brushes.White,
        };
    }

    public Message(string text, MessageType type, string source) : this(text, type, text.ToCharArray(), source)
    {
    }
    public Message(char[] data, MessageType type, UnprintableCharacterView unprintable, string source) : this(DataToString(data, unprintable), type, data, source)
    {
    }

    private Message(string text, MessageType type, char[] data, string source)
    {
        Timestamp = DateTime.Now;

        // These lambdas read Text, Hex and ToString only when clicked, so they see the values
        // assigned below and any later changes.
        Commands.Add(new("Copy text", new RelayCommand(_ => System.Windows.Clipboard.SetText(Text ?? string.Empty))));
        Commands.Add(new("Copy hex", new RelayCommand(_ => System.Windows.Clipboard.SetText(Hex))));
        Commands.Add(new("Copy with meta data", new RelayCommand(_ => System.Windows.Clipboard.SetText(ToString()))));

        Text = text;
        Type = type;
        Data = data;
        Source = source;
    }

    /// <summary>
    /// Example: an Incoming message with text OK, stamped at 14:03:07.125, gives "14:03:07.125;
    /// Incoming; OK;".
    /// </summary>
    public override string ToString() => $"{Timestamp:HH:mm:ss.fff}; {Type}; {Text};";

    private static string DataToString(char[] data, UnprintableCharacterView unprintable)
    {
        StringBuilder builder = new();

        foreach (char c in data)
        {
            // Codes 0 to 31 and 127 go to UnprintableASCII; every other char, including those
            // above 127, is appended unchanged.
            if (c >= 32 && c != 127)
            {
                builder.Append(c);
                continue;
            }

            builder.UnprintableASCII(unprintable, c);
        }

        return builder.ToString();
    }
}
