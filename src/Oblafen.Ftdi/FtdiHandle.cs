/*
 * Owns an open FTDI device. The opening constructors write the native result straight into the
 * inherited handle field and throw on a non-Ok status. ReleaseHandle closes the device on dispose
 * or finalization.
 */
using System;
using Microsoft.Win32.SafeHandles;
using Oblafen.Ftdi.DataTypes;
using Oblafen.Ftdi.NativeMethods;

namespace Oblafen.Ftdi;

public sealed class FtdiHandle : SafeHandleZeroOrMinusOneIsInvalid
{
    public FtdiHandle() : base(true)
    {
        throw new InvalidOperationException("Empty constructor leads to invalid handle.");
    }
    
    public FtdiHandle(uint index) : base(true)
    {
        FtdiException.ThrowIfError(FtdiNativeMethods.Open(index, ref this.handle));
    }
    
    public FtdiHandle(string serialNumber) : base(true)
    {
        FtdiException.ThrowIfError(FtdiNativeMethods.OpenEx(serialNumber, OpenCode.BySerialNumber, ref this.handle));
    }
    
    /// <summary>
    /// The handle is owned from here on, so it is closed on release.
    /// </summary>
    public FtdiHandle(IntPtr handle) : base(true)
    {
        this.SetHandle(handle);
    }

    /// <summary>
    /// Returning false when Close fails marks the release as failed.
    /// </summary>
    protected override bool ReleaseHandle()
    {
        return FtdiNativeMethods.Close(this.DangerousGetHandle()) == Status.Ok;
    }
}
