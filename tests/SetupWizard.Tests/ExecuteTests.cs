/*
 * Tests the rows that start commands in the Applications and Documentation sections, the info
 * button on such a row, option rows mixed with a text row, and right-to-left layout of rows and
 * message boxes. Most tests reach those sections through StartToApplications, which writes a setup
 * file whose website element holds the command paths and then clicks through a server install.
 * Dialogs answers each message box from a timer and keeps its text for the assertions.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Velneto.LorsaTix.SetupWizard;
using Velneto.LorsaTix.UI;
using Xunit;

namespace Velneto.LorsaTix.SetupWizard.Tests
{
	public class ExecuteTests
	{
		/// <summary>
		/// A server install, so that the software is followed by Applications.
		/// </summary>
		static MainForm StartToApplications(string application, string troubleshooting)
		{
			// The application and troubleshooting attributes become the commands of the
			// Applications and Documentation rows; every other attribute is left empty.
			Wizard.NewRun("<setupwizard><info><info title=\"T\" titlevrs=\"\" mfgdir=\"Velneto\" modeldir=\"\" hardwarewait=\"\" simmodel=\"\" defaultmodel=\"\" />" +
				"<website software=\"\" application=\"" + application + "\" troubleshooting=\"" + troubleshooting + "\" /></info></setupwizard>");
			MainForm form = Wizard.Start();
			Wizard.Click(form, "_buttonNext");
			Wizard.Choose(form, "InstallServer");
			Wizard.Click(form, "_buttonNext");
			Wizard.Choose(form, "EulaAccept");
			Wizard.Click(form, "_buttonNext");
			// This last Next runs the installer, which exits with 0 because NewRun cleared its
			// exit code. A server install has no Hardware or TestScan, so the wizard lands on
			// Applications.
			Wizard.Click(form, "_buttonNext");
			return form;
		}

		[Fact]
		public void AClickOnARowStartsItsCommandAndWaitsForIt()
		{
			string folder = Wizard.ScannerFolder("command", 0);
			string script = Path.Combine(folder, "app.sh");
			// The script sleeps a second before it writes the marker, so the marker exists at the
			// assertion only if the click waited for the command to end.
			File.WriteAllText(script, "#!/bin/sh\nsleep 1\necho started > \"" + Path.Combine(folder, "started") + "\"\n");
			// The script must be executable to be started by its path; this needs a system with
			// chmod and sh.
			System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
			using (MainForm form = StartToApplications(script, ""))
			using (Dialogs dialogs = new Dialogs())
			{
				Assert.Equal("Applications", Wizard.Heading(form));
				Wizard.Choose(form, "0");
				Assert.True(File.Exists(Path.Combine(folder, "started")));
				// No message box means the command started without an error.
				Assert.Empty(dialogs.Texts);
			}
		}

		[Fact]
		public void ARowWhoseCommandCannotStartShowsTheErrorAndStays()
		{
			// The application path is empty; this test goes on to Documentation, whose
			// troubleshooting command does not exist.
			using (MainForm form = StartToApplications("", "/no/such/command"))
			using (Dialogs dialogs = new Dialogs(DialogResult.OK))
			{
				Wizard.Click(form, "_buttonNext");
				// Rows are named by their index, so row 0 is the first row of Documentation.
				Assert.Equal(new[] { "0", "1" }, Wizard.Rows(form, "_listPanelChoices"));
				Wizard.Choose(form, "0");
				// After the failed start the wizard stays on Documentation, and Next remains
				// enabled.
				Assert.Equal("Troubleshooting could not be started (error -3).", Assert.Single(dialogs.Texts));
				Assert.Equal("Documentation", Wizard.Heading(form));
				Assert.True(Wizard.Find<Button>(form, "_buttonNext").Enabled);
			}
		}

		[Fact]
		public void TheInfoButtonShowsTheRowsInfo()
		{
			using (MainForm form = StartToApplications("", "/no/such/command"))
			using (Dialogs dialogs = new Dialogs(DialogResult.OK))
			{
				Wizard.Click(form, "_buttonNext");
				Assert.Equal("Help when the scanner is not found or does not scan", Wizard.Find<Label>(form, "0_desc").Text);
				// The info button is the row's only Button. WaitWork pumps messages so that the
				// Dialogs timer can answer the box it opens.
				Wizard.Find<WizardListPanel>(form, "_listPanelChoices").Controls["0"].Controls.OfType<Button>().Single().PerformClick();
				Wizard.WaitWork();
				Assert.StartsWith("The troubleshooting pages answer", Assert.Single(dialogs.Texts));
			}
		}
	
		[Fact]
		public void AnOptionClickInAListWithATextRowChecksThatOptionAlone()
		{
			using (WizardListPanel panel = new WizardListPanel { Width = 300, ColumnCount = 1 })
			{
				WizardChoiceList list = new WizardChoiceList();
				list.AddOption("a", "MediaCd", true);
				// The text row sits between the two options. Choosing b must still uncheck a, so
				// the two options act as one group.
				list.AddExecute("DocumentationSoftware", null);
				list.AddOption("b", "MediaWebsite", false);
				list.FillPanel(panel);
				Wizard.Choose(panel, "b");
				Assert.True(list.IsChecked("b"));
				Assert.False(list.IsChecked("a"));
				Assert.False(Wizard.Find<WizardListPanelRadioButton>(panel, "a").Checked);
			}
		}

		/// <summary>
		/// Lets the test set the right-to-left answer that RtlHelper reads through its Driver.
		/// </summary>
		class Rtl : IDriverRtl
		{
			public bool IsRtl { get; set; }
		}

		[Fact]
		public void ARightToLeftCultureMirrorsTheRowsAndTheMessageBox()
		{
			// NewRun only resets the static state here; the test builds its own panels and message
			// box.
			Wizard.NewRun();
			RtlHelper.Driver = new Rtl { IsRtl = true };
			MessageBoxForm.SetRtl(true);
			try
			{
				using (WizardListPanel panel = new WizardListPanel { Width = 300, ColumnCount = 1 })
				{
					WizardChoiceList list = new WizardChoiceList();
					list.AddExecute("DocumentationTroubleshooting", "command");
					list.FillPanel(panel);
					Button info = panel.Controls["0"].Controls.OfType<Button>().Single();
					// Mirrored, the info button moves to the row's left edge and the text lies to
					// the right of it.
					Assert.Equal(0, info.Left);
					Control text = panel.Controls["0"].Controls.OfType<WizardListPanelText>().Single();
					Assert.True(text.Left >= info.Right);
				}
				using (WizardListPanel sections = new WizardListPanel { Width = 168, ColumnCount = 1 })
				{
					// A narrow sections panel checks that the row's step control stays inside the
					// row when mirrored.
					WizardChoiceList list = new WizardChoiceList(WizardData.ControlItem.Sections);
					list.AddChoice("SectionMediaType", false);
					list.FillPanel(sections);
					Control row = sections.Controls["0"];
					Control step = row.Controls.OfType<WizardListPanelStep>().Single();
					Assert.True(step.Left >= 0 && step.Right <= row.Width);
				}
				using (Panel outer = new Panel { Width = 500 })
				{
					Panel inner = new Panel { Left = 50, Width = 200 };
					Label label = new Label { Left = 10, Width = 40 };
					inner.Controls.Add(label);
					outer.Controls.Add(inner);
					// FlipControl mirrors within the parent: the label spans 10 to 50 in a 200
					// wide panel, so it moves to 200 - 50 = 150. The outer panel's offset of 50
					// plays no part.
					RtlHelper.FlipControl(label);
					Assert.Equal(150, label.Left);
				}
				using (MessageBoxForm box = new MessageBoxForm("a text that is a good deal wider than its one button", "caption", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, null, null))
				{
					// With only one button, mirroring puts OK in the left half of the box.
					Assert.True(box.Controls["_buttonOK"].Left < box.ClientSize.Width / 2);
				}
			}
			finally
			{
				// The driver is set to left to right and asked once, then cleared, and
				// SetRtl(false) restores the message box. Tests do not run in parallel, so later
				// tests would otherwise see mirrored layout.
				RtlHelper.Driver = new Rtl();
				RtlHelper.IsRtl();
				RtlHelper.Driver = null;
				MessageBoxForm.SetRtl(false);
			}
		}
	}
}
