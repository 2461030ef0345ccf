/*
 * A checkbox row control. The constructor records the name, text and description. AdjustWidth
 * resizes the checkbox's parent and recomputes heights.
 */
namespace Velneto.LorsaTix.SetupWizard
{
	public partial class WizardListPanelCheckBox : WizardListPanelBaseControl
	{
		public WizardListPanelCheckBox(int width, int infoHeight, string name, string text, string description)
		{
			this.SuspendLayout();
			_name = name;
			_text = text;
			_description = description;
			_controlItem = (description == null) ? WizardData.ControlItem.Choice : WizardData.ControlItem.Choices;
			BackColor = WizardData.GetBackColor(_controlItem);
			this.ResumeLayout(true);
		}

		public override void AdjustWidth(int width)
		{
			this.SuspendLayout();
			// The parent gets the requested width minus the checkbox's own width, and heights are
			// recomputed for that.
			_checkBox.Parent.Width = width - _checkBox.Width;
			ComputeHeights(_text, _description, _checkBox.Parent.Width, _checkBox.Width);
			this.ResumeLayout(true);
		}
	}
}
