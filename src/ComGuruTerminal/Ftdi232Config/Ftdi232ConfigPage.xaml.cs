using System.Windows.Controls;

namespace ComGuruTerminal.Ftdi232Config
{
    /// <summary>
    /// Interaction logic for Ftdi232ConfigPage.xaml
    /// </summary>
    public partial class Ftdi232ConfigPage : Page
    {
        /// <summary>
        /// Only loads the XAML-defined layout; the page has no code-behind logic.
        /// </summary>
        public Ftdi232ConfigPage()
        {
            InitializeComponent();
        }
    }
}
