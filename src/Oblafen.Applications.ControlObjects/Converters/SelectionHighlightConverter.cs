/*
 * Turns a pair of bound values into a Visibility so that only the item that is the current
 * selection shows its highlight. The markup extension closes the generic converter over a type
 * named in XAML, so TComparedType must be set before the loader asks for the value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Xaml;

namespace Oblafen.Applications.ControlObjects.Converters;

public class SelectionHighlightConverter<T> : IMultiValueConverter where T : class
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // Anything other than exactly two values, or a value that is not a T (null or unset
        // included), gives Collapsed.
        if (values is not { Length: 2 } ||
            values[0] is not T compared ||
            values[1] is not T selected) return Visibility.Collapsed;
        
        // Visible for the selected item, collapsed for any others
        return ReferenceEquals(compared, selected)
            ? Visibility.Visible
            : Visibility.Collapsed;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        // Only one-way use is supported, since a Visibility cannot be mapped back to two items.
        throw new NotSupportedException();
    }
}

public class SelectionHighlightConverterFactoryExtension : MarkupExtension
{
    public Type? TComparedType { get; set; }
    
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        if (TComparedType is null)
        {
            throw new InvalidOperationException("TComparedType for "
                                                + typeof(SelectionHighlightConverter<>).Name
                                                + " for must be set.");
        }
            
        // For example, TComparedType = typeof(string) yields a
        // SelectionHighlightConverter<string>; a value type breaks the class constraint, and
        // MakeGenericType then throws ArgumentException.
        return Activator.CreateInstance(
            typeof(SelectionHighlightConverter<>).MakeGenericType(TComparedType)
        )!;
    }
}
