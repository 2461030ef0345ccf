/*
 * Tests the Hardware and TestScan sections against a scanner folder named by SETUPWIZARD_SCANNER.
 * They cover finding the scanner with its model and serial number, and scanning both pages into
 * one preview. They also cover the prompts for no scanner, a busy scanner and no paper.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Velneto.LorsaTix.SetupWizard;
using Xunit;

namespace Velneto.LorsaTix.SetupWizard.Tests
{
	public class ScannerTests
	{
		[Fact]
		public void TheScannerIsFoundAndTheTestScanShowsBothPages()
		{
			Wizard.NewRun();
			// With no simmodel in the task, the driver reports the folder's name, LT-300, as the
			// model.
			string folder = Wizard.ScannerFolder("LT-300", 2);
			using (MainForm form = Wizard.StartToHardware())
			{
				Wizard.Click(form, "_buttonNext");
				Assert.Equal("LT-300", WizardData.SettingModelNumber);
				// The driver builds the serial number as SN followed by a hash of the folder path.
				Assert.StartsWith("SN", WizardData.SettingSerialNumber);
				Assert.Contains("LT-300, serial number " + WizardData.SettingSerialNumber, Wizard.Instructions(form));

				Wizard.Click(form, "_buttonNext");
				PictureBox picture = Wizard.Find<PictureBox>(form, "_pictureBoxTestScan");
				Assert.True(picture.Visible);
				// two 200 x 300 pages side by side with quarter-inch margins at the pages' resolution
				int margin;
				using (Bitmap page = new Bitmap(Path.Combine(folder, "page1.png")))
				{
					margin = (int)(0.25f * page.HorizontalResolution);
				}
				// AddPages saves the pages at 100 dpi, so the margin is 25. The preview is 200 +
				// 50 + 200 + 25 = 475 wide and 300 + 50 = 350 high.
				Assert.Equal(new Size(200 + 2 * margin + 200 + margin, 300 + 2 * margin), picture.Image.Size);

				Wizard.Click(form, "_buttonNext");
				Assert.Equal("Applications", Wizard.Heading(form));
			}
		}

		[Fact]
		public void NoScannerAsksRetryCancelWithTheTroubleshootingLink()
		{
			Wizard.NewRun();
			// No ScannerFolder call, so the variable stays cleared by NewRun and the driver's Open
			// finds no scanner.
			using (MainForm form = Wizard.StartToHardware())
			using (Dialogs dialogs = new Dialogs(DialogResult.Cancel))
			{
				string link = null;
				// The link is read while the box is open, before Cancel closes it.
				dialogs.Showing = box => link = box.Controls["_linkLabel"].Text;
				Wizard.Click(form, "_buttonNext");
				Assert.StartsWith("No scanner was found", Assert.Single(dialogs.Texts));
				Assert.Equal("Troubleshooting", link);
				Assert.Equal(WizardData.WizardError.Codes.ScannerNotFound, WizardData.ErrorCode);
				Assert.Equal("Finish", Wizard.Heading(form));
			}
		}

		[Fact]
		public void ABusyScannerCanBeIgnored()
		{
			Wizard.NewRun();
			// A file named busy makes interfaceopen reply busy.
			File.WriteAllText(Path.Combine(Wizard.ScannerFolder("busy", 2), "busy"), "");
			using (MainForm form = Wizard.StartToHardware())
			using (Dialogs dialogs = new Dialogs(DialogResult.Ignore))
			{
				Wizard.Click(form, "_buttonNext");
				Assert.StartsWith("The scanner is busy. Click Retry to try again, Ignore to go on without it, or Abort", Assert.Single(dialogs.Texts));
				Assert.Equal("Scan a test page", Wizard.Heading(form));
				// Ignore moves on to the test scan without setting an error code.
				Assert.Equal(WizardData.WizardError.Codes.NoError, WizardData.ErrorCode);
			}
		}

		[Fact]
		public void NoPaperAsksAndRetryScansThePagesAddedSince()
		{
			Wizard.NewRun();
			// An empty folder: the scanner is found, but scanbegin finds no page images and
			// replies nomedia.
			string folder = Wizard.ScannerFolder("empty", 0);
			using (MainForm form = Wizard.StartToHardware())
			using (Dialogs dialogs = new Dialogs(DialogResult.Retry))
			{
				// The pages are written while the box is open, so the Retry that answers it scans
				// them.
				dialogs.Showing = box => Wizard.AddPages(folder, 2);
				Wizard.Click(form, "_buttonNext");
				Wizard.Click(form, "_buttonNext");
				Assert.StartsWith("There is no paper in the scanner.", Assert.Single(dialogs.Texts));
				Assert.True(Wizard.Find<PictureBox>(form, "_pictureBoxTestScan").Visible);
			}
		}
	}
}
