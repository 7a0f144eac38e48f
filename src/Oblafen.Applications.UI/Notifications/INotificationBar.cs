/*
 * Contract for a surface that creates notifications and later removes them.
 */
namespace Oblafen.Applications.UI.Notifications;

public interface INotificationBar
{
   INotification Notify(Icon icon, string message, bool isCancellable, TimeSpan duration);
   void RemoveNotification(INotification notification);
}
