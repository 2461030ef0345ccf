/*
 * A text row control. A link gets Sections styling with an opaque white background, and plain text
 * gets Text styling, which is transparent. AdjustWidth only suspends and resumes layout.
 */
namespace Velneto.LorsaTix.SetupWizard
{
	public partial class WizardListPanelText : WizardListPanelBaseControl
	{
		public WizardListPanelText(int width, int infoHeight, string name, string text, string description, bool isLink)
		{
			this.SuspendLayout();
			_controlItem = isLink ? WizardData.ControlItem.Sections : WizardData.ControlItem.Text;
			this.BackColor = WizardData.GetBackColor(_controlItem);
			this.ResumeLayout(true);
		}

		public override void AdjustWidth(int width)
		{
			this.SuspendLayout();
			this.ResumeLayout(true);
		}

		// ***
		//Private Members
		private WizardData.ControlItem _controlItem = WizardData.ControlItem.Text;
	}

}
