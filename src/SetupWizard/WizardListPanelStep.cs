using System.Drawing;
using System.Windows.Forms;
using Velneto.LorsaTix.SetupWizard.Properties;

namespace Velneto.LorsaTix.SetupWizard
{
   /// <summary>
   /// represents a WizardListPanel step
   /// </summary>
   public class WizardListPanelStep : WizardListPanelBaseControl
   {
      /// <summary>
      /// images used by the step (one for Indeterminate, one for Checked, one for Unchecked, and one for disabled)
      /// </summary>
      private static Image _imageNotStarted;
      /// <summary>
      /// Static fields, so every step shares the same images, and each new instance reloads them
      /// from the resources.
      /// </summary>
      private static Image _imageInProgress;
      private static Image _imageCompleted;
      private static Image _imageDisabled;

      public WizardListPanelStep(int widthMax, int heightMin,
                           string name,
                           string text)
         : base(WizardData.ControlItem.Sections, true)
      {
        // Loaded before Initialize because Initialize reads the image size and draws the first
        // graphic through GetGraphic.
        _imageNotStarted = Properties.Resources.choice_section_notstarted;
        _imageInProgress = Properties.Resources.choice_section_inprogress;
        _imageCompleted = Properties.Resources.choice_section_completed;
        _imageDisabled = Properties.Resources.choice_section_disabled;

        // Steps take no description text, so they always have a single row.
        Initialize(widthMax, heightMin, name, text, null, _imageCompleted.Size);
      }


      #region overrides

      /// <summary>
      /// given our state, return the proper graphic to display for the step
      /// </summary>
      /// <param name="mouseDown"></param>
      /// <param name="mouseOver"></param>
      /// <returns></returns>
      protected override Image GetGraphic(bool mouseDown, bool mouseOver)
      {
         // Disabled wins over every check state, and hover and press never change a step image.
         if (!Enabled)
         {
            return _imageDisabled;
         }
         else if( CheckState == CheckState.Indeterminate)
         {
            // Indeterminate means in progress, and only a step built with threeState accepts that
            // value.
            return _imageInProgress;
         }
         else if( CheckState == CheckState.Checked)
         {
            return _imageCompleted;
         }
         return _imageNotStarted;
      }

      #endregion
   }
}
