/*
 * A TreeView whose selected item and a separate preview selection can be set through bindings.
 * Setting SelectedItem or PreviewSelectedItem searches the item containers that already exist,
 * recursively, and marks the matching TreeViewItem, either through IsSelected or through the
 * attached IsPreviewSelected flag. Those containers may not exist yet when the bound values
 * arrive. The constructor therefore retries both selections on each LayoutUpdated until both
 * succeed, then switches to SelectedItemChanged, which writes the user's choice back to both
 * properties. A non-null ItemsSource also ends the retrying and starts that listening.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace Oblafen.Applications.Help;

public class BindableTreeView : TreeView
{
	/// <summary>
	/// Attached flag set on TreeViewItem containers. PreviewSelect clears it on every existing
	/// container in the searched subtree before setting it on the match.
	/// </summary>
	public static readonly DependencyProperty IsPreviewSelectedProperty = DependencyProperty.RegisterAttached(
		name: "IsPreviewSelected",
		propertyType: typeof(bool),
		ownerType: typeof(BindableTreeView),
		defaultMetadata: new PropertyMetadata(defaultValue: false));

	public static readonly DependencyProperty PreviewSelectedItemProperty = DependencyProperty.Register(
		name: "PreviewSelectedItem",
		propertyType: typeof(object),
		ownerType: typeof(BindableTreeView),
		typeMetadata: new FrameworkPropertyMetadata(
			defaultValue: null,
			flags: FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
			propertyChangedCallback: PreviewSelectedItemPropertyChanged));

	public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
		name: "SelectedItem",
		propertyType: typeof(object),
		ownerType: typeof(BindableTreeView),
		typeMetadata: new FrameworkPropertyMetadata(
			defaultValue: null,
			flags: FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
			propertyChangedCallback: SelectedItemPropertyChanged));

	public object PreviewSelectedItem
	{
		get => GetValue(PreviewSelectedItemProperty);
		set => SetValue(PreviewSelectedItemProperty, value);
	}

	public object SelectedItem
	{
		get => GetValue(SelectedItemProperty);
		set => SetValue(SelectedItemProperty, value);
	}

	public BindableTreeView()
	{
		// Bases the style on the TreeView resource because an implicit style keyed by TreeView
		// does not apply to this derived type, so the control would otherwise lose its normal
		// look.
		Style = new Style(typeof(BindableTreeView), FindResource(typeof(TreeView)) as Style);
		// Retries applying the bound selections after each layout pass, because ContainerFromItem
		// returns null until containers have been generated.
		LayoutUpdated += BindableTreeView_LayoutUpdated;
	}

	public static bool GetIsPreviewSelected(DependencyObject obj)
	{
		return (bool)obj.GetValue(IsPreviewSelectedProperty);
	}

	public static void SetIsPreviewSelected(DependencyObject obj, bool value)
	{
		obj.SetValue(IsPreviewSelectedProperty, value);
	}

	protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
	{
		// With a null ItemsSource, the LayoutUpdated retry stays attached.
		if (newValue != null)
		{
			LayoutUpdated -= BindableTreeView_LayoutUpdated;
			SelectedItemChanged += BindableTreeView_SelectedItemChanged;
		}

		base.OnItemsSourceChanged(oldValue, newValue);
	}

	/// <summary>
	/// Depth-first search: it checks direct children first, then recurses into each child
	/// container. If the target sits two levels down, the top-level lookup returns null, and the
	/// loop descends until a level's ContainerFromItem finds it.
	/// </summary>
	private static bool PreviewSelect(ItemsControl itemsControl, object selection)
	{
		// Clearing runs before the null check, so a null selection removes every preview mark and
		// returns false.
		UnselectAll(itemsControl);

		if (selection == null)
		{
			return false;
		}

		if (itemsControl.ItemContainerGenerator.ContainerFromItem(selection) is TreeViewItem treeViewItem)
		{
			SetIsPreviewSelected(treeViewItem, true);
			return true;
		}

		foreach (object item in itemsControl.Items)
		{
			if (itemsControl.ItemContainerGenerator.ContainerFromItem(item) is ItemsControl childItemControl && PreviewSelect(childItemControl, selection))
			{
				return true;
			}
		}

		return false;
	}

	private static void PreviewSelectedItemPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (d is TreeView treeView)
		{
			PreviewSelect(treeView, e.NewValue);
		}
	}

	/// <summary>
	/// Same search as PreviewSelect but sets IsSelected, and a null selection changes nothing.
	/// </summary>
	private static bool Select(ItemsControl itemsControl, object selection)
	{
		if (selection == null)
		{
			return false;
		}

		if (itemsControl.ItemContainerGenerator.ContainerFromItem(selection) is TreeViewItem treeViewItem)
		{
			treeViewItem.IsSelected = true;
			return true;
		}

		foreach (object item in itemsControl.Items)
		{
			if (itemsControl.ItemContainerGenerator.ContainerFromItem(item) is ItemsControl childItemControl && Select(childItemControl, selection))
			{
				return true;
			}
		}

		return false;
	}

	private static void SelectedItemPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (d is TreeView treeView)
		{
			Select(treeView, e.NewValue);
		}
	}

	private static void UnselectAll(ItemsControl itemsControl)
	{
		// A TreeViewItem is also an ItemsControl, so both checks below hit the same container,
		// clearing its flag and then its subtree.
		foreach (object item in itemsControl.ItemContainerGenerator.Items)
		{
			if (itemsControl.ItemContainerGenerator.ContainerFromItem(item) is TreeViewItem treeViewItem)
			{
				SetIsPreviewSelected(treeViewItem, false);
			}

			if (itemsControl.ItemContainerGenerator.ContainerFromItem(item) is ItemsControl childItemControl)
			{
				UnselectAll(childItemControl);
			}
		}
	}

	private void BindableTreeView_LayoutUpdated(object sender, EventArgs e)
	{
		// The && short-circuits, so PreviewSelect is only tried once Select has succeeded. Both
		// must succeed before the retry stops.
		if (Select(this, SelectedItem) && PreviewSelect(this, PreviewSelectedItem))
		{
			LayoutUpdated -= BindableTreeView_LayoutUpdated;
			SelectedItemChanged += BindableTreeView_SelectedItemChanged;
		}
	}

	private void BindableTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
	{
		// Writing SelectedItem re-enters SelectedItemPropertyChanged, which selects the already
		// selected container again. The preview is also moved onto the user's choice.
		SetValue(SelectedItemProperty, e.NewValue);
		SetValue(PreviewSelectedItemProperty, e.NewValue);
	}
}
