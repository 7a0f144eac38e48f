/*
 * Describes a named, validatable, disposable gesture that publishes data to send, info messages
 * and errors as observable streams, and that can be disabled.
 */
using Oblafen.Applications.ControlObjects.Gestures;
using Oblafen.Applications.ControlObjects.Validables;

namespace Oblafen.Applications.ControlObjects.Objects;

public interface ISendingObject<TData> : IGesture, IDisposable, IValidatable
{
    string Name { get; set; }
    IObservable<TData> DataToSend { get; }
    IObservable<string> Info { get; }
    IObservable<Exception> Error { get; }
    void Disable();
}
