/*
 * Holds a rule that answers received text. When the rule is enabled and its pattern matches, it
 * sends Response with every "$value$" replaced by the pattern's first capture group. Setting
 * RegexString compiles the pattern and updates validation, and setting Response marks empty text
 * invalid. The constructor runs both setters, so validation state exists from the start.
 */
using Oblafen.Applications.ControlObjects.Objects;
using Oblafen.Log;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;

namespace ComGuruTerminal.Responses;

public sealed partial class AutoResponse : EnableObject<string>
{
    private readonly ILogger logger = LoggerFactory.GetLogger<AutoResponse>();

    private string regexString = string.Empty;
    private string response = string.Empty;

    public AutoResponse()
    {
        RegexString = string.Empty;
        Response = string.Empty;
    }

    public void Check(string data)
    {
        if (IsEnabled && Regex.IsMatch(data))
        {
            SendData(Response.Replace("$value$", MatchGroup(data), StringComparison.Ordinal));
        }
    }

    [JsonIgnore]
    public Regex Regex { get; set; } = All();

    [GeneratedRegex(".*")]
    private static partial Regex All();

    private string MatchGroup(string data)
    {
        // Example: pattern TEMP=(\d+), data TEMP=21 and response ACK $value$ send ACK 21. A
        // pattern without a group logs a warning on each match and substitutes an empty string.
        Match match = Regex.Match(data);

        if (match.Success && match.Groups.Count > 1)
        {
            return match.Groups[1].Value;
        }

        logger.Warning("Unable to extract value from data", $"Dataset: \n{data} \n\n RegularExpression: \n{Regex}");
        return string.Empty;
    }

    public string RegexString
    {
        get => regexString;
        set
        {
            regexString = value;

            try
            {
                // If the pattern fails to compile, Regex keeps the last compiled pattern while
                // RegexString holds the new text and is marked invalid.
                Regex = new(value);
                SetValid(nameof(RegexString));
                RaisePropertyChange(nameof(Regex));
            }
            catch (Exception ex)
            {
                SetInvalid("Invalid regular expression:\n" + ex.Message, nameof(RegexString));
            }

            RaisePropertyChange(nameof(RegexString));
        }
    }

    public string Response
    {
        get => response;
        set
        {
            response = value;

            if (string.IsNullOrEmpty(value))
            {
                SetInvalid("Response cannot be empty.", nameof(Response));
            }
            else
            {
                SetValid(nameof(Response));
            }

            RaisePropertyChange(nameof(Response));
        }
    }
}
