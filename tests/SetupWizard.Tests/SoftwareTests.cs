/*
 * Tests the first sections: the media and install type choices, a licence that must be accepted,
 * and the wizard's answer to the installer's exit code. That code comes from
 * SETUPWIZARD_INSTALLER_EXIT. They also test a missing installer.
 */
using System;
using System.Windows.Forms;
using Velneto.LorsaTix.SetupWizard;
using Xunit;

namespace Velneto.LorsaTix.SetupWizard.Tests
{
	public class SoftwareTests
	{
		[Fact]
		public void TheChoicesSetMediaAndInstallTypeAndTheLicenceMustBeAccepted()
		{
			Wizard.NewRun();
			using (MainForm form = Wizard.Start())
			{
				Wizard.Choose(form, "MediaWebsite");
				Wizard.Click(form, "_buttonNext");
				// NewRun sets IsCd to true, so choosing the website clears it.
				Assert.False(WizardData.IsCd);

				Wizard.Choose(form, "InstallServer");
				Wizard.Click(form, "_buttonNext");
				// A server install removes Hardware and TestScan from the section list.
				Assert.Equal(new[] { MainForm.InstallSection.Hardware, MainForm.InstallSection.TestScan }, WizardData.RemovedSections.ToArray());
				Assert.Equal(new[] { "MediaType", "InstallType", "SoftwareEula", "Software", "Applications", "Documentation", "Completed" },
					Wizard.Rows(form, "_listPanelSections"));

				using (Dialogs dialogs = new Dialogs(DialogResult.OK))
				{
					// Next without a licence choice shows a message and stays on the licence.
					Wizard.Click(form, "_buttonNext");
					Assert.Contains("accept the license", Assert.Single(dialogs.Texts));
				}
				Assert.Equal(new[] { "EulaAccept", "EulaDecline" }, Wizard.Rows(form, "_listPanelChoices"));
				Wizard.Choose(form, "EulaAccept");
				// Choosing accept checks it and leaves decline unchecked.
				Assert.Equal(CheckState.Checked, Wizard.Find<WizardListPanelRadioButton>(form, "EulaAccept").CheckState);
				Assert.Equal(CheckState.Unchecked, Wizard.Find<WizardListPanelRadioButton>(form, "EulaDecline").CheckState);

				// Going back and choosing a local install puts Hardware back in the list.
				Wizard.Click(form, "_buttonBack");
				Wizard.Choose(form, "InstallLocal");
				Wizard.Click(form, "_buttonNext");
				Assert.Empty(WizardData.RemovedSections);
				Assert.Contains("Hardware", Wizard.Rows(form, "_listPanelSections"));
			}
		}

		[Fact]
		public void TheInstallerEndingWellGoesOnToTheScanner()
		{
			Wizard.NewRun();
			using (MainForm form = Wizard.StartToSoftware())
			{
				Wizard.Click(form, "_buttonNext");
				// Exit code 0 goes on to connecting the scanner without an error.
				Assert.Equal("Connect the scanner", Wizard.Heading(form));
				Assert.Equal(WizardData.WizardError.Codes.NoError, WizardData.ErrorCode);
			}
		}

		[Fact]
		public void AnotherExitCodeOfTheInstallerFailsTheSetup()
		{
			Wizard.NewRun();
			// An exit code of 79 ends on Finish with SoftwareGeneral and shows the code in the
			// instructions.
			Environment.SetEnvironmentVariable("SETUPWIZARD_INSTALLER_EXIT", "79");
			using (MainForm form = Wizard.StartToSoftware())
			{
				Wizard.Click(form, "_buttonNext");
				Assert.Equal(WizardData.WizardError.Codes.SoftwareGeneral, WizardData.ErrorCode);
				Assert.Equal("Finish", Wizard.Heading(form));
				Assert.Contains("error 79", Wizard.Instructions(form));
				Assert.Equal("&Finish", Wizard.Find<Button>(form, "_buttonNext").Text);
			}
		}

		[Fact]
		public void ARetryCancelExitCodeAsksAndCancelFails()
		{
			Wizard.NewRun();
			// Code 78 asks first: Retry runs the installer again, which exits with 78 again, and
			// Cancel then ends with Reboot.
			Environment.SetEnvironmentVariable("SETUPWIZARD_INSTALLER_EXIT", "78");
			using (MainForm form = Wizard.StartToSoftware())
			using (Dialogs dialogs = new Dialogs(DialogResult.Retry, DialogResult.Cancel))
			{
				Wizard.Click(form, "_buttonNext");
				Assert.Equal(2, dialogs.Texts.Count);
				Assert.Equal(WizardData.WizardError.Codes.Reboot, WizardData.ErrorCode);
				Assert.Contains("error 78", Wizard.Instructions(form));
			}
		}

		[Fact]
		public void AMissingInstallerIsAMissingFileThatCanBeRetried()
		{
			Wizard.NewRun();
			using (MainForm form = Wizard.StartToSoftware())
			using (Dialogs dialogs = new Dialogs(DialogResult.Retry, DialogResult.Cancel))
			{
				// MfgDir is changed after Software is reached. The installer is then missing, and
				// each of the two prompts reports it.
				WizardData.MfgDir = "NoSuchFolder";
				Wizard.Click(form, "_buttonNext");
				Assert.Equal(2, dialogs.Texts.Count);
				Assert.All(dialogs.Texts, text => Assert.Equal("The file setup.exe is missing or damaged.", text));
				Assert.Equal(WizardData.WizardError.Codes.MissingFile, WizardData.ErrorCode);
			}
		}
	}
}
