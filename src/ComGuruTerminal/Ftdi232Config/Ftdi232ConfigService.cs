/*
 * Implements IFtdi232ConfigService, whose WriteConfig backs the view model's write command.
 */
using System;

namespace ComGuruTerminal.Ftdi232Config
{
    internal class Ftdi232ConfigService : IFtdi232ConfigService
    {
        public void WriteConfig() => throw new NotImplementedException();
    }
}
