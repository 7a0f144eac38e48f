using ComGuruTerminal.Log;
using System.Windows.Controls;

namespace ComGuruTerminal.Macros
{
    /// <summary>
    /// Interaction logic for MacroPage.xaml
    /// </summary>
    public partial class MacroPage : Page
    {
        /// <summary>
        /// Only loads the XAML-defined layout; the page has no code-behind logic.
        /// </summary>
        public MacroPage()
        {
            InitializeComponent();
        }
    }
}
