using Oblafen.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Oblafen.Applications.Help
{
    /// <summary>
    /// Represents the viewmodel for the help.
    /// </summary>
    public partial class HelpViewModel : INotifyPropertyChanged
    {
        #region Fields
        private FileSystemItem file;
        private List<FileSystemItem> files;
        private IEnumerable<MarkdownFile> markdownFiles;
        private Uri mdSource;
        private int ReferenceIdx;
        #endregion

        #region Properties
        /// <summary>
        /// Gets and sets the currenly selected help file.
        /// </summary>
        public FileSystemItem File
        {
            get => file;
            set
            {
                if (file == value)
                    return;

                // Only markdown pages can be shown; selecting a folder or other item leaves the
                // current page unchanged.
                if (value is MarkdownFile markdown)
                {
                    file = markdown;
                    NotifyPropertyChanged(nameof(File));
                    // PreviewFile shares this backing field, so both bindings are notified.
                    NotifyPropertyChanged(nameof(PreviewFile));
                    // Assigned last so the history entry and source notification follow the new
                    // selection.
                    MdSource = new Uri(markdown.Path, UriKind.Absolute);
                }
            }
        }

        /// <summary>
        /// Gets and sets the help files.
        /// </summary>
        public List<FileSystemItem> Files
        {
            get => files;
            set
            {
                // markdownFiles is rebuilt so MdSource lookups search the new list.
                files = value;
                // Extract markdowns of Sub-Sub-Folders
                markdownFiles = files.ExtractMarkdownFilesLinq();
            }
        }

        /// <summary>
        /// Gets the next help page.
        /// </summary>
        public ICommand Next { get; }

        /// <summary>
        /// Gets the preivous help page.
        /// </summary>
        public ICommand Prev { get; }

        /// <summary>
        /// Gets or sets the Preview File.
        /// </summary>
        public FileSystemItem PreviewFile
        {
            get => file;
            set
            {
                if (file == value)
                    return;

                if (value is MarkdownFile markdown)
                {
                    file = markdown;
                    NotifyPropertyChanged(nameof(PreviewFile));
                    NotifyPropertyChanged(nameof(File));
                    MdSource = new Uri(markdown.Path, UriKind.Absolute);
                }
            }
        }

        /// <summary>
        /// Gets the histories of the help.
        /// </summary>
        private ObservableCollection<Uri> Histories { get; } = new ObservableCollection<Uri>();
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="HelpViewModel"/> class.
        /// </summary>
        public HelpViewModel()
        {
            Prev = new RelayCommand(obj => PrevPage(), obj => CanGoBack);
            Next = new RelayCommand(obj => NextPage(), obj => CanGoForward);

            string path = AppDomain.CurrentDomain.BaseDirectory + "/Assets";
            var help = new FileInfo(path + "/Help.md");

            // Fields are written directly, so the start page raises no notification and gets no
            // history entry.
            file = new MarkdownFile(help);
            mdSource = new Uri(help.FullName);

            // Retrieve help files
            DirectoryInfo root = new DirectoryInfo(path);
            files = HelpLoader.GetTreeViewItems(root);

            // Extract markdowns of Sub-Sub-Folders
            markdownFiles = files.ExtractMarkdownFilesLinq();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpViewModel" /> class.
        /// </summary>
        public HelpViewModel(IHelpService service)
        {
            Prev = new RelayCommand(obj => PrevPage(), obj => CanGoBack);
            Next = new RelayCommand(obj => NextPage(), obj => CanGoForward);

            // This is the service's list itself, not a copy, so disposing the service empties it.
            files = service.Files;

            markdownFiles = files.ExtractMarkdownFilesLinq();

            // Only top-level items are searched: a page named "Help" wins, else the first markdown
            // page, else construction fails. More than one top-level "Help" makes SingleOrDefault
            // throw.
            if (files.SingleOrDefault(x => x.Name == "Help") is MarkdownFile markdown)
            {
                file = markdown;
                mdSource = new Uri(markdown.Path);
            }
            else if (files.FirstOrDefault(x => x is MarkdownFile) is MarkdownFile firstFile)
            {
                file = firstFile;
                mdSource = new Uri(firstFile.Path);
            }
            else
                throw new FileNotFoundException("Unable to found help Files.");
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised when a property has been changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// Goes to the next help page.
        /// </summary>
        public void NextPage()
        {
            // The field is written instead of MdSource, so moving forward appends no entry and
            // keeps the later ones. The command runs only when CanGoForward holds, which keeps the
            // index in range.
            mdSource = Histories[++ReferenceIdx];
            // The page shown becomes the selected one, so the tree follows it.
            file = markdownFiles.FirstOrDefault(x => new Uri(x.Path) == mdSource) ?? file;
            NotifyPropertyChanged(nameof(File));
            NotifyPropertyChanged(nameof(PreviewFile));
            NotifyPropertyChanged(nameof(MdSource));
        }

        /// <summary>
        /// Notifies the property changed.
        /// </summary>
        /// <param name="name">The name of the changed property.</param>
        public void NotifyPropertyChanged([CallerMemberName] string name = "")
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        /// <summary>
        /// Goes to the prev help page.
        /// </summary>
        public void PrevPage()
        {
            // Same as NextPage: no entry is added, the tree follows, and CanGoBack keeps the index
            // at zero or above.
            mdSource = Histories[--ReferenceIdx];
            file = markdownFiles.FirstOrDefault(x => new Uri(x.Path) == mdSource) ?? file;
            NotifyPropertyChanged(nameof(File));
            NotifyPropertyChanged(nameof(PreviewFile));
            NotifyPropertyChanged(nameof(MdSource));
        }
    }
}
