/*
 * WPF user control that keeps notifications in an observable collection and registers itself with
 * NotificationService when built. Because registration overwrites the previous bar, the static
 * helpers route to the most recently built one.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Oblafen.Async.Windows;

namespace Oblafen.Applications.UI.Notifications;

public partial class NotificationBar : UserControl, INotificationBar
{
   public ObservableCollection<INotification> Notifications { get; } = [];
   
   public NotificationBar()
   {
      InitializeComponent();
      NotificationService.RegisterNotificationBar(this);
   }

   public INotification Notify(Icon icon, string message, bool isCancellable, TimeSpan duration)
   {
      var notification = new Notification(icon, message, isCancellable, duration, this);
      
      Invoker.Invoke(() => Notifications.Add(notification));

      // Show is called only after the notification has been added to the collection.
      notification.Show();

      return notification;
   }


   public void RemoveNotification(INotification notification)
   {
      Invoker.Invoke(() => Notifications.Remove(notification));
   }
}
