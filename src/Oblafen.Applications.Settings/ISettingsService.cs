using System.Runtime.CompilerServices;

namespace Oblafen.Applications.Settings;

/// <summary>
/// Set persists with Save, while SetVolatile stays in memory only. Omitted keys default to the
/// calling member's name.
/// </summary>
public interface ISettingsService
{
	string AppSettingPath { get; }
	TValue Get<TValue>([CallerMemberName] string key = "");
	TValue GetVolatile<TValue>([CallerMemberName] string key = "");
	void Load();
	void Save();
	void Set<TValue>(TValue value, [CallerMemberName] string key = "");
	void SetVolatile<TValue>(TValue value, [CallerMemberName] string key = "");
}

/// <summary>
/// The settings service of one settings class; T names its section in the settings file.
/// </summary>
public interface ISettingsService<T> : ISettingsService where T : class
{
}
