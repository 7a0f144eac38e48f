using System.IO.Ports;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using System.Timers;

using Oblafen.Applications.ControlObjects.Objects;
using Oblafen.Log;
using Oblafen.Log.Toast;

using ComGuruTerminal.Messages;

using Timer = System.Timers.Timer;

namespace ComGuruTerminal.Toasts;

/// <summary>
/// Represents a toast notification rule that is shown when incoming data matches a regular expression.
/// </summary>
/// <remarks>
/// Inherits from <see cref="EnableObject{TData}"/>, specialized for string data.
/// A protective interval prevents repeated notifications for messages received in quick succession.
/// </remarks>
public sealed partial class Toast : EnableObject<string>
{
    /// <summary>
    /// Logger for toast output; every notification in Check is raised through it as a toast of the
    /// chosen type.
    /// </summary>
    private readonly ILogger logger = LoggerFactory.GetLogger<Toast>();
    private string regexString = string.Empty;
    private int protectiveIntervalMs = 2000;
    private string message = string.Empty;
    private string title = string.Empty;
    /// <summary>
    /// Set while a match has just produced a toast; cleared by a one-shot timer after
    /// protectiveIntervalMs.
    /// </summary>
    private bool IsInProtectiveInterval;

    /// <summary>
    /// Gets or set regular expression used to filter or match incoming data.
    /// </summary>
    /// <value>
    /// A <see cref="string"/> containing the expression.
    /// </value>
    public string RegexString
    {
        get => regexString;
        set
        {
            // The raw text is kept even when it fails to compile, so the user can keep editing it,
            // while Regex keeps the last pattern that compiled.
            regexString = value;
            try
            {
                // An empty string compiles and matches every input, so a new rule matches
                // everything until a pattern is entered.
                Regex = new(value);

                SetValid(nameof(RegexString));
                RaisePropertyChange(nameof(Regex));

            }
            catch (Exception ex)
            {
                SetInvalid($"Invalid regular expression:\n{ex.Message}", nameof(RegexString));
            }
            RaisePropertyChange(nameof(RegexString));
        }
    }

    /// <summary>
    /// Get or sets the protective interval between toasts in seconds. Prevents spamming of notifications when multiple matching messages are received in quick succession.
    /// Minimum value is 1 second, maximum value is 60 seconds.
    /// </summary>
    public int ProtectiveInterval
    {
        // Stored in milliseconds and shown in seconds; 5 seconds is stored as 5000 and read back
        // as 5.
        get => protectiveIntervalMs / 1000;
        set
        {
            // Out-of-range values only mark the property invalid; the previous interval stays in
            // force.
            if (value < 1)
            {
                 SetInvalid("Protective interval must be at least 1 second.", nameof(ProtectiveInterval));
            }
            else if (value > 60)
            {
                SetInvalid("Protective interval cannot exceed 60seconds.", nameof(ProtectiveInterval));
            }
            else
            {
                SetValid(nameof(ProtectiveInterval));
                protectiveIntervalMs = value * 1000;
            }
            RaisePropertyChange(nameof(ProtectiveInterval));
        }
    }

    /// <summary>
    /// Gets the collection of available <see cref="ToastType"/> values.
    /// </summary>
    /// <value>
    /// An <see cref="IEnumerable{ToastType}"/> containing all possible enum values.
    /// </value>
    [JsonIgnore]
    public static IEnumerable<ToastType> ToastTypes => Enum.GetValues<ToastType>();

    /// <summary>
    /// Gets the configured regular expression instance used for matching toast contents.
    /// </summary>
    /// <value>
    /// A <see cref="Regex"/> instance used to evaluate matches.
    /// </value>
    [JsonIgnore]
    public Regex Regex { get; set; } = All();

    /// <summary>
    /// Gets or sets toast type.
    /// </summary>
    public ToastType Type { get; set; } = ToastType.Info;

    /// <summary>
    /// Initializes a new instance of the <see cref="Toast"/> class with default state.
    /// </summary>
    public Toast()
    {
        // Run through the setters so validation marks an empty pattern valid and an empty message
        // invalid from the start.
        RegexString = string.Empty;
        Message = string.Empty;
    }

    /// <summary>
    /// Each timer is one-shot and disposes itself when it fires, so no timer is left behind after
    /// the cooldown.
    /// </summary>
    private void StartProtectiveInterval()
    {
        IsInProtectiveInterval = true;
        var timer = new Timer(protectiveIntervalMs) { AutoReset = false };

        timer.Elapsed += (s, e) =>
        {
            IsInProtectiveInterval = false;
            timer.Dispose();
        };

        timer.Start();
    }
    /// <summary>
    /// Check payload for toast regular expression match.
    /// </summary>
    /// <param name="data">Checked message.</param>
    public void Check(string data)
    {
        // The match test comes last, so the regex is not run while the rule is disabled or cooling
        // down.
        if (IsEnabled && !IsInProtectiveInterval && Regex.IsMatch(data))
        {

            // "$value$" is replaced with the first capture group; without a group the replacement
            // is empty and a warning is logged.
            var resultMessage = Message.Replace("$value$", MatchGroup(data), StringComparison.Ordinal);
            // An enum value not listed here shows no toast, but the cooldown still starts.
            switch (Type)
            {
                case ToastType.Error:
                    logger.ToastError(title, resultMessage);
                    break;
                case ToastType.Info:
                    logger.ToastInfo(title, resultMessage);
                    break;
                case ToastType.Minus:
                    logger.ToastMinus(title, resultMessage);
                    break;
                case ToastType.Plus:
                    logger.ToastPlus(title, resultMessage);
                    break;
                case ToastType.Update:
                    logger.ToastUpdate(title, resultMessage);
                    break;
                case ToastType.Warning:
                    logger.ToastWarning(title, resultMessage);
                    break;
            }
            // Started after the toast, so further matches inside the interval are dropped, not
            // queued.
            StartProtectiveInterval();
        }
    }
    [GeneratedRegex(".*")]
    private static partial Regex All();
    private string MatchGroup(string data)
    {
        var match = Regex.Match(data);
        // Groups[0] is the whole match, so more than one group means the pattern defines at least
        // one capture.
        if (match.Success && match.Groups.Count > 1)
        {
            return match.Groups[1].Value;
        }

        logger.Warning(
            "Unable to extract value from data",
            $"Dataset: \n{data} \n\n RegularExpression: \n{Regex}"
        );

        return string.Empty;
    }
    /// <summary>
    /// Gets or sets message displayed in toast notification.
    /// </summary>
    public string Message
    {
        get => message;
        set
        {
            message = value;
            // Null and empty are both rejected; the value is stored either way so the editor shows
            // what was typed.
            if (string.IsNullOrEmpty(value))
            {
                SetInvalid("Message cannot be empty.", nameof(Message));
            }
            else
            {
                SetValid(nameof(Message));
            }
            RaisePropertyChange(nameof(Message));
        }
    }

    /// <summary>
    /// Gets or sets title displayed in toast notification.
    /// </summary>
    public string Title
    {
        get => title;
        set
        {
            title = value;
            // Same rule as Message: the value is stored even when it is invalid.
            if (string.IsNullOrEmpty(value))
            {
                SetInvalid("Title cannot be empty.", nameof(Title));
            }else
            {
                SetValid(nameof(Title));
            }
            RaisePropertyChange(nameof(Title));
        }
    }

}
