/*
 * Reads and writes one named section of settings inside the settings file given by its path.
 */
using System.Collections.Generic;

namespace Oblafen.Applications.Settings;

public interface IJsonSettingService
{
	Dictionary<string, SettingValue> LoadSettingSection(string settingsPath, string key);
	void SaveSettingSection(string settingsPath, string key, Dictionary<string, SettingValue> settings);
}
