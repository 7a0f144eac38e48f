using System;
using System.Threading;
using System.Threading.Tasks;

namespace Oblafen.Applications
{
    /// <summary>
    /// Services report preload failures by throwing PreLoadingException from Preload; others stop
    /// the preload sequence.
    /// </summary>
    public interface IPreLoadable : IObservable<PreLoadingException>
    {
        /// <summary>
        /// Method to preload service.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token to cancel preloading of service. </param>
        Task Preload(CancellationToken cancellationToken);
    }
}
