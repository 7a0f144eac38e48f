/*
 * Exposes one settable configuration path string for implementing types.
 */
namespace Oblafen.Applications.Settings;

public interface IAppConfigPath
{
	string AppConfigPath { get; set; }
}
