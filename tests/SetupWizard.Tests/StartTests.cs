/*
 * Tests the wizard's start: the title and the section list from the sample setup file, and how
 * section steps are marked on Next and Back. It also checks that without a setup file Main shows
 * an error, returns 100 and still reads the /server switch.
 */
using System.IO;
using System.Windows.Forms;
using Velneto.LorsaTix.SetupWizard;
using Xunit;

namespace Velneto.LorsaTix.SetupWizard.Tests
{
	public class StartTests
	{
		[Fact]
		public void TheSampleSetupFileGivesTheTitleAndTheSectionList()
		{
			Wizard.NewRun();
			using (MainForm form = Wizard.Start())
			{
				Assert.Equal("LorsaTix Scanner Setup 1.0", form.Text);
				Assert.Equal(new[] { "MediaType", "InstallType", "SoftwareEula", "Software", "Hardware", "TestScan", "Applications", "Documentation", "Completed" },
					Wizard.Rows(form, "_listPanelSections"));
				// The current section's step is Indeterminate, and clicking it changes nothing.
				// Back is disabled on the first section.
				Assert.Equal(CheckState.Indeterminate, Wizard.Find<WizardListPanelStep>(form, "MediaType").CheckState);
				Wizard.Choose(form, "MediaType");
				Assert.Equal(CheckState.Indeterminate, Wizard.Find<WizardListPanelStep>(form, "MediaType").CheckState);
				Assert.False(Wizard.Find<Button>(form, "_buttonBack").Enabled);

				Wizard.Click(form, "_buttonNext");
				Assert.Equal(new[] { "InstallLocal", "InstallServer" }, Wizard.Rows(form, "_listPanelChoices"));
				// A section that has been passed shows Checked, and Back leaves the following one
				// Unchecked.
				Assert.Equal(CheckState.Checked, Wizard.Find<WizardListPanelStep>(form, "MediaType").CheckState);
				Wizard.Click(form, "_buttonBack");
				Assert.Equal(new[] { "MediaCd", "MediaWebsite" }, Wizard.Rows(form, "_listPanelChoices"));
				Assert.Equal(CheckState.Unchecked, Wizard.Find<WizardListPanelStep>(form, "InstallType").CheckState);
			}
		}

		[Fact]
		public void AMissingSetupFileIsShownAndEndsWithMissingFile()
		{
			Wizard.NewRun();
			File.Delete(Wizard.SetupXml);
			using (Dialogs dialogs = new Dialogs(DialogResult.OK))
			{
				// The setup file is deleted, so Main ends before the form runs, yet /server has
				// already set _forceServerInstall.
				Assert.Equal(100, Program.Main(new[] { "/server" }));
				Assert.Contains("setupwizard.xml", Assert.Single(dialogs.Texts));
			}
			Assert.True(Program._forceServerInstall);
			Assert.False(Program._forceNoServerInstall);
		}
	}
}
