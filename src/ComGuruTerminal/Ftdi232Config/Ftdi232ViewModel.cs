/*
 * Exposes WriteConfigCommand, a lazily created command that calls WriteConfig on the service
 * passed to the constructor.
 */
using Oblafen.Log;
using System;
using System.Windows.Input;

namespace ComGuruTerminal.Ftdi232Config
{
    internal class Ftdi232ViewModel
    {
        private readonly IFtdi232ConfigService ftdi232ConfigService;
        private readonly ILogger logger;

        public Ftdi232ViewModel(IFtdi232ConfigService ftdi232ConfigService)
        {
            this.ftdi232ConfigService = ftdi232ConfigService;
            logger = LoggerFactory.GetLogger<Ftdi232ViewModel>();
            // The method group is bound to that service instance when the view model is
            // constructed.
            writeConfigCommand = LazyCommandFactory.Create(ftdi232ConfigService.WriteConfig);
        }

        private readonly Lazy<ICommand> writeConfigCommand;

        public ICommand WriteConfigCommand => writeConfigCommand.Value;
    }
}
