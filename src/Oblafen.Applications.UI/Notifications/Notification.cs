/*
 * A notification with an icon, a message and a cancellable flag, which raises property-change
 * events as it appears and disappears. Show sets IsShown, then waits for the duration or until
 * Close or Dispose cancels the shared token. It then clears IsShown, waits one more second and
 * asks the notification bar to remove it. Close may come before or during Show: a token that is
 * already cancelled ends the wait at once.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Oblafen.Applications.UI.Notifications;

public class Notification : INotifyPropertyChanged, INotification, System.IDisposable
{
    private readonly System.TimeSpan duration;
    private readonly INotificationBar notificationBar;
    /// <summary>
    /// Shared by Close, Dispose and Show; cancelling it only shortens the display wait and never
    /// stops the removal that follows.
    /// </summary>
    private readonly CancellationTokenSource cts = new();

    private Icon icon;
    private bool isCancellable;
    private bool isShown;

    public Notification(
        Icon icon,
        string message,
        bool isCancellable,
        System.TimeSpan duration,
        INotificationBar notificationBar)
    {
        this.Icon = icon;
        this.Message = message;
        this.IsCancellable = isCancellable;
        this.duration = duration;
        this.notificationBar = notificationBar;
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    public CancellationToken CancellationToken => cts.Token;

    public Icon Icon
    {
        get => icon;
        private set
        {
            icon = value;
            this.OnPropertyChanged();
        }
    }

    public bool IsCancellable
    {
        get => isCancellable;
        private set
        {
            isCancellable = value;
            this.OnPropertyChanged();
        }
    }

    public bool IsShown
    {
        get => isShown;
        private set
        {
            isShown = value;
            this.OnPropertyChanged();
        }
    }

    /// <summary>
    /// Unlike the other properties, Message raises no PropertyChanged, so a view reads it only
    /// once.
    /// </summary>
    public string? Message { get; private set; }

    public void Close()
    {
        cts.Cancel();
    }

    public void Dispose()
    {
        this.Close();
        System.GC.SuppressFinalize(this);
    }

    public async Task Show()
    {
        this.IsShown = true;

        try
        {
            // Close or Dispose makes this await throw TaskCanceledException; catching it lets the
            // hide-and-remove steps still run.
            await Task.Delay(duration, cts.Token);
        }
        catch (TaskCanceledException)
        {
            // Do nothing
        }

        this.IsShown = false;

        // Uses CancellationToken.None, so Close cannot skip this second; the notification stays in
        // the bar with IsShown false for that time before removal.
        await Task.Delay(System.TimeSpan.FromSeconds(1), CancellationToken.None);

        this.notificationBar.RemoveNotification(this);
    }

    /// <summary>
    /// CallerMemberName fills propertyName with the calling setter's property, e.g. "IsShown" from
    /// IsShown's setter.
    /// </summary>
    private void OnPropertyChanged([CallerMemberName] string propertyName = "")
    {
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
