using System.Windows.Input;

namespace Oblafen.UI
{
    /// <summary>
    /// Records a gesture from successive key presses: a key pressed with the same modifiers within
    /// <see cref="sequenceTimeout"/> of the previous one extends the gesture, any other key starts
    /// a new one.
    /// </summary>
    public class MultiKeyConfig
    {
        /// <summary>
        /// Milliseconds, compared with <see cref="InputEventArgs.Timestamp"/>.
        /// </summary>
        private const int sequenceTimeout = 1000;

        private readonly List<Key> keys = [];
        private ModifierKeys modifiers;
        private int lastTimestamp;

        /// <summary>
        /// A modifier key alone is not recorded; null while no key has been recorded.
        /// </summary>
        public MultiKeyGesture? CreateGestureFromSequenceOfKeyEvents(KeyEventArgs e)
        {
            var key = MultiKeyGesture.GetRealKey(e);
            if (!MultiKeyGesture.IsModifierKey(key))
            {
                var pressedModifiers = e.KeyboardDevice.Modifiers;
                if (pressedModifiers != modifiers || e.Timestamp - lastTimestamp > sequenceTimeout)
                {
                    keys.Clear();
                }

                modifiers = pressedModifiers;
                lastTimestamp = e.Timestamp;
                keys.Add(key);
            }

            return keys.Count == 0 ? null : new MultiKeyGesture(keys, modifiers);
        }
    }
}
