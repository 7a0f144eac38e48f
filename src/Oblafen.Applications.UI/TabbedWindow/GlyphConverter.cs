/*
 * A one-way XAML converter that turns a Glyph enum value into the one-character string of its
 * Unicode code point.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Oblafen.Applications.UI.TabbedWindow
{
    public class GlyphConverter : MarkupExtension, IValueConverter
    {
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            if (value is not Glyph glyph) return null;
            return char.ConvertFromUtf32((int)glyph);
        }

        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning itself lets XAML use the converter inline as a markup extension without
            // declaring it as a resource.
            return this;
        }
    }
}
