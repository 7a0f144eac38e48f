using System.Windows.Controls;
using System.Windows.Input;

namespace ComGuruTerminal.Macros
{
    /// <summary>
    /// Interaction logic for MacroPage.xaml
    /// </summary>
    public partial class MacroPage : Page
    {
        /// <summary>
        /// Only loads the XAML-defined layout.
        /// </summary>
        public MacroPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Records the pressed keys as the edited macro's shortcut.
        /// </summary>
        private void Shortcut_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            ((sender as TextBox)?.DataContext as Macro)?.PreviewKeyDown(e);
        }
    }
}
