namespace Oblafen.Applications.Files;

/// <summary>
/// File operations that log each failure and then rethrow it.
/// </summary>
public interface IFileService
{
    void CreateFolder(string folderName);
    /// <summary>
    /// Creates any missing parent folder and overwrites an existing file.
    /// </summary>
    FileStream CreateSaveStream(string fileName);
    void DeleteFile(string fileName);
    Task DeleteFileOlderThan(string path, TimeSpan timeSpan, string extensionWithoutDot, CancellationToken cancellationToken);
    string[] GetFilesPaths(string folder, string extension);
    string LoadFile(string fileName);
    Task<string> LoadFileAsync(string fileName, CancellationToken cancellationToken);
    FileStream LoadFileStream(string fileName);
    /// <summary>
    /// Creates any missing parent folder; the returned task ends when the write has finished.
    /// </summary>
    Task SaveFile(string fileName, string value);
}
