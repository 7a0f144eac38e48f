using System.Windows.Controls;

namespace ComGuruTerminal.Timers
{
    public partial class TimerPage : Page
    {
        public TimerPage()
        {
            // Loads the XAML-defined text boxes; they must exist before anything uses them by
            // name.
            InitializeComponent();
        }
    }
}
