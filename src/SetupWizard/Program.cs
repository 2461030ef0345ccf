using System;
using System.Windows.Forms;
using Velneto.LorsaTix.OS;
using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.SetupWizard
{
	public static class Program
	{
		public static MainForm _mainForm = null;
		public static bool _forceServerInstall = false;
		public static bool _forceNoServerInstall = false;

		/// <summary>
		/// SetupWizard.exe [/server | /noserver]: the switches decide the install type over the
		/// setup file's installed copy and the server check. The exit code is the wizard's
		/// WizardData.ErrorCode, for whoever called the wizard.
		/// </summary>
		[STAThread]
		public static int Main(string[] args)
		{
			foreach (string arg in args)
			{
				switch (arg.ToLowerInvariant())
				{
					case "/server":
						_forceServerInstall = true;
						break;
					case "/noserver":
						_forceNoServerInstall = true;
						break;
				}
			}
			OsLog.Setup(OsCfg.GetLogFile("setupwizard.log", true), true, null, true, true);
			OsLog.WriteMessage("SetupWizard started: " + String.Join(" ", args));

			Application.EnableVisualStyles();
			_mainForm = new MainForm();
			Application.Run(_mainForm);

			OsLog.WriteMessage("SetupWizard ended: " + WizardData.ErrorCode.ToString());
			OsLog.Close(true);
			return (int)WizardData.ErrorCode;
		}
	}
}
