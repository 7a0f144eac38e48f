/*
 * Adds a bindable SelectedItem to a TreeView, whose own SelectedItem is read-only. Each selection
 * change in the tree is copied into the property. Setting the property selects a node only when
 * the value is a TreeViewItem container. Plain data items are not pushed back into the tree.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Oblafen.Applications
{
    public class BindableSelectedItemBehavior : Behavior<TreeView>
    {
        #region SelectedItem Property

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(BindableSelectedItemBehavior), new UIPropertyMetadata(null, new PropertyChangedCallback(OnSelectedItemChanged)));

        #endregion

        /// <summary>
        /// Only TreeViewItem values can be selected this way, because IsSelected lives on the
        /// container. Any other value is stored without changing the tree.
        /// </summary>
        private static void OnSelectedItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is TreeViewItem item)
                item.SetValue(TreeViewItem.IsSelectedProperty, true);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(OnTreeViewSelectedItemChanged);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // A new delegate over the same method and target compares equal, so this removes the
            // handler added in OnAttached.
            if (AssociatedObject != null)
                this.AssociatedObject.SelectedItemChanged -= new RoutedPropertyChangedEventHandler<object>(OnTreeViewSelectedItemChanged);
        }

        private void OnTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            this.SelectedItem = e.NewValue;
        }
    }
}
