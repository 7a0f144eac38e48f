using Oblafen.Applications.ControlObjects.Collections;
using Oblafen.Applications.ControlObjects.Gestures;

namespace ComGuruTerminal.Macros
{
    /// <summary>
    /// The stored macros; their recorded key gestures are offered to the gesture controller.
    /// </summary>
    public interface IMacroService : ICollectionService<Macro>, IGestureController
    {
        new IEnumerable<IGesture> Gestures { get; }
    }
}
