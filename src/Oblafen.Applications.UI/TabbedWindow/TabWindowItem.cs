using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace Oblafen.Applications.UI.TabbedWindow
{
    /// <summary>
    /// Represents an item in a tabbed window, including its label and associated page.
    /// </summary>
    public class TabWindowItem : Control
    {
        /// <summary>
        /// A Glyph or an ImageSource can supply the tab icon; Label is the text shown for the tab.
        /// </summary>
        public Glyph? Glyph { get; set; }
        public ImageSource? ImageSource { get; set; }
        public string? Label { get; set; }
        /// <summary>
        /// Gets or sets the URI of the page associated with this item.
        /// </summary>
        public Uri? Page { get; set; }
    }
}
