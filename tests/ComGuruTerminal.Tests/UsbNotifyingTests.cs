using Oblafen.Applications.UsbNotifying;
using Oblafen.Usb.Notifier;

namespace ComGuruTerminal.Tests;

public class UsbNotifyingTests
{
    [Fact]
    public void ServiceOffWindowsStaysUpAndDisposes()
    {
        // Off Windows an unguarded Win32 listener thread crashes the test host.
        IUsbNotifyingService service = new UsbNotifyingService();
        using (service.Subscribe(new List<UsbEventArgs>().Add, _ => { }, () => { }))
        {
            Thread.Sleep(200);
        }
        service.Dispose();
    }
}
