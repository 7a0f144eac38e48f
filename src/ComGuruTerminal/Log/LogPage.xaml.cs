using System.Windows.Controls;

namespace ComGuruTerminal.Log
{
    /// <summary>
    /// Interaction logic for LogPage.xaml
    /// </summary>
    public partial class LogPage : Page
    {
        /// <summary>
        /// Only loads the XAML-defined layout; the page has no code-behind logic.
        /// </summary>
        public LogPage()
        {
            InitializeComponent();
        }
    }
}
