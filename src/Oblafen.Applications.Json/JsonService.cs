/*
 * Reads and writes JSON files with System.Text.Json, taking every stream from an injected
 * IFileService. Each public method wraps its whole run in a tracing span named after itself. Each
 * single-file load or save logs a trace line on success, or an error line on failure before
 * rethrowing. The folder methods build on the single-file ones: the multi-file load calls
 * LoadJsonAsync per path, and the multi-file save calls SaveJson per object, so overriding those
 * virtual methods also changes batch behaviour.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Oblafen.Applications.Files;
using Oblafen.Collections;
using Oblafen.Log;
using Oblafen.Telemetry.Tracing;

namespace Oblafen.Applications.Json;

public class JsonService : IJsonService {
  protected readonly IFileService fileService;
  protected readonly ILogger logger;
  protected readonly ITracing tracer;

  /// <summary>
  /// The parameterless form builds its own FileService and delegates to the injecting constructor.
  /// </summary>
  public JsonService() : this(new FileService()) { }
  public JsonService(IFileService fileService) {
    // GetType() names the logger and tracer after the runtime type, so a subclass logs and traces
    // under its own name.
    logger = LoggerFactory.GetLogger(GetType());
    tracer = TracingFactory.GetTracer(GetType());
    using (tracer.Start(".ctor")) {
      this.fileService = fileService ?? throw new ArgumentNullException(nameof(fileService));
    }
  }

  public virtual T LoadJson<T>(string fileName) {
    using var activity = tracer.Start(nameof(LoadJson));
    try {
      using var stream = fileService.LoadFileStream(fileName);
      var value = JsonSerializer.Deserialize<T>(stream);
      // A JSON body of literal null deserializes to null and becomes an InvalidDataException,
      // which the catch below logs and rethrows like any other failure; for non-nullable value
      // types this check always passes.
      if (value is not null) {
        logger.Trace("JSON file \"" + fileName + "\" has been deserialized.");
        return value;
      } else {
        throw new InvalidDataException("JSON Deserialization process return null.");
      }
    } catch (Exception e) {
      logger.Error($"Unable to deserialize JSON file \"{fileName}\" due to: \n\t{e.Message}.");
      // A bare throw keeps the original exception and stack trace; the method only adds a log
      // entry.
      throw;
    }
  }

  public virtual async Task<T> LoadJsonAsync<T>(string fileName, CancellationToken cancellationToken) {
    using var activity = tracer.Start(nameof(LoadJsonAsync));
    try {
      using var stream = fileService.LoadFileStream(fileName);
      // Cancellation surfaces as an exception from DeserializeAsync, so it is logged as an error
      // before it propagates.
      var value = await JsonSerializer.DeserializeAsync<T>(stream, cancellationToken: cancellationToken);
      if (value is not null) {
        logger.Trace("JSON file \"" + fileName + "\" has been deserialized.");
        return value;
      } else {
        throw new InvalidDataException("JSON Deserialization process return null.");
      }
    } catch (Exception e) {
      logger.Error($"Unable to deserialize JSON file \"{fileName}\" due to: \n\t{e.Message}.");
      throw;
    }
  }

  public async Task<List<T>> LoadObjectsFromJsonFilesAsync<T>(string folder, string extension, CancellationToken cancellationToken) {
    using var activity = tracer.Start(nameof(LoadObjectsFromJsonFilesAsync));
    string[] filesPaths = fileService.GetFilesPaths(folder, extension);
    var loadedObjects = new List<T>();
    // Files load one at a time in the order returned; the first failure propagates and discards
    // the partial list, while a folder with no matches yields an empty list.
    foreach (var pathFile in filesPaths) {
      loadedObjects.Add(await LoadJsonAsync<T>(pathFile, cancellationToken));
    }

    return loadedObjects;
  }

  public virtual void SaveJson<T>(T obj, string fileName) {
    using (tracer.Start(nameof(SaveJson))) {
      try {
        using var stream = fileService.CreateSaveStream(fileName);
        JsonSerializer.Serialize(stream, obj);

        logger.Trace($"Object type of {typeof(T).Name} has been serialized to JSON file \"{fileName}\".");
      } catch (Exception e) {
        logger.Error($"Unable to serialize object type of {typeof(T).Name} to JSON file \"{fileName}\" due to: \n\t{e.Message}.");
        throw;
      }
    }
  }

  public async Task SaveJsonAsync<T>(T obj, string fileName) {
    using var activity = tracer.Start(nameof(SaveJsonAsync));
    try {
      using var stream = fileService.CreateSaveStream(fileName);
      // Unlike the async load, no cancellation token reaches the serializer here.
      await JsonSerializer.SerializeAsync(stream, obj);

      logger.Trace($"Object type of {typeof(T).Name} has been serialized to JSON file \"{fileName}\".");
    } catch (Exception e) {
      logger.Error($"Unable to serialize object type of {typeof(T).Name} to JSON file \"{fileName}\" due to: \n\t{e.Message}.");
      throw;
    }
  }

  /// <summary>
  /// Each file name comes from obj.Name: folder "data", name "a" and extension "json" give
  /// "data\a.json". Objects with the same Name target the same file; files are written one after
  /// another, and the first failure ends the call.
  /// </summary>
  public void SaveJsonFiles<T>(IEnumerable<T> namedObjects, string folder, string extension) where T : IName {
    using (tracer.Start(nameof(SaveJsonFiles))) {
      foreach (var obj in namedObjects) {
        SaveJson(obj, $"{folder}\\{obj.Name}.{extension}");
      }
    }
  }
}
