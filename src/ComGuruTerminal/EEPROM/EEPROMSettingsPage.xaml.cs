using System.Windows.Controls;

namespace ComGuruTerminal.EEPROM
{
    /// <summary>
    /// Interaction logic for EEPROMSettingsPage.xaml
    /// </summary>
    public partial class EEPROMSettingsPage : Page
    {
        /// <summary>
        /// Only loads the XAML-defined layout; the page has no code-behind logic.
        /// </summary>
        public EEPROMSettingsPage()
        {
            InitializeComponent();
        }
    }
}
