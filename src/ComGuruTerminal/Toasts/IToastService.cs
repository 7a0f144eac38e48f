using Oblafen.Applications.ControlObjects.Collections;

namespace ComGuruTerminal.Toasts;

/// <summary>
/// The stored toast rules, checked against received data.
/// </summary>
public interface IToastService : ICollectionService<Toast>
{
}
