using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Oblafen.Applications.UI.Prompts;

/// <summary>
/// A window that contains a combobox for user selection. The code-behind defines the items,
/// the default selected value, and the display text.
/// </summary>
internal partial class ComboBoxWindow : Window
{
    /// <summary>
    /// The items displayed in the combo box.
    /// </summary>
    public List<object> ComboBoxContent { get; set; }

    /// <summary>
    /// The currently selected object.
    /// </summary>
    public object SelectedObject { get; set; }

    /// <summary>
    /// The collection of choices presented to the user.
    /// </summary>
    public ObservableCollection<object> ChoiceContent { get; set; } = [];

    /// <summary>
    /// The description text displayed at the top of the window.
    /// </summary>
    public string Description { get; set; } = string.Empty;

    /// <summary>
    /// Takes a copy of content into ComboBoxContent, so later changes to the caller's array don't
    /// reach the list. With no choices the list is empty and nothing is preselected.
    /// </summary>
    public ComboBoxWindow(string description, params object[] content)
    {
        ComboBoxContent = [.. content];
        Init(description);
    }

    /// <summary>
    /// Displays the combo box window as a modal dialog.
    /// </summary>
    public void Show()
    {
        // Blocks until OK or Cancel sets DialogResult. The caller then reads DialogResult and
        // SelectedObject.
        ShowDialog();
    }

    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
    }

    private void Init(string description)
    {
        Description = description;
        // The XAML bindings resolve against this window's own properties.
        DataContext = this;
        // Must run before InitializeComponent so the first binding read already sees the default
        // choice. FirstOrDefault gives null when the list is empty.
        SelectedObject = ComboBoxContent.FirstOrDefault();

        InitializeComponent();
    }

    private void OKButton_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
    }
}
