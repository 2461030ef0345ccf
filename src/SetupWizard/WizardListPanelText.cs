/*
 * Shows a text-only choice with an optional description and no graphic.
 */
using System.Windows.Forms;

namespace Velneto.LorsaTix.SetupWizard
{
  /// <summary>
  /// represents a WizardListPanel text
  /// 
  /// </summary>
  public class WizardListPanelText : WizardListPanelBaseControl
  {
    public WizardListPanelText(int widthMax, int heightMin,
                          string name,
                          string text,
                          string description,
                          bool showHand)
      : base(WizardData.ControlItem.Choice)
    {
      // Size.Empty leaves out the graphic and its press and hover wiring. When showHand is false,
      // the main text gets the default cursor.
      Initialize(widthMax, heightMin, name, text, description, System.Drawing.Size.Empty, showHand ? Cursors.Hand : null);
    }
  }
}
