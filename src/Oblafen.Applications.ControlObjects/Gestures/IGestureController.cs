/*
 * Exposes the gestures a controller offers as a read-only sequence.
 */
namespace Oblafen.Applications.ControlObjects.Gestures;

public interface IGestureController
{
    IEnumerable<IGesture> Gestures { get; }
}
