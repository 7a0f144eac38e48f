/*
 * Declares a device that is sent data tagged with a source name, passes on info and exceptions,
 * and publishes its connection status as an observable stream.
 */
using System;

namespace Oblafen.Applications.ControlObjects.Device;

public enum DeviceStatus
{
    Disconnected,
    Connected,
    DeviceAdded,
    DeviceRemoved
}

public interface ISendingDevice<TData>
{
    IObservable<DeviceStatus> StatusChanged { get; }
    void SendData(TData data, string source);

    void PropagateInfo(string info, string source);

    void PropagateException(Exception exception, string source);
}
