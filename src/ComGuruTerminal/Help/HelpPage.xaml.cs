using System.Windows.Controls;

namespace ComGuruTerminal.Help
{
    /// <summary>
    /// Interaction logic for HelpPage.xaml
    /// </summary>
    public partial class HelpPage : Page
    {
        /// <summary>
        /// Only loads the XAML-defined layout; the page has no code-behind logic.
        /// </summary>
        public HelpPage()
        {
            InitializeComponent();
        }
    }
}
