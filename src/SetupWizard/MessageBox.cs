using System;
using System.Windows.Forms;

namespace Velneto.LorsaTix.SetupWizard
{
	/// <summary>
	/// Provides methods used to show message boxes.
	/// </summary>
	public class MessageBox
	{
        /// <summary>
        /// Shows an item information message.
        /// </summary>
        public static DialogResult ShowItemInfo(IWin32Window window, String text, String caption = null)
        {
            return Show(window, text, caption,
                DialogResult.OK,
                MessageBoxButtons.OK,
                MessageBoxIcon.None,
                MessageBoxDefaultButton.Button1,
                null,
                null);
        }

        /// <summary>
        /// Shows an error message.
        /// The silent result is the value to return when silent mode is true.
        /// </summary>
		public static DialogResult ShowError(IWin32Window window, String text,
            DialogResult silentResult = DialogResult.OK,
            MessageBoxButtons buttons = MessageBoxButtons.OK,
            MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
		{
            return Show(window, text, null,
                silentResult,
                buttons,
                MessageBoxIcon.Error,
                defaultButton,
                null,
                null);
        }

        /// <summary>
        /// Shows an error message.
        /// The silent result is the value to return when silent mode is true.
        /// </summary>
		public static DialogResult ShowErrorLink(IWin32Window window, String text, String link, String address,
            DialogResult silentResult = DialogResult.OK,
            MessageBoxButtons buttons = MessageBoxButtons.OK,
            MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            return Show(window, text, null,
                silentResult,
                buttons,
                MessageBoxIcon.Error,
                defaultButton,
                link,
                address);
        }

        /// <summary>
        /// Shows a warning message.
        /// The silent result is the value to return when silent mode is true.
        /// </summary>
		public static DialogResult ShowWarning(IWin32Window window, String text,
            DialogResult silentResult = DialogResult.OK,
            MessageBoxButtons buttons = MessageBoxButtons.OK,
            MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
		{
            return Show(window, text, null,
                silentResult,
                buttons,
                MessageBoxIcon.Warning,
                defaultButton,
                null,
                null);
        }

        /// <summary>
        /// Shows a message box.
        /// The silent result is the value to return when silent mode is true.
        /// </summary>
        private static DialogResult Show(IWin32Window window, String text, String caption,
            DialogResult silentResult = DialogResult.OK,
            MessageBoxButtons buttons = MessageBoxButtons.OK,
            MessageBoxIcon icon = MessageBoxIcon.None,
            MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1,
            String link = null,
            String address = null)
        {
            // must do here since the static constructor is not run at the right time
            if (!_initialized)
            {
                // Set before the calls below, so a failure during setup is not tried again on
                // later messages.
                _initialized = true;

                // These settings are shared by every MessageBoxForm, so they are set once, on the
                // first message, when the wizard's data and resources are loaded.
                Velneto.LorsaTix.UI.MessageBoxForm.SetButtonObject(new WizardButton());
                Velneto.LorsaTix.UI.MessageBoxForm.SetFontAndColors(
                    WizardData.GetFont(WizardData.ControlItem.Instructions),
                    WizardData.GetForeColor(WizardData.ControlItem.Instructions),
                    WizardData.GetBackColor(WizardData.ControlItem.Instructions),
                    WizardData.GetLinkColor(WizardData.ControlItem.Instructions));
                Velneto.LorsaTix.UI.MessageBoxForm.SetIcons(
                    Properties.Resources.MessageError,
                    Properties.Resources.MessageInformation,
                    Properties.Resources.MessageQuestion,
                    Properties.Resources.MessageWarning);
                Velneto.LorsaTix.UI.MessageBoxForm.SetLabels(
                    Resources.Strings.ButtonOk,
                    Resources.Strings.ButtonCancel,
                    Resources.Strings.ButtonYes,
                    Resources.Strings.ButtonNo,
                    Resources.Strings.ButtonAbort,
                    Resources.Strings.ButtonRetry,
                    Resources.Strings.ButtonIgnore);
                Velneto.LorsaTix.UI.MessageBoxForm.SetRtl(RtlHelper.IsRtl());
            }

            // skip actually displaying the message box when silent is true
            if (WizardData.Silent)
            {
                // The default silent result is OK, so silent callers that ask a yes or no question
                // should give the answer to return.
                return silentResult;
            }

            // if caption is null set to parent text
            if (caption == null && Program._mainForm != null && Program._mainForm.Text != null)
            {
                caption = Program._mainForm.Text;
            }

            // show the message
            // The dialog is modal to the given window, which may be null.
            using (Velneto.LorsaTix.UI.MessageBoxForm form = new Velneto.LorsaTix.UI.MessageBoxForm(
                text, caption, buttons, icon, defaultButton, link, address))
            {
                return form.ShowDialog(window);
            }
        }

        // class data
        private static bool _initialized = false;
	}
}
