/*
 * Registers the file, JSON settings and open-generic settings services as transient, so each
 * resolved ISettingsService<T> loads its section when it is constructed.
 */
using Microsoft.Extensions.DependencyInjection;

using Oblafen.Applications.Files;

namespace Oblafen.Applications.Settings;

public static class SettingConfigurationExtension
{
	public static IServiceCollection ConfigureSettingService(this IServiceCollection services)
	{
		services.AddTransient<IFileService, FileService>();
		services.AddTransient<IJsonSettingService, JsonSettingService>();
		services.AddTransient(typeof(ISettingsService<>), typeof(SettingsService<>));
		return services;
	}
}
