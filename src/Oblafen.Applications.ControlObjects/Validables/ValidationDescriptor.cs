/*
 * Holds one property's validation result and message. Every assignment to IsValid raises
 * ValidityChanged, even when the value is unchanged.
 */
namespace Oblafen.Applications.ControlObjects.Validables
{
    public class ValidationDescriptor
    {
        public bool IsValid
        {
            get => isValid;
            set
            {
                isValid = value;
                ValidityChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public string ErrorMessage { get; set; } = string.Empty;
        public string PropertyName { get; set; } = string.Empty;

        public event EventHandler? ValidityChanged;

        private bool isValid = true;

        public ValidationDescriptor(string propertyName, string errorMessage, bool isValid)
        {
            PropertyName = propertyName;
            ErrorMessage = errorMessage;
            // The constructor sets IsValid through the property, but no handler can be attached
            // yet, so this first event goes nowhere.
            IsValid = isValid;
        }
    }
}
