/*
 * License service contract that also publishes bool updates and reports whether connecting is
 * allowed.
 */
using System;
using Oblafen.Applications.License;

namespace TerminalCommons.Licenses
{
	public interface ILicenseServiceForTerminal : ILicenseService, IObservable<bool>
	{
		bool ConnectButtonEnabled { get; }
	}
}
