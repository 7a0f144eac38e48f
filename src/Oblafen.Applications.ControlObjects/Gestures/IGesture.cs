/*
 * Describes a keyboard shortcut tied to a command, built from keys, modifier keys and a multi-key
 * gesture.
 */
using Oblafen.UI;
using System.Windows.Input;

namespace Oblafen.Applications.ControlObjects.Gestures;

public interface IGesture
{
    ICommand Click { get; }
    string GestureString { get; }
    public List<Key> Keys { get; set; }
    public ModifierKeys Modifiers { get; set; }
    public MultiKeyGesture? Gesture { get; set; }
}
