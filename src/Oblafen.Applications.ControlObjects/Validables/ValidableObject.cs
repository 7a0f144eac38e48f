/*
 * Keeps one validation entry per property name and derives overall validity and a newline-joined
 * error text from those entries. SetValid and SetInvalid both go through SetValidator, which
 * updates or creates the entry. It then raises change notifications for IsValid, Errors and the
 * property itself.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Oblafen.Applications.ControlObjects.Validables
{
    public abstract class ValidableObject : INotifyPropertyChanged, IValidatable
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        private readonly ObservableCollection<ValidationDescriptor> validators =
            [];
        public string Errors => string.Join(
            Environment.NewLine,
            validators.Where(x => !x.IsValid).Select(x => x.ErrorMessage));

        /// <summary>
        /// With no entries registered, All returns true, so an object that has never validated
        /// anything counts as valid.
        /// </summary>
        public bool IsValid => validators.All(x => x.IsValid);

        public void SetInvalid(string errorMessage, [CallerMemberName] string propertyName = "")
            => SetValidator(propertyName, errorMessage, false);

        public void SetValid([CallerMemberName] string propertyName = "")
            => SetValidator(propertyName, string.Empty, true);

        public void SetValidator(string propertyName, string errorMessage, bool isValid)
        {
            // SingleOrDefault relies on there being at most one entry per property name; this
            // holds because a new entry is added only when none matches.
            var validator = validators.SingleOrDefault(x => x.PropertyName == propertyName);
            if (validator != null)
            {
                validator.ErrorMessage = errorMessage;
                validator.IsValid = isValid;
            }
            else AddValidator(new ValidationDescriptor(propertyName, errorMessage, isValid));

            RaisePropertyChange(nameof(IsValid));
            RaisePropertyChange(nameof(Errors));
            RaisePropertyChange(propertyName);
        }

        protected void RaisePropertyChange([CallerMemberName] string propertyName = "")
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        // ************* Private methods ***********************

        private void AddValidator(ValidationDescriptor validator)
        {
            // Whenever the descriptor raises ValidityChanged, this handler refreshes IsValid and
            // Errors, but it does not raise a change for the property itself.
            validator.ValidityChanged += delegate {
                RaisePropertyChange(nameof(IsValid));
                RaisePropertyChange(nameof(Errors));
            };
            validators.Add(validator);
        }
    }
}
