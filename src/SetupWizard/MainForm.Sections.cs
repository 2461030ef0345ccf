using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Velneto.LorsaTix.OS;
using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS.Xml;
using Velneto.LorsaTix.SetupWizard.Resources;
using Velneto.LorsaTix.Wizard;

namespace Velneto.LorsaTix.SetupWizard
{
	public partial class MainForm
	{
		#region Enums
		/// <summary>
		/// The sections in the order they are shown. Initial reads the setup file before any is
		/// shown; the names are also the ids of a setup file's removed sections.
		/// </summary>
		public enum InstallSection
		{
			Initial,
			MediaType,
			InstallType,
			SoftwareEula,
			Software,
			Hardware,
			TestScan,
			Applications,
			Documentation,
			Completed
		}

		/// <summary>
		/// What is left to do when a section's background work has ended: nothing (the section has
		/// already started what comes next), close the form, or show the saved error.
		/// </summary>
		public enum CompletedType
		{
			Ok,
			Close,
			Failed
		}
		#endregion

		public MainForm()
		{
			InitializeComponent();
			_buttonBack.Text = Strings.ButtonBack;
			_buttonCancel.Text = Strings.ButtonCancel;
		}

		#region Form Event Handlers
		private void MainForm_Load(object sender, EventArgs e)
		{
			StartSection(InstallSection.Initial, false, true);
		}

		/// <summary>
		/// Closing before the Completed section counts as a cancel; an error saved before stays.
		/// </summary>
		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (_installSection != InstallSection.Completed)
			{
				WizardData.SetError(new WizardData.WizardError(WizardData.WizardError.Codes.Canceled, Strings.Error_Canceled));
			}
		}

		private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			_scanner.Close();
		}

		private void _buttonBack_Click(object sender, EventArgs e)
		{
			StartSection(_installSection - 1, true, false);
		}

		private void _buttonCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void _buttonNext_Click(object sender, EventArgs e)
		{
			switch (_installSection)
			{
				case InstallSection.MediaType:
					WizardData.IsCd = _choices.IsChecked("MediaCd");
					StartSection(InstallSection.InstallType, false, false);
					break;
				case InstallSection.InstallType:
					// A server install has no scanner here; this computer takes the steps back.
					foreach (InstallSection section in new InstallSection[] { InstallSection.Hardware, InstallSection.TestScan })
					{
						WizardData.RemovedSections.Remove(section);
						if (_choices.IsChecked("InstallServer"))
						{
							WizardData.RemovedSections.Add(section);
						}
					}
					FillSections();
					StartSection(InstallSection.SoftwareEula, false, false);
					break;
				case InstallSection.SoftwareEula:
					if (!_choices.IsChecked("EulaAccept"))
					{
						MessageBox.ShowWarning(this, Strings.EulaDeclined);
						break;
					}
					StartSection(InstallSection.Software, false, false);
					break;
				case InstallSection.TestScan:
					if (_pictureBoxTestScan.Visible)
					{
						StartSection(InstallSection.Applications, false, false);
						break;
					}
					RunWork();
					break;
				case InstallSection.Software:
				case InstallSection.Hardware:
					RunWork();
					break;
				case InstallSection.Applications:
					StartSection(InstallSection.Documentation, false, false);
					break;
				case InstallSection.Documentation:
					SectionCompletedSetStatus(true);
					StartSection(InstallSection.Completed, false, false);
					break;
				case InstallSection.Completed:
					if (WizardData.ErrorCode == WizardData.WizardError.Codes.NoError)
					{
						WizardData.InstallWriteData(SetupWizardXml);
					}
					Close();
					break;
			}
		}

		/// <summary>
		/// A click on a row: the execute rows of Applications and Documentation start their
		/// command in the background; option clicks need nothing here.
		/// </summary>
		private void choice_Click(object sender, EventArgs e)
		{
			if (_installSection == InstallSection.Applications || _installSection == InstallSection.Documentation)
			{
				_executeName = (String)sender;
				RunWork();
			}
		}

		private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			OsLog.WriteDebugMessage("_backgroundWorker_DoWork: " + _installSection.ToString());
			switch (_installSection)
			{
				case InstallSection.Initial:
					WizardData.ReadXml(SetupWizardXml);
					break;
				case InstallSection.Software:
					e.Result = SectionSoftwareDoWork();
					break;
				case InstallSection.Hardware:
					// The scanner may still be starting up, so it is tried again until the wait is over.
					DateTime end = DateTime.Now.AddSeconds(WizardData.HardwareTimeout);
					OsXmlTask.Status status = _scanner.Open();
					while (status != OsXmlTask.Status.Success && DateTime.Now < end)
					{
						Thread.Sleep(1000);
						status = _scanner.Open();
					}
					e.Result = status;
					break;
				case InstallSection.TestScan:
					e.Result = _scanner.ScanImage(ref _testScanImage);
					break;
				case InstallSection.Applications:
				case InstallSection.Documentation:
					e.Result = _choices.Execute(_executeName, Strings.Error_Execute);
					break;
			}
		}
		#endregion

		#region Sections
		/// <summary>
		/// Shows a section, skipping a removed one in the direction of travel; with work set it
		/// also starts the section's background work.
		/// </summary>
		private void StartSection(InstallSection section, bool back, bool work)
		{
			while (IsRemoved(section))
			{
				section = back ? section - 1 : section + 1;
			}
			OsLog.WriteDebugMessage("StartSection: " + section.ToString());
			if (_installSection != InstallSection.Initial)
			{
				_listPanelSections.SetCheckState(_installSection.ToString(), back ? CheckState.Unchecked : CheckState.Checked);
			}
			_installSection = section;
			_listPanelSections.SetCheckState(section.ToString(), CheckState.Indeterminate);

			_labelHeading.Text = Strings.ResourceManager.GetString("Heading" + section.ToString()) ?? "";
			_labelInstructions.Text = Strings.ResourceManager.GetString("Instructions" + section.ToString()) ?? "";
			_textBoxEula.Visible = (section == InstallSection.SoftwareEula);
			_listPanelChoices.Top = _textBoxEula.Visible ? _textBoxEula.Bottom + 8 : _textBoxEula.Top;
			_listPanelChoices.Height = _panelDivider.Top - 8 - _listPanelChoices.Top;
			_pictureBoxTestScan.Visible = false;
			_choices = new WizardChoiceList();
			switch (section)
			{
				case InstallSection.MediaType:
					_choices.AddOption("MediaCd", "MediaCd", WizardData.IsCd);
					_choices.AddOption("MediaWebsite", "MediaWebsite", !WizardData.IsCd);
					break;
				case InstallSection.InstallType:
					bool server = WizardData.IsServer();
					_choices.AddOption("InstallLocal", "InstallLocal", !server);
					_choices.AddOption("InstallServer", "InstallServer", server);
					break;
				case InstallSection.SoftwareEula:
					_textBoxEula.Text = Strings.EulaText;
					_choices.AddOption("EulaAccept", "EulaAccept", false);
					_choices.AddOption("EulaDecline", "EulaDecline", true);
					break;
				case InstallSection.Software:
					if (!WizardData.IsCd)
					{
						_labelInstructions.Text = Strings.InstructionsSoftwareWebsite;
					}
					break;
				case InstallSection.TestScan:
					_labelInstructions.Text = String.Format(Strings.InstructionsTestScan, WizardData.SettingModelNumber, WizardData.SettingSerialNumber);
					break;
				case InstallSection.Applications:
					_choices.AddExecute("ApplicationsWebsite", WizardData.ApplicationWebsite);
					break;
				case InstallSection.Documentation:
					_choices.AddExecute("DocumentationTroubleshooting", WizardData.TroubleshootingWebsite);
					_choices.AddExecute("DocumentationSoftware", WizardData.SoftwareWebsite);
					break;
				case InstallSection.Completed:
					_labelInstructions.Text = _completedStatus;
					break;
			}
			_choices.FillPanel(_listPanelChoices, choice_Click);
			UpdateButtons();
			if (work)
			{
				RunWork();
			}
		}

		/// <summary>
		/// Sets what the Completed section shows: success, or the saved error's code.
		/// </summary>
		private void SectionCompletedSetStatus(bool ok)
		{
			_completedStatus = ok ? Strings.CompletedSuccess : String.Format(Strings.CompletedFailed, (int)WizardData.ErrorCode);
		}

		private CompletedType SectionInitialRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			WizardData.WizardError error = WizardXml.GetError();
			if (error != null)
			{
				MessageBox.ShowError(this, error.Text);
				WizardData.SetError(error);
				return CompletedType.Close;
			}
			Text = (WizardData.Title + " " + WizardData.TitleVrs).Trim();
			_sections = new WizardChoiceList(WizardData.ControlItem.Sections);
			for (InstallSection section = InstallSection.MediaType; section <= InstallSection.Completed; section++)
			{
				_sections.AddChoice(section, "Section" + section.ToString(), false);
			}
			FillSections();
			_panelMain.Visible = true;
			StartSection(InstallSection.MediaType, false, false);
			return CompletedType.Ok;
		}

		private CompletedType SectionSoftwareRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			WizardData.WizardError error = (WizardData.WizardError)e.Result;
			if (error.Code == WizardData.WizardError.Codes.NoError)
			{
				StartSection(InstallSection.Hardware, false, false);
				return CompletedType.Ok;
			}
			if (error.IsRetryCancel)
			{
				return SectionError(error, InstallSection.Hardware);
			}
			WizardData.SetError(error);
			return CompletedType.Failed;
		}

		private CompletedType SectionHardwareRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			switch ((OsXmlTask.Status)e.Result)
			{
				case OsXmlTask.Status.Success:
					StartSection(InstallSection.TestScan, false, false);
					return CompletedType.Ok;
				case OsXmlTask.Status.Busy:
					return SectionError(new WizardData.WizardError(WizardData.WizardError.Codes.ScannerBusy, Strings.Error_ScannerBusy), InstallSection.TestScan);
				default:
					return SectionError(new WizardData.WizardError(WizardData.WizardError.Codes.ScannerNotFound, Strings.Error_ScannerNotFound), InstallSection.TestScan);
			}
		}

		private CompletedType SectionTestScanRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			switch ((OsXmlTask.Status)e.Result)
			{
				case OsXmlTask.Status.Success:
					// A copy is shown, so the scanned file is not kept open.
					using (Image image = Image.FromFile(_testScanImage))
					{
						_pictureBoxTestScan.Image = new Bitmap(image);
					}
					_pictureBoxTestScan.Visible = true;
					_labelInstructions.Text = Strings.InstructionsTestScanDone;
					UpdateButtons();
					return CompletedType.Ok;
				case OsXmlTask.Status.NoMedia:
					return SectionError(new WizardData.WizardError(WizardData.WizardError.Codes.ScanNoMedia, Strings.Error_ScanNoMedia), InstallSection.Applications);
				default:
					return SectionError(new WizardData.WizardError(WizardData.WizardError.Codes.ScanFailed, Strings.Error_ScanFailed), InstallSection.Applications);
			}
		}

		/// <summary>
		/// A row's command has ended; its error, if any, is shown and the section stays.
		/// </summary>
		private CompletedType SectionApplicationsRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			String error = (String)e.Result;
			if (!String.IsNullOrEmpty(error))
			{
				MessageBox.ShowError(this, error);
			}
			UpdateButtons();
			return CompletedType.Ok;
		}

		private CompletedType SectionDocumentationRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			return SectionApplicationsRunWorkerCompleted(sender, e);
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Runs the installer from the disc's manufacturer folder and waits for it, or opens the
		/// software website; the installer's exit code is the error code.
		/// </summary>
		private WizardData.WizardError SectionSoftwareDoWork()
		{
			try
			{
				if (!WizardData.IsCd)
				{
					Process.Start(WizardData.SoftwareWebsite);
					return new WizardData.WizardError(WizardData.WizardError.Codes.NoError, "");
				}
				String setup = Path.Combine(Path.Combine(AppFolder, WizardData.MfgDir), "setup.exe");
				if (!File.Exists(setup))
				{
					// The error list names a file once per run, so a retry builds the same error itself.
					WizardXml.AddError(setup);
					return WizardXml.GetError() ?? new WizardData.WizardError(WizardData.WizardError.Codes.MissingFile, Strings.Error_InstallFile, OsFile.PathSplit(setup));
				}
				OsLog.WriteMessage("run installer: " + setup);
				using (Process process = Process.Start(new ProcessStartInfo(setup) { UseShellExecute = false }))
				{
					process.WaitForExit();
					OsLog.WriteMessage("installer exit code: " + process.ExitCode.ToString());
					return new WizardData.WizardError((WizardData.WizardError.Codes)process.ExitCode, Strings.Error_Software, process.ExitCode.ToString());
				}
			}
			catch (Exception x)
			{
				OsLog.WriteMessage("software install failed: " + x.Message);
				return new WizardData.WizardError(WizardData.WizardError.Codes.SoftwareGeneral, Strings.Error_Software, x.Message);
			}
		}

		/// <summary>
		/// Asks what to do about an error with the buttons its code calls for: Retry runs the
		/// section's work again, Ignore goes on to the next section, anything else saves the error.
		/// </summary>
		private CompletedType SectionError(WizardData.WizardError error, InstallSection next)
		{
			MessageBoxButtons buttons = error.IsAbortRetryIgnore ? MessageBoxButtons.AbortRetryIgnore
				: (error.IsRetryCancel ? MessageBoxButtons.RetryCancel : MessageBoxButtons.OK);
			String troubleshooting = WizardData.TroubleshootingWebsite;
			DialogResult result = String.IsNullOrEmpty(troubleshooting)
				? MessageBox.ShowError(this, error.Text, DialogResult.Cancel, buttons)
				: MessageBox.ShowErrorLink(this, error.Text, Strings.TroubleshootingLink, troubleshooting, DialogResult.Cancel, buttons);
			switch (result)
			{
				case DialogResult.Retry:
					StartSection(_installSection, false, true);
					return CompletedType.Ok;
				case DialogResult.Ignore:
					StartSection(next, false, false);
					return CompletedType.Ok;
			}
			WizardData.SetError(error);
			return CompletedType.Failed;
		}

		/// <summary>
		/// Shows one step a section that is not removed, the finished ones checked.
		/// </summary>
		private void FillSections()
		{
			for (InstallSection section = InstallSection.MediaType; section <= InstallSection.Completed; section++)
			{
				_sections.Visible(section, !IsRemoved(section));
			}
			_sections.FillPanel(_listPanelSections);
			for (InstallSection section = InstallSection.MediaType; section < _installSection; section++)
			{
				_listPanelSections.SetCheckState(section.ToString(), CheckState.Checked);
			}
		}

		/// <summary>
		/// The Completed section is always shown.
		/// </summary>
		private static bool IsRemoved(InstallSection section)
		{
			return section != InstallSection.Completed && WizardData.RemovedSections.Contains(section);
		}

		private void UpdateButtons()
		{
			InstallSection previous = _installSection - 1;
			while (IsRemoved(previous))
			{
				previous--;
			}
			_buttonBack.Enabled = previous > InstallSection.Initial && _installSection < InstallSection.Completed;
			_buttonNext.Enabled = true;
			_buttonNext.Text = _installSection == InstallSection.Completed ? Strings.ButtonFinish : Strings.ButtonNext;
			_buttonCancel.Enabled = _installSection != InstallSection.Completed;
			_listPanelChoices.Enabled = true;
		}

		/// <summary>
		/// Starts the current section's background work; the buttons stay off until it ends.
		/// </summary>
		private void RunWork()
		{
			Helper.WaitCursor = true;
			_buttonBack.Enabled = _buttonNext.Enabled = _buttonCancel.Enabled = false;
			_listPanelChoices.Enabled = false;
			_backgroundWorker.RunWorkerAsync();
		}
		#endregion

		#region Private Members
		private static readonly String AppFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
		private static readonly String SetupWizardXml = Path.Combine(AppFolder, WizardData.XmlFile);

		private InstallSection _installSection = InstallSection.Initial;
		private WizardChoiceList _sections;
		private WizardChoiceList _choices;
		private String _executeName;
		private String _completedStatus = "";
		private String _testScanImage;
		private WizardScanner _scanner = new WizardScanner();
		#endregion
	}
}
