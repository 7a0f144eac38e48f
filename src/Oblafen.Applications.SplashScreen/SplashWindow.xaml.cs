/*
 * Shows a splash window while preload tasks and an update check run, then returns a SplashResult
 * based on how they finish or which button the user clicks. ShowAsync waits for all the tasks. If
 * no update is found, it completes the shared TaskCompletionSource itself. If an update is found,
 * it clears IsLoading and waits for the Skip, Update or Close button handler to complete it.
 * Property setters raise PropertyChanged so the XAML bindings, whose source is this window,
 * refresh.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Oblafen.Applications.SplashScreen;

/// <summary>
/// Interaction logic for SplashWindow.xaml
/// </summary>
public partial class SplashWindow : Window, System.ComponentModel.INotifyPropertyChanged
{
    private bool allowUpdateSkip = false;
    public bool AllowUpdateSkip
    {
        get => allowUpdateSkip;
        set
        {
            allowUpdateSkip = value;
            NotifyPropertyChanged();
        }
    }

    /// <summary>
    /// Only the first TrySetResult takes effect, so later clicks or a late NoUpdateAvailable are
    /// ignored.
    /// </summary>
    private readonly TaskCompletionSource<SplashResult> taskCompletionSource = new TaskCompletionSource<SplashResult>();

    public ApplicationInfo ApplicationInfo { get; set; }


    private bool isLoading = true;
    public bool IsLoading
    {
        get => isLoading;
        set
        {
            isLoading = value;
            NotifyPropertyChanged();
        }
    }


    private string loadingText = "Loading...";
    public string LoadingText
    {
        get => loadingText;
        private set
        {
            loadingText = value;
            NotifyPropertyChanged();
        }
    }

    private CancellationTokenSource? loadCancelation = null;
    private bool updateAvailable = false;

    public SplashWindow(ApplicationInfo applicationInfo)
    {
        WindowStartupLocation = WindowStartupLocation.CenterScreen;
        ApplicationInfo = applicationInfo;
        // Bindings in the XAML use this window's own properties as their source.
        DataContext = this;
        InitializeComponent();
    }

    public void SetText(string text)
    {
        LoadingText = text;
    }

    public async Task<SplashResult> ShowAsync(bool allowUpdateSkip, Task<bool> updateTask, CancellationTokenSource cancellationTokenSource, params Task[] preloadTasks)
    {
        AllowUpdateSkip = allowUpdateSkip;
        loadCancelation = cancellationTokenSource;
        Show();

        // Reading task.Result rethrows if updateTask faulted or was cancelled, so that failure
        // reaches the catch below and yields ShutdownRequested.
        var updateCheckTask = updateTask.ContinueWith((task) => updateAvailable = task.Result);

        try
        {
            await Task.WhenAll(preloadTasks.Append(updateCheckTask));

            if (updateAvailable)
                IsLoading = false;
            else
                taskCompletionSource.TrySetResult(SplashResult.NoUpdateAvailable);

            // With an update available, this waits here until a button handler sets the result.
            var splashResult = await taskCompletionSource.Task;

            Close();
            return splashResult;
        }
        catch
        {
            Close();
            return SplashResult.ShutdownRequested;
        }
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
        // Cancels the caller's loading work. If this runs before loading finishes,
        // ShutdownRequested wins over the later NoUpdateAvailable.
        loadCancelation?.Cancel();
        taskCompletionSource.TrySetResult(SplashResult.ShutdownRequested);
    }

    public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

    private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
    {
        PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }

    private void SkipButton_Click(object sender, RoutedEventArgs e)
    {
        taskCompletionSource.TrySetResult(SplashResult.UpdateSkipped);
    }

    private void UpdateButton_Click(object sender, RoutedEventArgs e)
    {
        taskCompletionSource.TrySetResult(SplashResult.UpdateRequested);
    }

    private void Window_MouseDown(object sender, MouseButtonEventArgs e)
    {
        // Pressing the left button anywhere on the window lets the user drag it.
        if(e.ChangedButton == MouseButton.Left)
            DragMove();
    }
}
