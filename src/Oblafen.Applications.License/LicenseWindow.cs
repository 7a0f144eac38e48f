/*
 * ShowAsync shows the window and waits until a button completes a shared TaskCompletionSource with
 * a ValidationResult, then closes it. The trial and sign-in buttons call the license service with
 * a 5-second token and complete only when the service then reports the matching license kind. The
 * no-license button completes with an unverified result. Closing is blocked until a result exists,
 * except through the close button, which shuts the application down.
 */
using Oblafen.Applications.UI;
using Oblafen.Applications.UI.Notifications;
using Oblafen.License;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Oblafen.Applications.License
{
    public partial class LicenseWindow : DarkWindow, INotifyPropertyChanged
    {
        public static readonly DependencyProperty IsNoLicenseEnabledProperty =
            DependencyProperty.Register(nameof(IsNoLicenseEnabled), typeof(bool), typeof(LicenseWindow), new PropertyMetadata(false));

        /// <summary>
        /// Defaults to true and is set to false after a failed trial request.
        /// </summary>
        public static readonly DependencyProperty IsTrialEnabledProperty =
            DependencyProperty.Register(nameof(IsTrialEnabled), typeof(bool), typeof(LicenseWindow), new PropertyMetadata(true));

        private readonly string appId;

        private readonly ILicenseService licenseService;

        /// <summary>
        /// Cleared while a license request runs and raises PropertyChanged on each change.
        /// </summary>
        private bool idle = true;

        /// <summary>
        /// Lets OnClosing allow the close and is set only right before a deliberate Close.
        /// </summary>
        private bool isFinished = false;

        /// <summary>
        /// Created anew by each ShowAsync call and null until then.
        /// </summary>
        private TaskCompletionSource<ValidationResult> licenseCompletion;

        private string userId = string.Empty;

        public LicenseWindow(ILicenseService licenseService, string appId)
        {
            this.licenseService = licenseService;
            // Set before InitializeComponent so XAML bindings resolve against this window's own
            // properties.
            this.DataContext = this;

            InitializeComponent();
            this.appId = appId;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool Idle
        {
            get => idle;
            set
            {
                idle = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsNoLicenseEnabled
        {
            get => (bool)GetValue(IsNoLicenseEnabledProperty);
            set => SetValue(IsNoLicenseEnabledProperty, value);
        }

        public bool IsTrialEnabled
        {
            get => (bool)GetValue(IsTrialEnabledProperty);
            set => SetValue(IsTrialEnabledProperty, value);
        }

        public string UserId
        {
            get => userId;

            set
            {
                userId = value;
                NotifyPropertyChanged();
            }
        }

        public async Task<ValidationResult> ShowAsync()
        {
            licenseCompletion = new TaskCompletionSource<ValidationResult>();
            await Dispatcher.InvokeAsync(Show).Task.ConfigureAwait(true);

            // Completes on the first TrySetResult from a button handler; later results are
            // ignored.
            var result = await licenseCompletion.Task.ConfigureAwait(true);
            // Set before Close so that OnClosing does not cancel it.
            isFinished = true;
            Close();

            return result;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (!isFinished)
            {
                // Blocks any other close, such as the system close button, while ShowAsync is
                // still waiting.
                e.Cancel = true;
            }

            base.OnClosing(e);
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            isFinished = true;
            Close();
            // Ends the whole application instead of producing a result, so licenseCompletion is
            // left unset.
            System.Windows.Application.Current.Shutdown();
        }

        private void ContinueWithoutLicenseClick(object sender, RoutedEventArgs e)
        {
            // Does nothing before ShowAsync has run, because licenseCompletion is still null then.
            licenseCompletion?.TrySetResult(GetNotVerifiedResult());
        }

        private ValidationResult GetNotVerifiedResult()
        {
            // Unverified result with empty collections, a DateTime.MinValue expiry and the
            // window's appId.
            return new ValidationResult(false, "Not verified", new MatchCollection(), new ParameterCollection(), default(LicenseType), DateTime.MinValue, string.Empty, appId);
        }

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private async void RequestTrialClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Idle = false;
                // The progress notification is disposed when the try block ends, even when an
                // exception is thrown.
                using var progressResult = NotificationService.Progress("Processing license request");
                {
                    // The token cancels after 5000 ms, and any exception from the request is
                    // caught and dropped below.
                    var result = await licenseService.RequestTrialLicense(new CancellationTokenSource(5000).Token).ConfigureAwait(true);

                    // Success is read from the service state after the call, not from result; the
                    // service must now report a trial license.
                    if (licenseService.IsLicensed && licenseService.IsTrial)
                    {
                        licenseCompletion?.TrySetResult(result);
                    }
                    else
                    {
                        NotificationService.Error($"Unable to get license due to: {result.SignatureError}");
                        // Prevents further trial attempts after one failed reply.
                        IsTrialEnabled = false;
                    }
                }
            }
            catch (Exception)
            {
                // swallow
            }
            finally
            {
                Idle = true;
            }
        }

        private async void SignInClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Idle = false;
                using var progressResult = NotificationService.Progress("Processing license request");
                {
                    var result = await licenseService.RequestLicense(UserId, new CancellationTokenSource(5000).Token).ConfigureAwait(true);

                    // Sign-in counts only when the service now reports a full, non-trial license.
                    if (licenseService.IsLicensed && !licenseService.IsTrial)
                    {
                        licenseCompletion?.TrySetResult(result);
                    }
                    else
                    {
                        NotificationService.Error($"Unable to get license due to: {result.SignatureError}");
                        // Clears the entered user id so that a failed sign-in starts fresh.
                        UserId = string.Empty;
                    }
                }
            }
            catch (Exception)
            {
                // An exception also clears the user id but shows no error notification.
                UserId = string.Empty;
                // swallow
            }
            finally
            {
                Idle = true;
            }
        }
    }
}
