using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Oblafen.Applications.SplashScreen
{
    /// <summary>
    /// Generic Splash screen.
    /// </summary>
    /// <remarks>
    /// If you coming from pre-v5 design, check for <see cref="SplashScreenService{T}"/>
    /// </remarks>
    public static class Splash
    {
        /// <summary>
        /// Show a windows spalsh screen to user.
        /// </summary>
        /// <param name="applicationInfo">Application info.</param>
        /// <param name="allowUpdateSkip">Whether update can be skip.</param>
        /// <param name="updateTask">Optional update check. Will always skip if <see cref="Task{TResult}.Result"/> return false.</param>
        /// <param name="preloadTasks">List of optional preload tasks. Method will not continue until these are completed.</param>
        /// <returns></returns>
        /// <remarks>
        /// This method is useful for show only <see cref="Splash"/> if you plan on check for update yourself OR you cannot use a service like  <see cref="SplashScreenService{T}"/>
        /// </remarks>
        public static Task<SplashResult> Show(ApplicationInfo applicationInfo, bool allowUpdateSkip, Task<bool> updateTask, CancellationTokenSource cancellationTokenSource, params Task[] preloadTasks) => new SplashWindow(applicationInfo).ShowAsync(allowUpdateSkip, updateTask, cancellationTokenSource, preloadTasks);
    }
}
