/*
 * Keeps a folder, base name, extension, policy, custom format and counter, and passes them to
 * FileNameGenerator to build names or full paths. The overloads that take a name replace only the
 * base name.
 */
namespace Oblafen.Files;

public class FileNameSource
{
  private int incrementor;

  public FileNameSource(string folderPath, string fileName, string extension, FileNamingPolicy fileNamingPolicy, string customFormat, int incrementor)
  {
    CustomFormat = customFormat;
    Extension = extension;
    FileName = fileName;
    FileNamingPolicy = fileNamingPolicy;
    FolderPath = folderPath;
    this.incrementor = incrementor;
  }

  public string CustomFormat { get; set; }
  public string Extension { get; set; }
  public string FileName { get; set; }
  public FileNamingPolicy FileNamingPolicy { get; set; }
  public string FolderPath { get; set; }

  public int Incrementor
  {
    // Each read returns the current value and then advances it, so every GetFileName or
    // GetFilePath call uses up one number whatever the policy. Starting at 5, successive calls
    // pass 5, then 6. The setter resets the value without advancing it.
    get => incrementor++;
    set => incrementor = value;
  }

  public string GetFileName()
  {
    return FileNameGenerator.GetFileName(FileName, Extension, FileNamingPolicy, CustomFormat, Incrementor);
  }

  public string GetFileName(string fileName)
  {
    return FileNameGenerator.GetFileName(fileName, Extension, FileNamingPolicy, CustomFormat, Incrementor);
  }

  public string GetFilePath()
  {
    return FileNameGenerator.GetFilePath(FolderPath, FileName, Extension, FileNamingPolicy, CustomFormat, Incrementor);
  }

  public string GetFilePath(string fileName)
  {
    return FileNameGenerator.GetFilePath(FolderPath, fileName, Extension, FileNamingPolicy, CustomFormat, Incrementor);
  }
}
