/*
 * Draws a check-box choice: the base control puts the box graphic beside the text and optional
 * description, and calls GetGraphic again whenever the checked, enabled, pressed or hover state
 * changes. The eight images pair checked or not checked with the normal, hover, pressed and
 * disabled looks.
 */
using System.Drawing;
using System.Windows.Forms;
using Velneto.LorsaTix.SetupWizard.Properties;

namespace Velneto.LorsaTix.SetupWizard
{
  /// <summary>
  /// represents a WizardListPanel checkbox
  /// </summary>
  public class WizardListPanelCheckBox : WizardListPanelBaseControl
  {
    /// <summary>
    /// images used by the checkbox
    /// </summary>
    private static Image _imageChecked;
    private static Image _imageCheckedOver;
    private static Image _imageCheckedDown;
    private static Image _imageCheckedDisabled;
    private static Image _imageNotChecked;
    private static Image _imageNotCheckedOver;
    private static Image _imageNotCheckedDown;
    private static Image _imageNotCheckedDisabled;

    public WizardListPanelCheckBox(int widthMax, int heightMin,
                      string name,
                      string text,
                      string description)
      : base(WizardData.ControlItem.Choice)
    {
      // These statics must be set before Initialize, because Initialize calls SyncGraphic, which
      // reads them through GetGraphic. Every new instance assigns them again.
      _imageChecked = Properties.Resources.choice_checkbox_checked;
      _imageCheckedOver = Properties.Resources.choice_checkbox_checked_over;
      _imageCheckedDown = Properties.Resources.choice_checkbox_checked_down;
      _imageCheckedDisabled = Properties.Resources.choice_checkbox_checked_disabled;
      _imageNotChecked = Properties.Resources.choice_checkbox_notchecked;
      _imageNotCheckedOver = Properties.Resources.choice_checkbox_notchecked_over;
      _imageNotCheckedDown = Properties.Resources.choice_checkbox_notchecked_down;
      _imageNotCheckedDisabled = Properties.Resources.choice_checkbox_notchecked_disabled;

      // Only the checked image's size is read. The picture box keeps that size for every state, so
      // the text gets widthMax less this width and the graphic gap.
      Initialize(widthMax, heightMin, name, text, description, _imageChecked.Size);
    }


    #region overrides

    /// <summary>
    /// given our state, return the proper graphic to display for the checkbox
    /// </summary>
    /// <param name="mouseDown"></param>
    /// <param name="mouseHover"></param>
    /// <returns></returns>
    protected override Image GetGraphic(bool mouseDown, bool mouseHover)
    {
      // Disabled outranks pressed, and pressed outranks hover. A checked box that is hovered with
      // the mouse down shows _imageCheckedDown, and a disabled box shows a disabled image whatever
      // the mouse does.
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
      else if (mouseHover)
      {
        if (!Checked)
          return _imageNotCheckedOver;
        else
          return _imageCheckedOver;
      }
      else
      {
        if (!Checked)
          return _imageNotChecked;
        else
          return _imageChecked;
      }
    }

    #endregion
  }
}
