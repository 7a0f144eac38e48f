/*
 * Holds a name and a description that notify bindings when they change. The name is checked on
 * every set, so an empty or whitespace name marks the object invalid through the base class's
 * validation entries.
 */
using System;
using Oblafen.Applications.ControlObjects.Validables;

namespace Oblafen.Applications.ControlObjects.Objects
{
    public abstract class CollectionObject : ValidableObject, IDisposable
    {
        private string description = string.Empty;
        private string name = string.Empty;

        public string Description
        {
            get => description;
            set
            {
                description = value;
                RaisePropertyChange(nameof(Description));
            }
        }

        public string Name
        {
            get => name;
            set
            {
                name = value;
                if (string.IsNullOrWhiteSpace(value))
                    SetInvalid("Name cannot be empty.", nameof(Name));
                else SetValid(nameof(Name));

                RaisePropertyChange(nameof(Name));
            }
        }

        protected CollectionObject()
        {
            // Assigning through the property registers the Name entry, so a new object starts
            // invalid with "Name cannot be empty." until a non-blank name is set.
            Name = string.Empty;
            Description = string.Empty;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
