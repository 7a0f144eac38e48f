using System.Reactive.Disposables;
using Oblafen.Applications;
using Oblafen.Ftdi;
using Oblafen.Log;
using Oblafen.Log.Toast;

namespace ComGuruTerminal.Devices;

/// <summary>
/// Checks while preloading that the FTDI D2XX library loads and logs its version. A missing
/// library is no preload failure: the other devices still work, so only a warning is shown.
/// </summary>
public sealed class FTDIDriversCheckService : IPreLoadable
{
    private readonly ILogger logger = LoggerFactory.GetLogger<FTDIDriversCheckService>();

    public Task Preload(CancellationToken cancellationToken)
    {
        try
        {
            logger.Information("FTDI D2XX library version {0}.", FtdiWrapper.GetLibraryVersion());
        }
        catch (Exception ex)
        {
            logger.ToastWarning("FTDI drivers not found.", "FTDI devices cannot be used: " + ex.Message);
        }

        return Task.CompletedTask;
    }

    public IDisposable Subscribe(IObserver<PreLoadingException> observer) => Disposable.Empty;
}
