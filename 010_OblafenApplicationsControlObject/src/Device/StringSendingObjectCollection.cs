using Oblafen.Applications.ControlObjects.Collections;
using Oblafen.Applications.ControlObjects.Objects;
using Oblafen.Applications.Json;
using Oblafen.Applications.Settings;

namespace Oblafen.Applications.ControlObjects.Device
{
    /// <summary>
    /// Fixes the command type to string for SendingObjectCollection; element types need a
    /// parameterless constructor and must send string commands.
    /// </summary>
    public abstract class StringSendingObjectCollection<TSendingObject> : SendingObjectCollection<string, TSendingObject>
        where TSendingObject : ISendingObject<string>, new()
    {
        /// <summary>
        /// Passes all three dependencies straight to the base, adding no state of its own.
        /// </summary>
        protected StringSendingObjectCollection(ISendingDevice<string> deviceManager, IJsonService jsonService, ISettingsService settings) : base(deviceManager, jsonService, settings)
        {
        }
    }
}
