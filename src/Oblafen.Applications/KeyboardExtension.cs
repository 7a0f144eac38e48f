/*
 * Reports whether F9 and F5 are held together. The key state is read through the UI dispatcher, so
 * callers on any thread get an answer.
 */
using System.Windows;
using System.Windows.Input;

namespace Oblafen.Applications
{
    public static class KeyboardExtension
    {
        public static bool IsCleanConfigCombinationPressed()
        {
            bool isCombination = false;
            // Invoke is synchronous, so isCombination is set before it is returned.
            Application.Current.Dispatcher.Invoke(() =>
            {
                isCombination = Keyboard.IsKeyDown(Key.F9) && Keyboard.IsKeyDown(Key.F5);
            });
            return isCombination;
        }
    }
}
