namespace Oblafen.Usb.Adapter;

/// <summary>
///     Adapter for write-only Usb Devices.
///     Write only input/output pipe can lock the communication, use Write Only Out endpoint.
/// </summary>
public sealed class UsbOutStreamAdapter : IDisposable
{
    private readonly UsbAdapter idpAdapter;


    public UsbOutStreamAdapter(string guid, string serial)
    {
        this.idpAdapter = new UsbAdapter(guid, serial);
    }

    public void Dispose()
    {
        this.idpAdapter.Dispose();
    }

    /// <summary>
    /// Sends the whole array in one write; an empty array sends nothing.
    /// </summary>
    public void Send(byte[] message)
    {
        this.idpAdapter.Write(message, 0, message.Length);
    }
}
