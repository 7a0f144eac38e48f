using Oblafen.Msi;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace Oblafen.Applications.SplashScreen
{
    /// <summary>
    /// Joins <see cref="MsiDeployment{T}"/> to a splash; here because Oblafen.Msi does not know <see cref="SplashResult"/>.
    /// </summary>
    public static class MsiDeploymentExtensions
    {
        /// <summary>
        /// Hands the update check to <paramref name="splash"/>, which asks the user, and updates only
        /// when the user requested it.
        /// </summary>
        public static async Task<SplashResult> CheckAndUpdate<T>(this MsiDeployment<T> deployment, Func<Task<bool>, Task<SplashResult>> splash, CancellationToken cancellationToken)
            where T : class
        {
            var result = await splash(deployment.CheckForUpdate(cancellationToken));
            if (result == SplashResult.UpdateRequested)
            {
                await deployment.Update(cancellationToken);
            }

            return result;
        }
    }
}
