namespace Oblafen.Applications.Settings;

/// <summary>
/// One stored setting. The type name is declared first, because SettingValueConverter reads the
/// entry by position.
/// </summary>
public sealed class SettingValue
{
	public SettingValue(string typeFullName, object value)
	{
		TypeFullName = typeFullName;
		Value = value;
	}

	public string TypeFullName { get; }

	public object Value { get; }
}
