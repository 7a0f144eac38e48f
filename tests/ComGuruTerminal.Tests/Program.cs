using Oblafen.Applications.Settings;

namespace ComGuruTerminal.Tests;

/// <summary>
/// The test assembly run as a program gives a test a fresh process, which has loaded no assembly
/// the settings file names: it prints the type of stored setting args[2] of section args[1] in
/// settings file args[0].
/// </summary>
public static class Program
{
    public static void Main(string[] args) =>
        Console.Write(new JsonSettingService().LoadSettingSection(args[0], args[1])[args[2]].Value.GetType().FullName);
}
