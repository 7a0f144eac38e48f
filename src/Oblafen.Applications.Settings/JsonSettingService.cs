/*
 * Keeps settings in a JSON file that maps section keys to dictionaries of named setting values,
 * reading and writing through the injected file service. Callers work on one section at a time. A
 * save reads the whole file, replaces that one section and writes the whole file back, so the
 * other sections survive. Each file read or write on an instance waits on one semaphore. Every
 * read and write uses options that indent the output and convert SettingValue entries through
 * SettingValueConverter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

using Oblafen.Applications.Files;
using Oblafen.Applications.Json;

namespace Oblafen.Applications.Settings;

public sealed class JsonSettingService : JsonService, IJsonSettingService
{
	/// <summary>
	/// The parameterless path builds its own FileService and logs a warning that it is in use.
	/// </summary>
	public JsonSettingService() : this(new FileService())
	{
		logger.Warning("Debug mode: using default constructor.");
	}

	private readonly JsonSerializerOptions jsonSerializerOptions;
	/// <summary>
	/// Allows one file operation at a time on this instance. Each load or save takes it before
	/// opening a stream and releases it in finally, also on failure.
	/// </summary>
	private readonly SemaphoreSlim _gate = new SemaphoreSlim(1, 1);

	public JsonSettingService(IFileService fileService) : base(fileService)
	{
		jsonSerializerOptions = new JsonSerializerOptions { WriteIndented = true };
		jsonSerializerOptions.Converters.Add(new SettingValueConverter());
	}

	/// <summary>
	/// A missing section yields a new empty dictionary, but a missing or unreadable file throws
	/// from LoadJson.
	/// </summary>
	public Dictionary<string, SettingValue> LoadSettingSection(string settingsPath, string key)
	{
		var fullSettings = LoadJson<Dictionary<string, Dictionary<string, SettingValue>>>(settingsPath);
		if (fullSettings.TryGetValue(key, out var settingsSection) == false)
		{
			return new Dictionary<string, SettingValue>();
		}

		return settingsSection;
	}

	public void SaveSettingSection(string settingsPath, string key, Dictionary<string, SettingValue> settings)
	{
        Dictionary<string, Dictionary<string, SettingValue>> fullSettings;
        try
        {
            // Only a missing file starts over from an empty set; a file that cannot be read fails
            // the save, so the other sections in that file are kept.
            fullSettings = LoadJson<Dictionary<string, Dictionary<string, SettingValue>>>(settingsPath);
        }
        catch (Exception e) when (e is FileNotFoundException or DirectoryNotFoundException)
        {
            fullSettings = new Dictionary<string, Dictionary<string, SettingValue>>();
        }

        // Replaces the whole section, so keys absent from settings are dropped from the file.
        fullSettings[key] = settings;
		SaveJson(fullSettings, settingsPath);
	}

	public override T LoadJson<T>(string fileName)
	{
		using (var span = tracer.Start("LoadJson"))
		{
			// Taken inside the span and released in finally, so a failed read does not leave the
			// gate held.
			_gate.Wait();
			try
			{
				using (var jsonAsStream = fileService.LoadFileStream(fileName))
				{
					var obj = JsonSerializer.Deserialize<T>(jsonAsStream, jsonSerializerOptions);
					// A JSON literal null deserializes to null; it is rejected as invalid data
					// rather than returned.
					if (obj is null)
					{
						throw new InvalidDataException("JSON Deserialization process return null.");
					}
					logger.Trace($"JSON file \"{fileName}\" has been deserialized.");
					return obj;
				}
			}
			catch (Exception e)
			{
				logger.Error($"Unable to deserialize JSON file \"{fileName}\" due to: \n\t{e.Message}.");
				throw;
			}
			finally { _gate.Release(); }
		}
	}

	public override async Task<T> LoadJsonAsync<T>(string fileName, CancellationToken cancellationToken)
	{
		using var span = tracer.Start("LoadJsonAsync");
		// If cancellation arrives before the gate is acquired, this throws before the try is
		// entered, so no release runs.
		await _gate.WaitAsync(cancellationToken).ConfigureAwait(false);
		try
		{
			using (var jsonAsStream = fileService.LoadFileStream(fileName))
			{
				var obj = await JsonSerializer.DeserializeAsync<T>(jsonAsStream, jsonSerializerOptions, cancellationToken);
				if (obj is null)
				{
					throw new InvalidDataException("JSON Deserialization process return null.");
				}
				logger.Trace($"JSON file \"{fileName}\" has been deserialized.");
				return obj;
			}
		}
		catch (Exception e)
		{
			logger.Error($"Unable to deserialize JSON file \"{fileName}\" due to: \n\t{e.Message}.");
			throw;
		}
		finally { _gate.Release(); }
	}

	public override void SaveJson<T>(T obj, string fileName)
	{
		using (var span = tracer.Start("SaveJson"))
		{
			_gate.Wait();
			try
			{
				using (var saveStream = fileService.CreateSaveStream(fileName))
				{
					JsonSerializer.Serialize(saveStream, obj, jsonSerializerOptions);
					logger.Trace($"Object type of {typeof(T).Name} has been serialized to JSON file \"{fileName}\".");
				}
			}
			catch (Exception e)
			{
				logger.Error($"Unable to serialize object type of {typeof(T).Name} to JSON file \"{fileName}\" due to: \n\t{e.Message}.");
				throw;
			}
			finally { _gate.Release(); }
		}
	}
}
