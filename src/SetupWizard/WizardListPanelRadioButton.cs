/*
 * Draws a radio-button choice in the wizard list panel. The base control lays out the round
 * graphic next to the text and an optional description, tracks the checked, enabled, pressed and
 * hover state, and redraws by calling GetGraphic after each change.
 */
using System.Drawing;
using System.Windows.Forms;
using Velneto.LorsaTix.SetupWizard.Properties;

namespace Velneto.LorsaTix.SetupWizard
{
  /// <summary>
  /// represents a WizardListPanel radio button
  /// </summary>
  public class WizardListPanelRadioButton : WizardListPanelBaseControl
  {
    /// <summary>
    /// images used by the radio button
    /// </summary>
    private static Image _imageChecked;
    private static Image _imageCheckedOver;
    private static Image _imageCheckedDown;
    private static Image _imageCheckedDisabled;
    private static Image _imageNotChecked;
    private static Image _imageNotCheckedOver;
    private static Image _imageNotCheckedDown;
    private static Image _imageNotCheckedDisabled;

    public WizardListPanelRadioButton(int widthMax, int heightMin,
                                 string name,
                                 string text,
                                 string description)
      : base(WizardData.ControlItem.Choice)
    {
      // The statics are assigned before Initialize runs, because Initialize first draws the
      // graphic through SyncGraphic and GetGraphic, which read them. Each new instance replaces
      // the shared values.
      _imageChecked = Properties.Resources.choice_radiobutton_checked;
      _imageCheckedOver = Properties.Resources.choice_radiobutton_checked_over;
      _imageCheckedDown = Properties.Resources.choice_radiobutton_checked_down;
      _imageCheckedDisabled = Properties.Resources.choice_radiobutton_checked_disabled;
      _imageNotChecked = Properties.Resources.choice_radiobutton_notchecked;
      _imageNotCheckedOver = Properties.Resources.choice_radiobutton_notchecked_over;
      _imageNotCheckedDown = Properties.Resources.choice_radiobutton_notchecked_down;
      _imageNotCheckedDisabled = Properties.Resources.choice_radiobutton_notchecked_disabled;
      // The checked image's size fixes the graphic cell, and NonTextWidth subtracts that width
      // plus the graphic gap when sizing the text.
      Initialize(widthMax, heightMin, name, text, description, _imageChecked.Size);
    }

    #region overrides

    /// <summary>
    /// given our state, return the proper graphic to display for the radio button
    /// </summary>
    /// <param name="mouseDown"></param>
    /// <param name="mouseOver"></param>
    /// <returns></returns>
    protected override Image GetGraphic(bool mouseDown, bool mouseOver)
    {
      // Disabled is tested first, then pressed, then hover. An unchecked button that is both
      // pressed and hovered shows _imageNotCheckedDown.
      if (!Enabled)
      {
        if (!Checked)
          return _imageNotCheckedDisabled;
        else
          return _imageCheckedDisabled;
      }
      else if (mouseDown)
      {
        if (!Checked)
          return _imageNotCheckedDown;
        else
          return _imageCheckedDown;
      }
      else if (mouseOver)
      {
        if (!Checked)
          return _imageNotCheckedOver;
        else
          return _imageCheckedOver;
      }
      else
      {
        // This branch is the resting look, with the mouse neither down nor over the control.
        if (!Checked)
          return _imageNotChecked;
        else
          return _imageChecked;
      }
    }

    #endregion
  }
}
