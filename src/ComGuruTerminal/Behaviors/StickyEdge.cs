using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace ComGuruTerminal.Behaviors;

/// <summary>
/// The edge of a list that its newest item sits at.
/// </summary>
public enum StickyEdge
{
    Top,
    Bottom
}

/// <summary>
/// Keeps a list scrolled to the edge set in Edge whenever its items change, so new messages stay
/// in sight.
/// </summary>
public static class StickyEdgeBehavior
{
    public static readonly DependencyProperty EdgeProperty = DependencyProperty.RegisterAttached(
        "Edge", typeof(StickyEdge?), typeof(StickyEdgeBehavior), new PropertyMetadata(null, EdgeChanged));

    public static StickyEdge? GetEdge(DependencyObject element) => (StickyEdge?)element.GetValue(EdgeProperty);

    public static void SetEdge(DependencyObject element, StickyEdge? value) => element.SetValue(EdgeProperty, value);

    private static void EdgeChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
    {
        if (element is ListBox list && e.OldValue is null)
        {
            ((INotifyCollectionChanged)list.Items).CollectionChanged += (_, _) => ScrollToEdge(list);
        }
    }

    private static void ScrollToEdge(ListBox list)
    {
        if (list.Items.Count > 0)
        {
            list.ScrollIntoView(GetEdge(list) == StickyEdge.Top ? list.Items[0] : list.Items[^1]);
        }
    }
}
