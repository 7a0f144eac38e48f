/*
 * Narrows the generic sending-object collection to string data, so a derived collection only picks
 * its sending-object type, which must handle strings and have a parameterless constructor.
 */
using Oblafen.Applications.ControlObjects.Device;
using Oblafen.Applications.ControlObjects.Objects;
using Oblafen.Applications.Json;
using Oblafen.Applications.Settings;

namespace Oblafen.Applications.ControlObjects.Collections;

/// <summary>
/// Subclass of <see cref="SendingObjectCollection{TData,TSendingObject}"/> that uses strings as the data type.
/// </summary>
public abstract class StringSendingObjectCollection<TSendingObject> : SendingObjectCollection<string, TSendingObject> where TSendingObject : ISendingObject<string>, new()
{
    /// <summary>
    /// Hands all three dependencies to the base constructor unchanged; the device must accept
    /// string data.
    /// </summary>
    protected StringSendingObjectCollection(ISendingDevice<string> deviceManager, IJsonService jsonService, ISettingsService settings) : base(deviceManager, jsonService, settings)
    {

    }
}
