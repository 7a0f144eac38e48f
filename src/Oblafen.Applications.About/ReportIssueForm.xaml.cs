using System.Windows;

namespace Oblafen.Applications.About
{
    /// <summary>
    /// Shows the facts of <see cref="IAboutService.IssueReport"/> for the user to copy into an issue.
    /// </summary>
    public partial class ReportIssueForm : Window
    {
        public ReportIssueForm(AboutViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
        }
    }
}
