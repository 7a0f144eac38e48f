using System.Collections.Generic;

namespace Oblafen.Applications.Settings;

/// <summary>
/// Each file holds sections keyed by name, and each section maps setting names to typed values.
/// </summary>
public interface IJsonSettingService
{
	Dictionary<string, SettingValue> LoadSettingSection(string UserSettingsPath, string key);
	void SaveSettingSection(string UserSettingsPath, string key, Dictionary<string, SettingValue> settings);
}
