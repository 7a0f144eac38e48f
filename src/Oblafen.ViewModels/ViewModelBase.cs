using System.ComponentModel;

namespace Oblafen.ViewModels
{
    /// <summary>
    /// Base of bindable view models: raises <see cref="PropertyChanged"/> for a named property.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RaisePropertyChange(string propertyName) => OnPropertyChanged(propertyName);
    }
}
