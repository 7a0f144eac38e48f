/*
 * Page code-behind that turns key presses into view-model actions. Enter sends the command, and
 * the Up and Down arrows move through the command history.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ComGuruTerminal.VirtualDevices
{
    /// <summary>
    /// Interaction logic for VirtualDevicePage.xaml
    /// </summary>
    public partial class VirtualDevicePage : Page
    {
        private readonly VirtualDeviceViewModel viewModel;

        public VirtualDevicePage()
        {
            this.InitializeComponent();
            // The view model is read from DataContext once, right after InitializeComponent. Any
            // other type makes the cast throw, and a later DataContext change is not followed.
            viewModel = (VirtualDeviceViewModel)DataContext;
        }

        private void TextBlock_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    viewModel.SendCommand.Execute(null);
                    break;
                case Key.Up:
                    viewModel.HistoryUp();
                    break;
                case Key.Down:
                    viewModel.HistoryDown();
                    // Any other key is ignored, and the event is never marked as handled.
                    break;
            }
        }
    }
}
