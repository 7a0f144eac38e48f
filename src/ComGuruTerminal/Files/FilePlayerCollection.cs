/*
 * Holds the file players as a persisted sending-object collection and exposes it through
 * IFilePlayerService. The explicit ICollectionService members only forward to the base
 * collection's Items, Add, Last and Remove. ConfigFileName names the file that this collection's
 * settings are stored under.
 */
using ComGuruTerminal.Devices;
using ComGuruTerminal.Messages;
using Oblafen.Applications.ControlObjects.Collections;
using Oblafen.Applications.ControlObjects.Device;
using Oblafen.Applications.Json;
using Oblafen.Applications.Settings;
using System.Collections.Generic;

namespace ComGuruTerminal.Files
{
    public sealed class FilePlayerCollection : SendingObjectCollection<string, FilePlayer>, IFilePlayerService
    {
        public FilePlayerCollection(IDeviceManager deviceManager, IJsonService jsonService, ISettingsService<FilePlayerCollection> settings)
            : base(deviceManager, jsonService, settings)
        {
        }

        IList<FilePlayer> ICollectionService<FilePlayer>.Items => base.Items;

        void ICollectionService<FilePlayer>.Add(FilePlayer filePlayer)
        {
            base.Add(filePlayer);
        }

        FilePlayer ICollectionService<FilePlayer>.Last()
        {
            return base.Last();
        }

        void ICollectionService<FilePlayer>.Remove(FilePlayer filePlayer)
        {
            base.Remove(filePlayer);
        }

        protected override string ConfigFileName { get => "fileplayer.json"; }
    }
}
