using System.Windows.Input;

namespace Oblafen.UI
{
    /// <summary>
    /// A gesture of several keys pressed one after another while the same modifiers are held,
    /// e.g. Ctrl+A+B. The base gesture carries only the modifiers (its key is None), so any key
    /// set is accepted.
    /// </summary>
    public class MultiKeyGesture : KeyGesture
    {
        /// <summary>
        /// How many keys of the sequence have been pressed so far.
        /// </summary>
        private int matchedKeys;

        public MultiKeyGesture(IEnumerable<Key> keys, ModifierKeys modifiers) : base(Key.None, modifiers)
        {
            Keys = keys.ToList();
        }

        public IReadOnlyList<Key> Keys { get; }

        /// <summary>
        /// True on the key that completes the sequence; a wrong key or other modifiers start the
        /// sequence again, and a modifier key alone changes nothing.
        /// </summary>
        public override bool Matches(object targetElement, InputEventArgs inputEventArgs)
        {
            if (Keys.Count == 0 || inputEventArgs is not KeyEventArgs { IsDown: true } args)
            {
                return false;
            }

            var key = GetRealKey(args);
            if (IsModifierKey(key))
            {
                return false;
            }

            if (args.KeyboardDevice.Modifiers != Modifiers)
            {
                matchedKeys = 0;
                return false;
            }

            matchedKeys = key == Keys[matchedKeys] ? matchedKeys + 1 : (key == Keys[0] ? 1 : 0);
            if (matchedKeys < Keys.Count)
            {
                return false;
            }

            matchedKeys = 0;
            return true;
        }

        /// <summary>
        /// Modifiers then keys joined by '+', e.g. "Ctrl+Shift+A+B".
        /// </summary>
        public override string ToString()
        {
            var keys = Keys.Select(key => new KeyConverter().ConvertToInvariantString(key));
            return string.Join("+", Modifiers == ModifierKeys.None ? keys : keys.Prepend(new ModifierKeysConverter().ConvertToInvariantString(Modifiers)));
        }

        /// <summary>
        /// With Alt held the pressed key comes as <see cref="KeyEventArgs.SystemKey"/>.
        /// </summary>
        internal static Key GetRealKey(KeyEventArgs args) => args.Key == Key.System ? args.SystemKey : args.Key;

        internal static bool IsModifierKey(Key key) => key is Key.LeftCtrl or Key.RightCtrl or Key.LeftAlt or Key.RightAlt
            or Key.LeftShift or Key.RightShift or Key.LWin or Key.RWin;
    }
}
