using Oblafen.Applications.ControlObjects.Collections;
using Oblafen.Applications.ControlObjects.Gestures;

namespace ComGuruTerminal.Timers;

/// <summary>
/// The stored timers and the key gestures recorded on them.
/// </summary>
public interface ITimerService : ICollectionService<TimedCommand>
{
    IEnumerable<IGesture> Gestures { get; }
}
