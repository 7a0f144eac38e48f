/*
 * Registers logging on a dependency-injection container. ConfigureLoggingServices first sets up
 * the basic loggers, then adds the logger proxy and a log-file cleanup service.
 * ConfigureLogViewServices adds a queue logger and a view model.
 */
using Microsoft.Extensions.DependencyInjection;
using Oblafen.Log;
using Oblafen.Log.Windows;

namespace Oblafen.Applications.Log;
public static class LoggingConfigurationExtension {
    public static IServiceCollection AddOblafenLogging(this IServiceCollection serviceCollection) {
        // Open-generic mapping: each ILogger<T> request resolves to one shared LoggerProxy<T> per
        // T.
        return serviceCollection.AddSingleton(typeof(ILogger<>), typeof(LoggerProxy<>));
    }
    public static IServiceCollection ConfigureLoggingServices(this IServiceCollection services) {
        LoggerFactory.ConfigureBasicLoggers();
        return services.AddOblafenLogging()
            .AddSingleton<ILogFileCleanupService, LogFileCleanupService>();
    }
    public static IServiceCollection ConfigureLogViewServices(this IServiceCollection services) {
        // One prebuilt instance is shared by every consumer, while each LogViewModel request
        // builds a new model.
        return services.AddSingleton<WpfQueueLogger>(
            new WpfQueueLogger(100)
        ).AddTransient<LogViewModel>();
    
    }
}
