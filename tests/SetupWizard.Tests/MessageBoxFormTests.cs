/*
 * Tests the wizard's message box: its buttons, default button, help link and result for a given
 * button choice. It also checks that a silent wizard shows no box and returns the answer passed
 * in.
 */
using System.Linq;
using System.Windows.Forms;
using Velneto.LorsaTix.SetupWizard;
using Velneto.LorsaTix.UI;
using Xunit;

namespace Velneto.LorsaTix.SetupWizard.Tests
{
	public class MessageBoxFormTests
	{
		[Fact]
		public void TheButtonsFollowTheChoiceAndTheClickedOneIsTheResult()
		{
			Wizard.NewRun();
			using (Dialogs dialogs = new Dialogs(DialogResult.OK))
			{
				// the first message sets the wizard's labels and button template up
				MessageBox.ShowWarning(null, "first");
			}
			// Button2 is the default, so the middle button, Retry, becomes AcceptButton. With
			// Abort, Retry and Ignore there is no CancelButton.
			using (MessageBoxForm box = new MessageBoxForm("text", "caption", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning,
				MessageBoxDefaultButton.Button2, "help", "/no/such/address"))
			using (Dialogs dialogs = new Dialogs(DialogResult.Ignore))
			{
				// Ordering by Left gives the buttons in the order they appear on screen.
				Button[] buttons = box.Controls.OfType<Button>().OrderBy(b => b.Left).ToArray();
				Assert.Equal(new[] { "&Abort", "&Retry", "&Ignore" }, buttons.Select(b => b.Text));
				Assert.All(buttons, b => Assert.IsType<WizardButton>(b));
				Assert.Same(buttons[1], box.AcceptButton);
				Assert.Null(box.CancelButton);
				Assert.Equal("help", box.Controls["_linkLabel"].Text);
				Assert.Equal(DialogResult.Ignore, box.ShowDialog());
			}
		}

		[Fact]
		public void ASilentWizardAnswersWithoutAsking()
		{
			Wizard.NewRun();
			WizardData.Silent = true;
			try
			{
				using (Dialogs dialogs = new Dialogs(DialogResult.Retry))
				{
					// Cancel is the answer for silent mode. The queued Retry stays unused because
					// no box opens.
					Assert.Equal(DialogResult.Cancel, MessageBox.ShowError(null, "text", DialogResult.Cancel, MessageBoxButtons.RetryCancel));
					Assert.Empty(dialogs.Texts);
				}
			}
			finally
			{
				WizardData.Silent = false;
			}
		}
	}
}
