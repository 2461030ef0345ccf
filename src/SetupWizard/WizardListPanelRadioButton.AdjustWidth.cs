/*
 * A radio-button row control. The constructor records the name, text and description and picks a
 * layout item. AdjustWidth resizes the button's parent, recomputes heights and refreshes the left
 * margins. Focus handlers bold the button's font while it has focus.
 */
namespace Velneto.LorsaTix.SetupWizard
{
	public partial class WizardListPanelRadioButton : WizardListPanelBaseControl
	{
		public WizardListPanelRadioButton(int width, int infoHeight, string name, string text, string description)
		{
			this.SuspendLayout();
			_name = name;
			_text = text;
			_description = description;
			// No description selects Choice, and a description selects Choices; both give an
			// opaque white background.
			_controlItem = (description == null) ? WizardData.ControlItem.Choice : WizardData.ControlItem.Choices;
			BackColor = WizardData.GetBackColor(_controlItem);
			this.ResumeLayout(true);
		}

		public override void AdjustWidth(int width)
		{
			this.SuspendLayout();
			_radioButton.Parent.Width = width - _radioButton.Width;
			ComputeHeights(_text, _description, _radioButton.Parent.Width, _radioButton.Width);
			// For Choice this reads its Text left margin and for Choices the Container's; both are
			// 8, as is the Text item's margin.
			_controlMargin = WizardData.GetLeftMargin(_controlItem);
			_textMargin = WizardData.GetLeftMargin(WizardData.ControlItem.Text);
			this.ResumeLayout(true);
		}

		void OnRadioButtonFocused(object sender,System.EventArgs e) {
			System.Windows.Forms.RadioButton source = ( System.Windows.Forms.RadioButton )sender;
			// Each change builds a new Font from the current one with only the style replaced.
			source.Font = new System.Drawing.Font( source.Font, System.Drawing.FontStyle.Bold );
		}

		void OnRadioButtonLostFocus( object sender,System.EventArgs e ) {
			System.Windows.Forms.RadioButton source = ( System.Windows.Forms.RadioButton )sender;
			source.Font = new System.Drawing.Font( source.Font, System.Drawing.FontStyle.Regular );
		}
	}
}
