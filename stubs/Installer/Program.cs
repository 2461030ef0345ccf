// Stand-in for the scanner software's installer (setup.exe), a host program that is not part of
// this project. It installs nothing: it only ends with the exit code that the environment variable
// SETUPWIZARD_INSTALLER_EXIT names (0 when it is not set), which the wizard reads as a
// WizardData.WizardError.Codes value.
using System;

static class Program
{
    static int Main()
    {
        int code;
        int.TryParse(Environment.GetEnvironmentVariable("SETUPWIZARD_INSTALLER_EXIT"), out code);
        Console.WriteLine("setup.exe stand-in: exit code " + code);
        return code;
    }
}
