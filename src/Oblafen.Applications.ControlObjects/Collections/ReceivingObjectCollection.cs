using Oblafen.Applications.Json;
using Oblafen.Log;
using Oblafen.Applications.Settings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Linq;
using Oblafen.Telemetry.Tracing;

namespace Oblafen.Applications.ControlObjects.Collections
{
    public abstract class ReceivingObjectCollection<TReceiver> : ObservableCollection<TReceiver>, IDisposable where TReceiver : new()
    {
        protected readonly ILogger logger;
        protected readonly ITracing tracer;
        
        private readonly string configFilePath;
        private readonly IJsonService jsonService;
        private bool disposedValue;
        private bool loadFailed;

        protected abstract string ConfigFileName { get; }

        public IList<TReceiver> Items => this;

        protected ReceivingObjectCollection(IJsonService jsonService, ISettingsService settings)
        {
            logger = LoggerFactory.GetLogger(GetType());
            tracer = TracingFactory.GetTracer(GetType());
            using var span = tracer.Start(".ctor");
            this.jsonService = jsonService;
            // The file sits in the directory of the settings path. When that has no directory
            // part, the directory of the per-user roaming configuration file is used instead.
            var configDir = Path.GetDirectoryName(settings.AppSettingPath)
                ?? Path.GetDirectoryName(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoaming).FilePath)!;

            // ConfigFileName is an override called from the base constructor, so it must not
            // depend on derived-class fields.
            configFilePath = Path.Combine(configDir, ConfigFileName);

            try
            {
                // A missing or unreadable file only logs a warning. The collection then starts
                // empty and construction still succeeds; an unreadable file is not saved over.
                jsonService.LoadJson<List<TReceiver>>(configFilePath).ForEach(Add);
            }
            catch (Exception ex)
            {
                loadFailed = File.Exists(configFilePath);
                logger.Warning("Unable to load configuration of {0} due to: {1}", typeof(TReceiver).Name, ex.Message);
            }

            logger.Trace("Loaded");
        }

        public new void Add(TReceiver item) => base.Add(item);

        /// <summary>
        /// Returns a new default instance instead of throwing when the collection is empty.
        /// </summary>
        public TReceiver Last() => this.LastOrDefault() ?? new();

        public new void Remove(TReceiver item) => base.Remove(item);

        private void SaveConfigurations()
        {
            using var span = tracer.Start(nameof(SaveConfigurations));
            jsonService.SaveJson(Items, configFilePath);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Only the first explicit Dispose saves. The whole current list then overwrites
                // the file, unless that file could not be read.
                if (disposing && !loadFailed)
                    SaveConfigurations();

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
