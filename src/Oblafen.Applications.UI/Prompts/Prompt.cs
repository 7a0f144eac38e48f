/*
 * Modal input helpers that share one pattern. Each builds a dialog inside Invoker.Invoke, calls
 * ShowDialog there, and returns the window, whose DialogResult and selection are read after it
 * closes. A method returns true only when DialogResult is true. Any other close returns false
 * together with a fallback value, such as the first enum member, default, null, empty or zero.
 * Remove builds on the enum Buttons overload with YesNo.
 */
using System.Diagnostics.CodeAnalysis;
using Oblafen.Async.Windows;

namespace Oblafen.Applications.UI.Prompts;

public static class Prompt
{
    public static bool Buttons<TEnum>(out TEnum value, string description, string title) where TEnum : Enum
    {
        // Buttons show the enum's member names. The chosen name is parsed back to the enum, and on
        // cancel the lazy sequence is enumerated again for First.
        var list = new List<TEnum>((TEnum[])Enum.GetValues(typeof(TEnum)))
                    .Select(x => x.ToString());

        DynamicButtonsWindow window = Invoker.Invoke(() => {
            var window = new DynamicButtonsWindow(description, list)
            {
                Title = title
            };

            window.ShowDialog();
            return window;
        });

        if (window.DialogResult == true)
        {
            value = (TEnum)Enum.Parse(typeof(TEnum), (string)window.SelectedObject!);
            return true;
        }
        else
        {
            // For an enum declared A, B, C, a cancel gives A and returns false.
            value = (TEnum)Enum.Parse(typeof(TEnum), list.First());
            return false;
        }
    }

    public static bool Buttons<T>([MaybeNullWhen(false)] out T value, string description, string title, params T[] values)
    {
        DynamicButtonsWindow window = Invoker.Invoke(() => {
            // The values are passed as objects, so SelectedObject is the original instance and can
            // be cast straight back to T.
            var window = new DynamicButtonsWindow(description, values.AsEnumerable().Cast<object>())
            {
                Title = title
            };

            window.ShowDialog();
            return window;
        });

        if (window.DialogResult == true)
        {
            value = (T)window.SelectedObject!;
            return true;
        }
        else
        {
            // For reference types this is null; for value types it is zero or the default struct.
            value = default;
            return false;
        }
    }

    public static bool ComboPrompt([NotNullWhen(true)] out object? value, string description, string title, object? defaultValue = null, params object[] values)
    {
        ComboBoxWindow window = Invoker.Invoke(() => {
            var window = new ComboBoxWindow(description, values)
            {
                Title = title,
                SelectedObject = (defaultValue != null && values.Any(x => Equals(x, defaultValue))) ? defaultValue : values.First()
            };

            window.ShowDialog();
            return window;
        });

        if (window.DialogResult == true)
        {
            value = window.SelectedObject;
            return true;
        }
        else
        {
            value = null;
            return false;
        }
    }

    public static bool ComboPrompt(List<string> values, [NotNullWhen(true)] out string? value, string description, string title, string defaultValue = "")
    {
        ComboBoxWindow window = Invoker.Invoke(() => {
            var window = new ComboBoxWindow(description, [.. values])
            {
                Title = title,
                SelectedObject = (!string.IsNullOrWhiteSpace(defaultValue) && values.Any(x => x == defaultValue)) ? defaultValue : values.First()
            };

            window.ShowDialog();
            return window;
        });

        if (window.DialogResult == true)
        {
            // A null selection becomes empty, so a true result never yields a null string.
            value = (string?)window.SelectedObject ?? string.Empty;
            return true;
        }
        else
        {
            value = string.Empty;
            return false;
        }
    }

    public static bool ComboPrompt<TEnum>([NotNullWhen(true)] out TEnum value, string description, string title) where TEnum : Enum
    {
        var list = new List<TEnum>((TEnum[])Enum.GetValues(typeof(TEnum)))
                    .Select(x => x.ToString());

        ComboBoxWindow window = Invoker.Invoke(() =>
        {
            // Unlike the other combo overloads, this one sets no preselection.
            var window = new ComboBoxWindow(description, [.. list])
            {
                Title = title
            };

            window.ShowDialog();
            return window;
        });

        if (window.DialogResult == true)
        {
            value = (TEnum)Enum.Parse(typeof(TEnum), (string)window.SelectedObject! ?? string.Empty);
            return true;
        }
        else
        {
            value = (TEnum)Enum.Parse(typeof(TEnum), list.First());
            return false;
        }
    }

    public static bool DoublePrompt(out double value, string description, string title, double defaultValue = 0)
    {
        PromptBoxDouble dialog = Invoker.Invoke(() => {
            var dialog = new PromptBoxDouble(title, defaultValue, description);

            dialog.ShowDialog();
            return dialog;
        });

        if (dialog.DialogResult == true)
        {
            // On cancel the value is 0, not defaultValue; IntPrompt behaves the same way.
            value = dialog.UserInput;
            return true;
        }
        else
        {
            value = 0;
            return false;
        }
    }

    public static bool IntPrompt(out int value, string description, string title, int defaultValue = 0)
    {
        PromptBoxInt dialog = Invoker.Invoke(() => {
            var dialog = new PromptBoxInt(title, defaultValue, description);

            dialog.ShowDialog();
            return dialog;
        });

        if (dialog.DialogResult == true)
        {
            value = dialog.UserInput;
            return true;
        }
        else
        {
            value = 0;
            return false;
        }
    }

    public static bool Remove(string type, string name)
    {
        // Remove("layer", "Top") asks: Do you really want to delete layer "Top"? The window is
        // titled "Remove layer?".
        var message = $"Do you really want to delete {type} \"{name}\"?";

        if (Buttons(out YesNo answer, message, $"Remove {type}?"))
        {
            // Only Yes returns true; No or closing the dialog returns false.
            if (answer == YesNo.Yes)
                return true;
        }

        return false;
    }

    public static bool StringPrompt([MaybeNullWhen(false)] out string value, string description, string title, string defaultValue = "")
    {
        PromptBoxString dialog = Invoker.Invoke(() =>
        {
            var dialog = new PromptBoxString(title, defaultValue, description);

            dialog.ShowDialog();
            return dialog;
        });

        if (dialog.DialogResult == true)
        {
            value = dialog.UserInput;
            return true;
        }
        else
        {
            // For string, default is null, which matches the MaybeNullWhen(false) annotation.
            value = default;
            return false;
        }
    }
}
