using Microsoft.Extensions.DependencyInjection;


namespace Oblafen.Applications.SplashScreen
{
    /// <summary>
    /// Registers the service as transient, so each resolution builds a new splash window and
    /// deployment.
    /// </summary>
    public static class SplashScreenConfigurationExtension
    {
        /// <summary>
        /// Set up splash screen service configuration.
        /// </summary>
        /// <typeparam name="T">Deploayble</typeparam>
        /// <param name="services"></param>
        public static IServiceCollection ConfigureSplashScreenService<T>(this IServiceCollection services) where T : class => 
            services.AddTransient<ISplashScreenService, SplashScreenService<T>>();
    }
}
