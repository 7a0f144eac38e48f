/*
 * Holds the macros as a persisted sending-object collection exposed through IMacroService. The
 * ICollectionService members forward to the base Items, Add, Last and Remove. IMacroService and
 * IGestureController both return the base Gestures sequence, and settings use the macros.json file
 * name.
 */
using ComGuruTerminal.Devices;
using ComGuruTerminal.Messages;
using Oblafen.Applications.ControlObjects.Collections;
using Oblafen.Applications.ControlObjects.Device;
using Oblafen.Applications.ControlObjects.Gestures;
using Oblafen.Applications.Json;
using Oblafen.Applications.Settings;
using System.Collections.Generic;

namespace ComGuruTerminal.Macros
{
    public sealed class MacrosCollection : SendingObjectCollection<string, Macro>, IMacroService
    {
        public MacrosCollection(IDeviceManager deviceManager, IJsonService jsonService, ISettingsService<MacrosCollection> settings)
            : base(deviceManager, jsonService, settings)
        {

        }

        IEnumerable<IGesture> IMacroService.Gestures => base.Gestures;

        IList<Macro> ICollectionService<Macro>.Items => base.Items;

        void ICollectionService<Macro>.Add(Macro macro)
        {
            base.Add(macro);
        }

        Macro ICollectionService<Macro>.Last()
        {
            return base.Last();
        }

        void ICollectionService<Macro>.Remove(Macro macro)
        {
            base.Remove(macro);
        }
        IEnumerable<IGesture> IGestureController.Gestures => base.Gestures;

        protected override string ConfigFileName { get => "macros.json"; }
    }
}
