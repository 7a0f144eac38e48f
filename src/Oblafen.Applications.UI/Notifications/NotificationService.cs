/*
 * Static entry point for notifications. Each helper picks an icon, a cancellable flag and a
 * duration, then forwards to whichever INotificationBar was registered last. Until a bar
 * registers, a null bar traces a warning and returns an inert notification, so early calls do not
 * fail.
 */
using System.Diagnostics;
using System.Windows.Threading;

namespace Oblafen.Applications.UI.Notifications;

public class NotificationService
{
   /// <summary>
   /// Starts as the null bar. RegisterNotificationBar replaces it, and the last registration wins.
   /// </summary>
   private static INotificationBar notificationBar = new NullNotificationBar();
   
   /// <summary>
   /// Lifetime of the non-persistent Error, Info and Warning notifications, read on each call.
   /// </summary>
   public static TimeSpan Duration { get; set; } = TimeSpan.FromSeconds(3);
   
   public static INotification Error(string message)
   {
      return notificationBar.Notify(Icon.Error, message, false, Duration);
   }


   /// <summary>
   /// Persistent variants set the cancellable flag and pass Timeout.InfiniteTimeSpan instead of
   /// Duration.
   /// </summary>
   public static INotification ErrorPersistent(string message)
   {
      return notificationBar.Notify(Icon.Error, message, true, Timeout.InfiniteTimeSpan);
   }


   public static INotification Info(string message)
   {
      return notificationBar.Notify(Icon.Info, message, false, Duration);
   }

   public static INotification InfoPersistent(string message)
   {
      return notificationBar.Notify(Icon.Info, message, true, Timeout.InfiniteTimeSpan);
   }

   /// <summary>
   /// Uses an infinite duration but is not cancellable. ProgressCancellable differs only in that
   /// flag.
   /// </summary>
   public static INotification Progress(string message)
   {
      return notificationBar.Notify(Icon.Progress, message, false, Timeout.InfiniteTimeSpan);
   }


   public static INotification ProgressCancellable(string message)
   {
      return notificationBar.Notify(Icon.Progress, message, true, Timeout.InfiniteTimeSpan);
   }


   public static void RegisterNotificationBar(INotificationBar notificationBar)
   {
      NotificationService.notificationBar = notificationBar;
   }


   public static INotification Warning(string message)
   {
      return notificationBar.Notify(Icon.Warning, message, false, Duration);
   }


   public static INotification WarningPersistent(string message)
   {
      return notificationBar.Notify(Icon.Warning, message, true, Timeout.InfiniteTimeSpan);
   }
   
   /// <summary>
   /// Inert result from the null bar: the token is CancellationToken.None, both flags stay false,
   /// and Close and Dispose do nothing.
   /// </summary>
   private class NullNotification : INotification
   {
      public CancellationToken CancellationToken { get; } = CancellationToken.None;
      
      public bool IsCancellable { get; }
      
      public bool IsShown { get; }


      public void Dispose()
      {
      }

      public void Close()
      {
      }
   }
   
   private class NullNotificationBar : INotificationBar
   {
      public INotification Notify(Icon icon, string message, bool isCancellable, TimeSpan duration)
      {
         System.Diagnostics.Trace.TraceWarning($"Attempted to show notification without registered NotificationBar.");
         
         return new NullNotification();
      }

      public void RemoveNotification(INotification notification)
      {
      }
   }
}
