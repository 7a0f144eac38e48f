/*
 * Contract for a shown notification that callers can close, dispose and query for cancellation.
 */
using System.Threading;

namespace Oblafen.Applications.UI.Notifications;

public interface INotification : IDisposable
{
   public CancellationToken CancellationToken { get; }
   
   public bool IsCancellable { get; }
   
   public bool IsShown { get; }
   
   void Close();
}
