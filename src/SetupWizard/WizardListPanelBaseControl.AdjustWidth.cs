/*
 * Declares AdjustWidth, which each list row control implements to fit a new width.
 */
namespace Velneto.LorsaTix.SetupWizard
{
  public abstract partial class WizardListPanelBaseControl : System.Windows.Forms.Panel
	{
		public abstract void AdjustWidth(int width);
	}
}
