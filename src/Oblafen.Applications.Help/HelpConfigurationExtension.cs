/*
 * Registers the help service and help view model as transient, so each resolution creates a new
 * instance.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Oblafen.Applications.Help;

public static class HelpConfigurationExtension
{
    public static IServiceCollection ConfigureHelpServices(this IServiceCollection services)
    {
		services.AddTransient<IHelpService, HelpService>();
        services.AddTransient<HelpViewModel>();

        return services;
    }
}
