using System.Windows.Controls;

namespace ComGuruTerminal.Files
{
    /// <summary>
    /// Interaction logic for FilePlayerPage.xaml
    /// </summary>
    public partial class FilePlayerPage : Page
    {
        /// <summary>
        /// Only loads the XAML-defined layout; the page has no code-behind logic.
        /// </summary>
        public FilePlayerPage()
        {
            InitializeComponent();
        }
    }
}
