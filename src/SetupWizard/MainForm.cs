/*
 * Handles the end of each background job in the setup wizard. The current install section chooses
 * which section handler judges the outcome. That handler's verdict decides whether the form
 * closes, jumps to the Completed section with a failed status, or stays as it is. Disposal
 * releases the designer's components.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.ComponentModel;
using System.Management;
using System.ServiceProcess;
using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.Wizard;

namespace Velneto.LorsaTix.SetupWizard
{
	public partial class MainForm : Form
	{
		#region Custom Event Handlers
		private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Sections with no background work keep this Ok value, so nothing further happens for
			// them.
			CompletedType completed = CompletedType.Ok;
			OsLog.WriteDebugMessage("_backgroundWorker_RunWorkerCompleted: " + _installSection.ToString());
			Helper.WaitCursor = false;

			switch (_installSection)
			{
				default:
					// An InstallSection value with no case here throws rather than being silently
					// ignored.
					throw new InvalidEnumArgumentException("MainForm: RunWorkerComplete() missing case statement");

				case InstallSection.Initial:
					completed = SectionInitialRunWorkerCompleted(sender, e);
					break;
				case InstallSection.Software:
					completed = SectionSoftwareRunWorkerCompleted(sender, e);
					break;
				case InstallSection.Hardware:
					completed = SectionHardwareRunWorkerCompleted(sender, e);
					break;
				case InstallSection.TestScan:
					completed = SectionTestScanRunWorkerCompleted(sender, e);
					break;
				case InstallSection.Applications:
					completed = SectionApplicationsRunWorkerCompleted(sender, e);
					break;
				case InstallSection.Documentation:
					completed = SectionDocumentationRunWorkerCompleted(sender, e);
					break;
				case InstallSection.MediaType:
				case InstallSection.InstallType:
				case InstallSection.SoftwareEula:
				case InstallSection.Completed:
					break;
			}

			switch (completed)
			{
				default:
					throw new InvalidEnumArgumentException("MainForm: _backgroundWorker_RunWorkerCompleted() missing case statement");

				case CompletedType.Close:
					Close();
					break;
				case CompletedType.Failed:
					SectionCompletedSetStatus(false);
					// On failure, any remaining sections are skipped and the wizard goes straight
					// to Completed.
					StartSection(InstallSection.Completed, false, false);
					break;
				case CompletedType.Ok:
					break;
			}
		}
		#endregion // Custom Event Handlers

		#region Public/Protected Methods
		protected override void Dispose(bool disposing)
		{
			// The components field may be null when the designer created no components.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion // Public/Protected Methods
	}
}
