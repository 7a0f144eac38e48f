/*
 * Pairs a command with an optional multi-key gesture, and lets Keys and Modifiers be set one at a
 * time. Setting either one rebuilds the gesture from both parts, and an empty key list clears it.
 */
using System.Windows.Input;
using Oblafen.UI;
using ICommand = System.Windows.Input.ICommand;

namespace Oblafen.Applications.ControlObjects.Gestures;

public partial class ControlGesture : IGesture
{
    public ControlGesture(ICommand click, MultiKeyGesture gesture)
    {
        Click = click;
        Gesture = gesture;
    }

    public ICommand Click { get; }
    public MultiKeyGesture? Gesture { get; set; }
    public string GestureString => Gesture?.ToString() ?? "";
    public List<Key> Keys
    {
        get => Gesture?.Keys?.ToList() ?? [];
        set => Gesture = value == null || value.Count == 0 ? null : new MultiKeyGesture(value, Modifiers);
    }

    public ModifierKeys Modifiers
    {
        get => Gesture?.Modifiers ?? ModifierKeys.None;
        // With no keys present, setting Modifiers leaves Gesture null and the modifier is lost, so
        // set Keys before Modifiers.
        set => Gesture = Keys.Count == 0 ? null : new MultiKeyGesture(Keys, value);
    }
}
