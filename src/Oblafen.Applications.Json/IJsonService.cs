/*
 * Declares JSON loading and saving for single files and whole folders, in synchronous and
 * asynchronous forms; the folder save takes objects exposing a Name, which picks each file.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Oblafen.Collections;

namespace Oblafen.Applications.Json;

public interface IJsonService {

  T LoadJson<T>(string fileName);

  Task<T> LoadJsonAsync<T>(string fileName, CancellationToken cancellationToken);

  Task<List<T>> LoadObjectsFromJsonFilesAsync<T>(string folder, string extension, CancellationToken cancellationToken);

  void SaveJson<T>(T value, string fileName);

  Task SaveJsonAsync<T>(T value, string fileName);

  void SaveJsonFiles<T>(IEnumerable<T> namedObjects, string folder, string extension) where T : IName;
}
