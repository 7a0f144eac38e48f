/*
 * Sets the shown Markdown page, selects the matching help file when one exists, and records the
 * page as the newest history entry.
 */
using System;
using System.Linq;

namespace Oblafen.Applications.Help
{
    /// <content>
    /// Properties of the <c>HelpViewModel</c>
    /// </content>
    public partial class HelpViewModel
    {
        #region Properties

        /// <summary>
        /// Gets and sets the Markdown source.
        /// </summary>
        public Uri MdSource
        {
            get => mdSource;
            set
            {
                if (mdSource == value)
                    return;

                // Stored before File is set, so the File setter's own MdSource assignment finds
                // the same value and returns without adding a second history entry.
                mdSource = value;

                // Unescapes the URI path and uses backslashes so that it can be compared with each
                // file's Path.
                string path = Uri.UnescapeDataString(value.AbsolutePath).Replace("/", "\\", StringComparison.Ordinal);

                MarkdownFile markdown = markdownFiles.SingleOrDefault(x => x.Path == path);

                if (markdown != null)
                    File = markdown;

                Histories.Add(value);
                // The index moves to the last entry, so CanGoForward is false after each new page.
                ReferenceIdx = Histories.Count - 1;
                NotifyPropertyChanged(nameof(MdSource));
            }
        }
        #endregion
    }
}
