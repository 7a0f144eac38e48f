using Oblafen.Applications.ControlObjects.Device;
using Oblafen.Applications.ControlObjects.Gestures;
using Oblafen.Applications.ControlObjects.Objects;
using Oblafen.Applications.Json;
using Oblafen.Applications.Settings;
using Oblafen.Log;
using Oblafen.Telemetry.Tracing;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Threading;
using static Oblafen.Collections.CollectionExtensions;
using static Oblafen.Collections.DictionaryExtensions;
using static System.Reactive.Linq.Observable;
using static System.Windows.MessageBoxButton;
using static System.Windows.MessageBoxImage;
using static System.Windows.MessageBoxResult;

namespace Oblafen.Applications.ControlObjects.Collections
{
    /// <summary>
    /// Represents a collection of sending objects of type <typeparamref name="TSendingObject"/> that can send data of type <typeparamref name="TData"/>. This class implements the <see cref="ObservableCollection{T}"/> interface, providing change notification when items are added or removed.
    /// </summary>
    /// <typeparam name="TData">The type of data to be sent by the sending objects.</typeparam> 
    /// <typeparam name="TSendingObject">The sending object.</typeparam>
    public abstract class SendingObjectCollection<TData, TSendingObject> : ObservableCollection<TSendingObject>, IDisposable
        where TSendingObject : ISendingObject<TData>, new()
    {
        protected readonly ILogger logger;
        protected readonly ITracing tracing;
        private readonly string configFilePath;
        private readonly ISendingDevice<TData> deviceManager;
        private readonly IJsonService jsonService;
        private readonly CompositeDisposable disposables = new();
        private readonly Dictionary<TSendingObject, IDisposable> dataSubscriptions = [];
        private readonly Dictionary<TSendingObject, IDisposable> infoSubscriptions = [];
        private readonly Dictionary<TSendingObject, IDisposable> errorSubscriptions = [];
        private bool disposedValue;
        private bool loadFailed;

        /// <inheritdoc cref="ObservableCollection{T}" />
        public IList<TSendingObject> Items => this;

        /// <inheritdoc cref="IList{T}" />
        public IEnumerable<IGesture> Gestures => Items.Where(x => x.Keys.Count > 0).Cast<IGesture>();

        /// <summary>
        /// Abstract property to get the configuration file name.
        /// </summary>
        protected abstract string ConfigFileName { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SendingObjectCollection{TData, TSendingObject}" /> class.
        /// </summary>
        /// <param name="deviceManager">The device manager to handle device operations.</param>
        /// <param name="jsonService">The JSON service for loading and saving configurations.</param>
        /// <param name="settings">The settings service to get application settings.</param>
        protected SendingObjectCollection(ISendingDevice<TData> deviceManager, IJsonService jsonService, ISettingsService settings)
        {
            logger = LoggerFactory.GetLogger(GetType());
            tracing = TracingFactory.GetTracer(GetType());
            // The span covers device wiring and configuration loading.
            using var _ = tracing.Start();
            this.deviceManager = deviceManager;
            disposables.Add(deviceManager.StatusChanged.Subscribe(DeviceManager_StatusChanged));
            this.jsonService = jsonService;
            // The fallback applies only when the settings path yields no directory, for example a
            // null or root path.
            string? configDir = Path.GetDirectoryName(settings.AppSettingPath) ?? Path.GetDirectoryName(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath);
            configFilePath = Path.Combine(configDir!, ConfigFileName);
            // A missing file is first written from the still-empty collection, so the load below
            // reads an empty list instead of failing on first run.
            if (!File.Exists(configFilePath))
            {
                jsonService.SaveJson(Items, configFilePath);
            }

            try
            {
                // Items go through the new Add so each loaded item is wired to the device. If
                // loading or adding throws, the warning is logged, items added before the failure
                // stay, construction still completes, and Dispose leaves the file as it is.
                jsonService.LoadJson<List<TSendingObject>>(configFilePath).ForEach(Add);
            }
            catch (Exception ex)
            {
                loadFailed = true;
                logger.Warning("Unable to load configuration of {0} due to: {1}", typeof(TSendingObject).Name, ex.Message);
            }
        }

        /// <summary>
        /// Add an item to the end of the sending object collection.
        /// </summary>
        /// <param name="item">The item to be added.</param>
        public new void Add(TSendingObject item)
        {
            // Subscriptions are made before base.Add, so collection-changed listeners only ever
            // see wired items. A second Add of the same instance throws here, before it reaches
            // the collection.
            dataSubscriptions.Add(item, item.DataToSend.Subscribe(DataToSend));
            infoSubscriptions.Add(item, item.Info.Subscribe(InfoPropagation));
            errorSubscriptions.Add(item, item.Error.Subscribe(ErrorPropagation));
            base.Add(item);
        }

        /// <summary>
        /// Releases the resources used by the instance.
        /// </summary>
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc cref="IList{T}" />
        public TSendingObject Last()
        {
            // On an empty collection this returns a fresh instance that is neither added, wired to
            // the device nor saved.
            return this.LastOrDefault() ?? new TSendingObject();
        }

        /// <summary>
        /// Removes the specified item from the sending object collection after prompting the user for confirmation.  
        /// If the user confirms the removal, the item is unsubscribed from any associated devices, removed from
        /// the collection, and disposed of.
        /// </summary>
        /// <param name="item">The item to be removed. Cannot be null.</param>
        public new void Remove(TSendingObject item)
        {
            // Prompt the user for confirmation before removing the item.
            string message = $"Are you sure you want to remove this {typeof(TSendingObject).Name}?";
            // This blocks until the user answers, and closing the box counts as a refusal.
            var result = MessageBox.Show(message, "Confirm", YesNo, Question);

            // If the user does not confirm, exit the method without removing the item.
            if (result != Yes)
            {
                return;
            }

            // Unsubscribe from any devices associated with the item.
            DisposeSubscription(dataSubscriptions, item);
            // Each lookup is guarded, so an item that was never added through Add is still removed
            // without throwing.
            DisposeSubscription(infoSubscriptions, item);
            DisposeSubscription(errorSubscriptions, item);

            // Remove the item from the collection and dispose of it.
            base.Remove(item);
            // Disposal comes last, after the item has left the collection and its subscriptions
            // are released.
            item.Dispose();
        }

        private static void DisposeSubscription(Dictionary<TSendingObject, IDisposable> subscriptions, TSendingObject item)
        {
            if (subscriptions.Remove(item, out IDisposable? subscription))
            {
                subscription.Dispose();
            }
        }

        /// <summary>
        /// Disposes the managed resources associated with this collection.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release managed resources; otherwise, <c>false</c>.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Later calls do nothing, so the configuration is saved at most once.
            if (disposedValue == false)
            {
                if (disposing)
                {
                    using var _ = tracing.Start();
                    // Unsubscribe all disposables.
                    disposables.Dispose();

                    // Dispose all data, info and error subscriptions.
                    dataSubscriptions.ForEach(kv => kv.Value.Dispose());
                    infoSubscriptions.ForEach(kv => kv.Value.Dispose());
                    errorSubscriptions.ForEach(kv =>
                    {
                        kv.Value.Dispose();
                    });

                    // Dispose all items in the collection.
                    Items.ForEach(item =>
                    {
                        item.Dispose();
                    });

                    // Save the current configurations, unless they were not read from the file.
                    if (!loadFailed)
                        SaveConfigurations();
                }
                disposedValue = true;
            }
        }

        /// <summary>
        /// Handles the event when data is supposed to be sent there are changes to the data to be sent.
        /// </summary>
        /// <param name="data">The data to be send.</param>
        private void DataToSend(TData data)
        {
            // The item type name is passed as the source, so every item in one collection reports
            // under the same name.
            deviceManager.SendData(data, typeof(TSendingObject).Name);
        }

        /// <summary>
        /// Handles the propagation of exception from data source.
        /// </summary>
        /// <param name="exception">The exception to handle.</param>
        private void ErrorPropagation(Exception exception)
        {
            deviceManager.PropagateException(exception, typeof(TSendingObject).Name);
        }

        /// <summary>
        /// Handles the data source info event.
        /// </summary>
        /// <param name="info">The info to handle.</param>
        private void InfoPropagation(string info)
        {
            deviceManager.PropagateInfo(info, typeof(TSendingObject).Name);
        }

        /// <summary>
        /// Handles the status changed event of the device manager.
        /// </summary>
        /// <param name="e">The device status.</param>
        private void DeviceManager_StatusChanged(DeviceStatus e)
        {
            // Only this status is acted on. Other statuses never re-enable items.
            if (e is DeviceStatus.Disconnected)
            {
                Items.ForEach(item =>
                {
                    item.Disable();
                });
            }
        }

        /// <summary>
        /// Saves the current configurations to a JSON file.
        /// </summary>
        private void SaveConfigurations()
        {
            using var _ = tracing.Start();
            // Overwrites the file with the whole current collection, in collection order.
            jsonService.SaveJson(Items, configFilePath);
        }
    }
}
