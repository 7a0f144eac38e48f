using System.Windows.Controls;
using System.Windows.Input;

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

        /// <summary>
        /// Records the pressed keys as the edited timer's shortcut.
        /// </summary>
        private void Shortcut_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            ((sender as TextBox)?.DataContext as TimedCommand)?.PreviewKeyDown(e);
        }
    }
}
