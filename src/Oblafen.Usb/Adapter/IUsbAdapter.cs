namespace Oblafen.Usb.Adapter;

/// <summary>
///     Adapter for USB communication.
///     Component allows to connect on usb device communication pipes.
///     Communication pipes are available once the device is plugged in,
///     or other adapter have already stablished communication with the device.
///     Device allows to read, write, and access its name and serial number.
/// </summary>
public interface IUsbAdapter : IDisposable
{
    /// <summary>
    ///     Get the device name.
    /// </summary>
    string Name { get; }

    /// <summary>
    ///     Get the serial number.
    /// </summary>
    string Serial { get; }

    /// <summary>
    ///     Read data stream buffer
    /// </summary>
    /// <param name="data">Buffered Data</param>
    /// <param name="offset">Read offset, data buffer index to start putting data.</param>
    /// <param name="count">Amount of bytes to Read.</param>
    /// <returns>Number of bytes read.</returns>
    int Read(byte[] data, int offset, int count);

    /// <summary>
    ///     Write data stream
    /// </summary>
    /// <param name="data">Byte Data to write.</param>
    /// <param name="offset">Index of first data to write.</param>
    /// <param name="count">Count of data to write.</param>
    void Write(byte[] data, int offset, int count);
}
