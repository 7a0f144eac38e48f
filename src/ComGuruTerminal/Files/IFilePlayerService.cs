using Oblafen.Applications.ControlObjects.Collections;

namespace ComGuruTerminal.Files
{
    /// <summary>
    /// The stored file players.
    /// </summary>
    public interface IFilePlayerService : ICollectionService<FilePlayer>
    {
    }
}
