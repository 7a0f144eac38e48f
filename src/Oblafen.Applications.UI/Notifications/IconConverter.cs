/*
 * Converts an Icon enum value into a text glyph for binding. The class is also a markup extension,
 * so XAML can use it inline without declaring a resource.
 */
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Oblafen.Applications.UI.Notifications;

public class IconConverter : MarkupExtension, IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is not Icon icon)
        {
            return null;
        }

        // The enum's numeric value is used as a Unicode code point. Values that are out of range
        // or surrogates make ConvertFromUtf32 throw ArgumentOutOfRangeException.
        return char.ConvertFromUtf32((int)icon);
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        return this;
    }
}
