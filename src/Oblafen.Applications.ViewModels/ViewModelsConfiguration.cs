/*
 * Registers each IAutoConfigurable implementor returned by GetImplementors with the service
 * collection, picking its lifetime from marker interfaces.
 */
using Microsoft.Extensions.DependencyInjection;
using Oblafen.Reflection;

namespace Oblafen.Applications.ViewModels;

public static class ViewModelsConfiguration {
	public static List<Type> GetAllAutoConfigurables => typeof(IAutoConfigurable).GetImplementors();

	public static IServiceCollection RegisterAutoConfigurables(this IServiceCollection services) {
		foreach(var autoConfigurable in GetAllAutoConfigurables) {
			// Singleton wins over scoped when a type implements both; types with neither default
			// to transient.
			if(typeof(ISingletonAutoConfigurable).IsAssignableFrom(autoConfigurable)) services.AddSingleton(autoConfigurable);
			else if(typeof(IScopedAutoConfigurable).IsAssignableFrom(autoConfigurable)) services.AddScoped(autoConfigurable);
			else services.AddTransient(autoConfigurable);
		}

		return services;
	}
}
