namespace ComGuruTerminal.Ftdi232Config
{
    /// <summary>
    /// Writes the configuration of an FTDI 232 chip.
    /// </summary>
    public interface IFtdi232ConfigService
    {
        void WriteConfig();
    }
}
