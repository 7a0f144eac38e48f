using System.Windows.Controls;

namespace ComGuruTerminal.SCPI
{
    /// <summary>
    /// Interaction logic for ScpiPage.xaml
    /// </summary>
    public partial class ScpiPage : Page
    {
        /// <summary>
        /// Page for SCPI; its layout is just an empty grid.
        /// </summary>
        public ScpiPage()
        {
            InitializeComponent();
        }
    }
}
