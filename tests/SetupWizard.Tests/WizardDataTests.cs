/*
 * Tests for WizardData, which loads connection flags, models, websites and removed install
 * sections from a setup XML file that Wizard.NewRun prepares. Each test starts a fresh run and
 * reads the file before it checks values, because the checked values come from that read. The last
 * test covers how SetError keeps or replaces the saved error code, and how a WizardError fills its
 * message placeholders.
 */
using System.IO;
using Velneto.LorsaTix.SetupWizard;
using Xunit;

namespace Velneto.LorsaTix.SetupWizard.Tests
{
	public class WizardDataTests
	{
		/// <summary>
		/// Reads a setup file as a new run of the wizard does.
		/// </summary>
		static void Read(string body)
		{
			// Wraps the body in the setupwizard root element, so each test only has to write the
			// sections it needs.
			Wizard.NewRun("<setupwizard>" + body + "</setupwizard>");
			WizardData.ReadXml(Wizard.SetupXml);
		}

		[Fact]
		public void TheConnectionFlagsFollowTheHardwareAttributes()
		{
			// Only usb is enabled here, so the default of pairingid is expected to give way to
			// Usb, and one enabled link does not count as Multiple.
			Read("<info><hardware usb=\"1\" pairingid=\"1\" wifi=\"0\" ether=\"0\" default=\"pairingid\" /></info>");
			Assert.True(WizardData.Usb);
			Assert.False(WizardData.PairingId);
			Assert.Equal(WizardData.ConnectionType.Usb, WizardData.SettingConnection);
			Assert.False(WizardData.Multiple);

			// With two links enabled, the default of usb is expected to give way to PairingId, and
			// Multiple is expected to be true.
			Read("<info><hardware usb=\"0\" pairingid=\"2\" wifi=\"0\" ether=\"2\" default=\"usb\" /></info>");
			Assert.True(WizardData.Ether);
			Assert.True(WizardData.PairingIdOld);
			Assert.Equal(WizardData.ConnectionType.PairingId, WizardData.SettingConnection);
			Assert.True(WizardData.Multiple);

			// An info section with no hardware element is expected to fall back to UsbOld as the
			// only connection.
			Read("<info />");
			Assert.True(WizardData.UsbOld);
			Assert.False(WizardData.Usb);
			Assert.True(WizardData.Any);
			Assert.Equal(WizardData.ConnectionType.UsbOld, WizardData.SettingConnection);
		}

		[Fact]
		public void ModelsMapNumbersAndFillInTheWebsites()
		{
			// A run with no body is expected to supply a setup file that holds two models.
			Wizard.NewRun();
			WizardData.ReadXml(Wizard.SetupXml);
			Assert.Equal(2, WizardData.ModelCount());
			Assert.Equal("LT-200", WizardData.ModelGetActualNumber("LT-200E"));
			Assert.Equal("LT-100", WizardData.ModelGetActualNumber("LT-100"));
			Assert.Equal("LTScan", WizardData.ModelSwKeyFromNumber("LT-100"));
			Assert.Equal("https://www.example.com/lorsatix/software/LT-200", WizardData.SoftwareWebsite);

			WizardData.SettingModelNumber = "LT-200E";
			WizardData.SettingSerialNumber = "SN1";
			Assert.Equal("https://www.example.com/lorsatix/apps/LT-200?m=lt200&sn=SN1", WizardData.ApplicationWebsite);
			// The expected URL shows %swkey% replaced by the model's key and the serial number
			// added as an sn parameter.
			Assert.Equal("http://h/LTScanPro?a=1&sn=SN1", WizardData.WebsiteGetUrl("http://h/%swkey%?a=1", false, true));

			// A hardwarewait value that is not a number is expected to give a timeout of 30.
			Read("<info><info title=\"\" titlevrs=\"\" mfgdir=\"\" modeldir=\"\" hardwarewait=\"x\" simmodel=\"\" defaultmodel=\"\" /></info>" +
				"<models><model num=\"B1\" label=\"Bee\" /></models>");
			Assert.Equal(30, WizardData.HardwareTimeout);
			Assert.Equal("http://h/B1/Bee/B1", WizardData.WebsiteGetUrl("http://h/%model%/" + WizardData.ModelLinkFromNumber("B1") + "/%swkey%"));
		}

		[Fact]
		public void SkipServerBeatsTheSwitchesWhichBeatAnInstalledCopy()
		{
			Read("<info><supported skipserver=\"1\" /></info>");
			Program._forceServerInstall = true;
			Assert.False(WizardData.IsServer());

			// The three ids are expected to give a single Hardware entry, and this second read is
			// expected to leave IsServer false until the switch is set again.
			Read("<install><removesection><id>hardware</id><id>Nothing</id><id>Hardware</id></removesection></install>");
			Assert.Equal(new[] { MainForm.InstallSection.Hardware }, WizardData.RemovedSections.ToArray());
			Assert.False(WizardData.IsServer());
			Program._forceServerInstall = true;
			Assert.True(WizardData.IsServer());
		}

		[Fact]
		public void InstallWriteDataSavesTheRemovedSectionsForTheNextRun()
		{
			// The test saves a removed section and then reads the written text in a new run, which
			// checks that the section survives and the models are kept.
			Wizard.NewRun();
			WizardData.RemovedSections.Add(MainForm.InstallSection.TestScan);
			Assert.True(WizardData.InstallWriteData(Wizard.SetupXml));
			string written = File.ReadAllText(Wizard.SetupXml);

			Wizard.NewRun(written);
			WizardData.ReadXml(Wizard.SetupXml);
			Assert.Equal(new[] { MainForm.InstallSection.TestScan }, WizardData.RemovedSections.ToArray());
			Assert.Equal(2, WizardData.ModelCount());
			// Writing to a file that does not exist is expected to fail.
			Assert.False(WizardData.InstallWriteData(Path.Combine(Wizard.AppFolder, "missing.xml")));
		}

		[Fact]
		public void ACancelKeepsTheErrorSavedBeforeIt()
		{
			Wizard.NewRun();
			// A Canceled error that comes after ScanFailed is expected to leave ScanFailed in
			// place, while ScannerBusy is expected to replace it.
			WizardData.SetError(new WizardData.WizardError(WizardData.WizardError.Codes.ScanFailed, "{0}"));
			WizardData.SetError(new WizardData.WizardError(WizardData.WizardError.Codes.Canceled, ""));
			Assert.Equal(WizardData.WizardError.Codes.ScanFailed, WizardData.ErrorCode);
			WizardData.SetError(new WizardData.WizardError(WizardData.WizardError.Codes.ScannerBusy, ""));
			Assert.Equal(WizardData.WizardError.Codes.ScannerBusy, WizardData.ErrorCode);

			// The expected IniMsg shows placeholder 0 left empty, placeholders 3 to 6 filled with
			// the button names, and the line break turned into a space.
			WizardData.WizardError error = new WizardData.WizardError(WizardData.WizardError.Codes.ScanNoMedia, "{0} {3}/{4}/{5}/{6}\r\nx", null);
			Assert.Equal(" Abort/Retry/Ignore/Cancel x", error.IniMsg);
			Assert.True(error.IsRetryCancel);
			Assert.False(error.IsAbortRetryIgnore);
		}
	}
}
