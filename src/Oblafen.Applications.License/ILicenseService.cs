/*
 * Contract for getting and inspecting a license: async calls check a stored license or request a
 * user or trial license, each returning a ValidationResult, while properties and a bool observable
 * expose the resulting state.
 */
using Oblafen.License;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Oblafen.Applications.License
{
    public interface ILicenseService : IObservable<bool>
    {
        DateTime ExpirationDate { get; }

        bool IsExpired { get; }

        bool IsLicensed { get; }

        bool IsTrial { get; }

        string LicenseInfo { get; }

        string LicenseWarning { get; }

        Task<ValidationResult> IsLocalLicenseValid(CancellationToken cancellationToken);

        Task<ValidationResult> RequestLicense(string userId, CancellationToken cancellationToken);

        Task<ValidationResult> RequestTrialLicense(CancellationToken cancellationToken);
    }
}
