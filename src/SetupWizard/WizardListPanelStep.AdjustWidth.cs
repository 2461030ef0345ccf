/*
 * A section step row control. The constructor stores the name, width and info height, then adds
 * one button named after the item. AdjustWidth stores the new width and removes the children of
 * _pictureBox.
 */
namespace Velneto.LorsaTix.SetupWizard
{
	public partial class WizardListPanelStep : WizardListPanelBaseControl
	{
		public WizardListPanelStep(int width, int infoHeight, string name, string text)
		{
			this.SuspendLayout();
			_name = name;
			_width = width; 
			_infoHeight = infoHeight;
      _controlItem = WizardData.ControlItem.Sections;
			this.BackColor = WizardData.GetBackColor(_controlItem);
			CreateControls(width, infoHeight, text);
			this.ResumeLayout(true);
		}

		public override void AdjustWidth(int width)
		{
			this.SuspendLayout();
			_width = width;
			AddMultiline();
			this.ResumeLayout(true);
		}

		void CreateControls(int width, int infoHeight, string text)
		{
			//step button
			var button = new System.Windows.Forms.Button();
			button.Name = _name;
			button.Text = text;
			button.Margin = new System.Windows.Forms.Padding(0);
			// The height is the step's own top and bottom Margin plus the button's height; the
			// button's zero margin does not count.
			Height = Margin.Top + button.Height + Margin.Bottom;
			this.Controls.Add(button);
		}

		private void AddMultiline()
		{
			// Removes every child control of _pictureBox.
			_pictureBox.Controls.Clear();
		}

		// ***
		//Private Fields
		private string _text = "";
		private string _name = "";
		private int _width = 0;
		private int _infoHeight = 0;
	}
}
