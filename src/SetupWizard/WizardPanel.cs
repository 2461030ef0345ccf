using System.Windows.Forms;

namespace Velneto.LorsaTix.SetupWizard
{
  /// <summary>
  /// Panel whose fore and back colors follow the wizard styling for its ControlItem.
  /// </summary>
  public class WizardPanel : Panel
  {
    /// <summary>
    /// used internally to determine our custom properties
    /// </summary>
    WizardData.ControlItem _controlItem = WizardData.ControlItem.Body;

    public WizardPanel()
      : base()
    { }

    #region properties

    /// <summary>
    /// used internally to determine our custom properties
    /// </summary>
    [System.ComponentModel.Category("DI Custom"),
    System.ComponentModel.Description("The type of control this is, so proper colors are used"),
    ]
    public WizardData.ControlItem ControlItem
    {
      get { return _controlItem; }
      set { _controlItem = value; }
    }
    #endregion
    #region overrides

    protected override void OnCreateControl()
    {
      // Read at creation only; later ControlItem changes do not recolor the panel.
      ForeColor = WizardData.GetForeColor(ControlItem);
      BackColor = WizardData.GetBackColor(ControlItem);
      base.OnCreateControl();
    }
    #endregion
  }
}
