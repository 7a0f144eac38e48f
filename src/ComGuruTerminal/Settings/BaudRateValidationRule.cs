/*
 * Checks text entered as a baud rate: a string that int.TryParse accepts, from 150 to 12,000,000
 * inclusive, passes, and anything else fails with a message naming the reason.
 */
using System.Globalization;
using System.Windows.Controls;

namespace ComGuruTerminal.Settings;

public sealed class BaudRateValidationRule : ValidationRule {
    private const int max = 12_000_000;
    private const int min = 150;

    public override ValidationResult Validate(object     value,
                                              CultureInfo cultureInfo) {
        // A null value also fails here, because the pattern match only succeeds for a non-null
        // string.
        if (value is not string strValue) {
            return new ValidationResult(isValid: false, errorContent: "Value is not a string.");
        }

        // Default integer parsing allows surrounding spaces and a sign but no group separators, so
        // "9,600" fails while "-5" parses and then fails the minimum check.
        if (int.TryParse(s: strValue,
                         result: out int intValue)) {
            // For example, "100" fails with "Value 100 is less than 150."
            if (intValue < min) {
                return new ValidationResult(isValid: false, errorContent: $"Value {intValue} is less than {min}.");
            }

            if (intValue > max) {
                return new ValidationResult(isValid: false, errorContent: $"Value {intValue} is greater than {max}.");
            }

            return ValidationResult.ValidResult;
        }

        return new ValidationResult(isValid: false, errorContent: "Value is not a number.");
    }
}
