using ComGuruTerminal.Devices;

using Oblafen.Applications.ControlObjects.Collections;
using Oblafen.Applications.ControlObjects.Device;
using Oblafen.Applications.ControlObjects.Gestures;
using Oblafen.Applications.Json;
using Oblafen.Applications.Settings;

namespace ComGuruTerminal.Timers;

/// <summary>
/// Represents a collection service of <see cref="TimedCommand"/> used for send data via <see cref="SerialPort"/>.
/// Implements <see cref="ITimerService"/> and <see cref="IGestureController"/> to provide similar behavior and persistence support.
/// Inherits from <see cref="SendingObjectCollection{T}"/> to support observable collection operations.
/// </summary>
public sealed class TimersCollection(IDeviceManager deviceManager, IJsonService jsonService, ISettingsService<TimersCollection> settings) : SendingObjectCollection<string, TimedCommand>(deviceManager, jsonService, settings), ITimerService, IGestureController
{
    // Filename used to store/load collection configuration.
    protected override string ConfigFileName => "timers.json";

    #region ITimerService
    /// <summary>
    /// Both interfaces expose the same base Gestures list, so shortcuts are defined in one place.
    /// </summary>
    IEnumerable<IGesture> ITimerService.Gestures => Gestures;
    #endregion

    #region ICollectionService

    System.Collections.Generic.IList<TimedCommand> ICollectionService<TimedCommand>.Items => Items;

    /// <summary>
    /// Explicit members forward to the base collection, keeping one backing list for every
    /// interface.
    /// </summary>
    void ICollectionService<TimedCommand>.Add(TimedCommand timer) => Add(timer);

    TimedCommand ICollectionService<TimedCommand>.Last() => Last();

    void ICollectionService<TimedCommand>.Remove(TimedCommand timer) => Remove(timer);

    #endregion

    #region IGestureController 

    /// <summary>
    /// Same list as ITimerService.Gestures, seen through the gesture controller interface.
    /// </summary>
    IEnumerable<Oblafen.Applications.ControlObjects.Gestures.IGesture> IGestureController.Gestures => Gestures;

    #endregion
}
