using System.Windows.Forms;

namespace Velneto.LorsaTix.SetupWizard
{
  /// <summary>
  /// Label that takes its colors and font from the shared wizard styling for its ControlItem when
  /// created.
  /// </summary>
  public class WizardLabel : Label
  {
    /// <summary>
    /// used internally to determine our custom properties
    /// </summary>
    WizardData.ControlItem _controlItem = WizardData.ControlItem.Body;

    public WizardLabel()
      : base()
    { }

    /// <summary>
    /// should we pad the right, to account for the fact that our parent has a vertical scroll bar?
    /// </summary>
    /// <remarks>set this to true, then false, to toggle the behavior of adding the extra spacing</remarks>
    Padding _paddingOrig = Padding.Empty;
    /// <summary>
    /// Write-only. True reserves a right padding of the scroll bar width minus 2 and keeps the
    /// first original padding, and false restores it. An original padding that is Padding.Empty is
    /// never saved, so false then leaves the widened padding.
    /// </summary>
    public bool PadForVerticalScrollbar
    {
      set
      {
        if (!value)
        {
          // reset the padding, if we haven't reset it yet
          if (_paddingOrig != Padding.Empty)
          {
            Padding = _paddingOrig;
            _paddingOrig = Padding.Empty;
          }
        }
        else
        {
          // save out the original padding, if we haven't done so yet
          if (_paddingOrig == Padding.Empty)
            _paddingOrig = Padding;
          // Only the right edge is replaced; the saved left, top and bottom are kept.
          Padding = new Padding(_paddingOrig.Left, _paddingOrig.Top, SystemInformation.VerticalScrollBarWidth - 2, _paddingOrig.Bottom);
        }
      }
    }

    /// <summary>
    /// used internally to determine our custom properties
    /// </summary>
    [System.ComponentModel.Category("DI Custom"),
    System.ComponentModel.Description("The type of control this is, so proper font size is used"),
    ]
    public WizardData.ControlItem ControlItem
    {
      get { return _controlItem; }
      set { _controlItem = value; }
    }

    
    #region overrides

    /// <summary>
    /// Styling is applied at creation, so ControlItem has to be set before the control is first
    /// shown.
    /// </summary>
    protected override void OnCreateControl()
    {
      ForeColor = WizardData.GetForeColor(ControlItem);
      BackColor = WizardData.GetBackColor(ControlItem);
      WizardData.SetFont(this, ControlItem);

      base.OnCreateControl();
    }
    #endregion
  }
}
