/*
 * Window position and size settings, each stored under its own property name and saved on every
 * set, with out-of-range reads replaced by defaults.
 */
namespace Oblafen.Applications.Settings;

public sealed class RestoreBounds : SettingsBase
{
	public RestoreBounds(ISettingsService<RestoreBounds> settingsService) : base(settingsService)
	{

	}

	public int Top
	{
		get
		{
			if (Get<int>() < 0)
			{
				return 100;
			}

			return Get<int>();
		}
		set
		{
			Set(value);
		}
	}
	public int Left
	{
		get
		{
			if (Get<int>() < 0)
			{
				return 100;
			}

			return Get<int>();
		}
		set
		{
			Set(value);
		}
	}
	public int Width
	{
		get
		{
			// An unset width reads as 0 and returns 1024; a stored 700 also returns 1024.
			if (Get<int>() < 768)
			{
				return 1024;
			}

			return Get<int>();
		}
		set
		{
			Set(value);
		}
	}
	public int Height
	{
		get
		{
			if (Get<int>() < 768)
			{
				return 800;
			}

			return Get<int>();
		}
		set
		{
			Set(value);
		}
	}
}
