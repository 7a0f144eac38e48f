using Microsoft.Extensions.DependencyInjection;

namespace CommonNet.DependencyInjection
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Registers one shared <typeparamref name="TImpl"/> under both services. The second is
        /// resolved through the first, so <typeparamref name="TService2"/> may be
        /// <typeparamref name="TImpl"/> itself.
        /// </summary>
        public static IServiceCollection AddSingleton<TService1, TService2, TImpl>(this IServiceCollection services)
            where TService1 : class
            where TService2 : class
            where TImpl : class, TService1, TService2
        {
            return services
                .AddSingleton<TService1, TImpl>()
                .AddSingleton<TService2>(provider => (TImpl)provider.GetRequiredService<TService1>());
        }
    }
}
