/*
 * Reports a permanent freeware license. Every property is a constant. Each request returns an
 * already completed, successful Standard ValidationResult that expires at DateTime.MaxValue and
 * carries the application name. Subscribers get the latest value of a BehaviorSubject that starts
 * at true, and nothing here publishes another value.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Oblafen.Applications;
using Oblafen.Applications.License;
using Oblafen.License;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Subjects;

namespace TerminalCommons.Licenses
{
	public class LicenseServiceForTerminal : ILicenseServiceForTerminal
	{
		public LicenseServiceForTerminal(IApplicationInfo applicationInfo)
		{
			this.applicationInfo = applicationInfo;
			// A BehaviorSubject replays its latest value, so each new subscriber receives true at
			// once.
			licenseChanged = new BehaviorSubject<bool>(true);
		}

		public bool ConnectButtonEnabled => true;

		/// <summary>
		/// DateTime.MaxValue stands for no expiry, consistent with IsExpired being false.
		/// </summary>
		public DateTime ExpirationDate => DateTime.MaxValue;

		public bool IsExpired => false;

		public bool IsLicensed => true;

		public bool IsTrial => false;

		public string LicenseInfo => "Freeware License";

		public string LicenseWarning => "Freeware License";

		/// <summary>
		/// The cancellation token is not used, and the result is built synchronously.
		/// </summary>
		public Task<ValidationResult> IsLocalLicenseValid(CancellationToken cancellationToken) => Task.FromResult(new ValidationResult(true, string.Empty, new MatchCollection(), new ParameterCollection(), LicenseType.Standard, DateTime.MaxValue, "Anyone", applicationInfo.Name));

		/// <summary>
		/// The given user id goes into the result where the other requests put "Anyone".
		/// </summary>
		public Task<ValidationResult> RequestLicense(string userId, CancellationToken cancellationToken) => Task.FromResult(new ValidationResult(true, string.Empty, new MatchCollection(), new ParameterCollection(), LicenseType.Standard, DateTime.MaxValue, userId, applicationInfo.Name));

		public Task<ValidationResult> RequestTrialLicense(CancellationToken cancellationToken) => Task.FromResult(new ValidationResult(true, string.Empty, new MatchCollection(), new ParameterCollection(), LicenseType.Standard, DateTime.MaxValue, "Anyone", applicationInfo.Name));

		public IDisposable Subscribe(IObserver<bool> observer)
		{
			return licenseChanged.Subscribe(observer);
		}
		private readonly IApplicationInfo applicationInfo;
		private readonly BehaviorSubject<bool> licenseChanged;
	}
}
