/*
 * Builds a dialog box whose look comes from static settings shared by every box. The setters store
 * a font, colours, icons, button texts, a button type and a right-to-left flag in static fields.
 * The constructor reads those fields when it builds each box, so a later setter call does not
 * change a box that already exists. The constructor stacks the icon, the measured text and an
 * optional link, then lines the buttons up from the right edge and sizes the form to fit. Each
 * button carries a DialogResult, so a box shown modally returns the result of the button that was
 * pressed.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Velneto.LorsaTix.UI
{
	/// <summary>
	/// The program's own message box: the text, an icon, an optional link and the buttons, in the
	/// font, colours, images and button texts that the static setters give to every box.
	/// </summary>
	public class MessageBoxForm : Form
	{
		#region Settings shared by every message box
		/// <summary>
		/// Only the type of this button is used: each box creates new buttons of that type through
		/// its parameterless constructor, so properties set on the given button are not copied.
		/// </summary>
		public static void SetButtonObject(Button button)
		{
			_buttonObject = button;
		}

		public static void SetFontAndColors(Font font, Color foreColor, Color backColor, Color linkColor)
		{
			_font = font;
			_foreColor = foreColor;
			_backColor = backColor;
			_linkColor = linkColor;
		}

		public static void SetIcons(Image error, Image information, Image question, Image warning)
		{
			_iconError = error;
			_iconInformation = information;
			_iconQuestion = question;
			_iconWarning = warning;
		}

		public static void SetLabels(String ok, String cancel, String yes, String no, String abort, String retry, String ignore)
		{
			_labelOk = ok;
			_labelCancel = cancel;
			_labelYes = yes;
			_labelNo = no;
			_labelAbort = abort;
			_labelRetry = retry;
			_labelIgnore = ignore;
		}

		public static void SetRtl(bool rtl)
		{
			_rtl = rtl;
		}
		#endregion

		/// <summary>
		/// Lays the box out: the icon on the left, the text beside it, the link under the text and
		/// the buttons at the bottom right.
		/// </summary>
		public MessageBoxForm(String text, String caption, MessageBoxButtons buttons, MessageBoxIcon icon,
			MessageBoxDefaultButton defaultButton, String link, String address)
		{
			SuspendLayout();
			Text = caption ?? "";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			// A setting that was never given (a null font or an empty colour) leaves the form's
			// own default in place.
			if (_font != null)
				Font = _font;
			if (!_backColor.IsEmpty)
				BackColor = _backColor;
			if (!_foreColor.IsEmpty)
				ForeColor = _foreColor;

			int left = 16;
			Image image = GetIcon(icon);
			if (image != null)
			{
				PictureBox pictureBox = new PictureBox();
				pictureBox.Name = "_pictureBoxIcon";
				pictureBox.Image = image;
				pictureBox.Location = new Point(16, 16);
				pictureBox.Size = image.Size;
				Controls.Add(pictureBox);
				// The text starts 12 pixels right of the icon. For example, a 32-pixel icon at 16
				// ends at 48, so the text starts at 60.
				left = pictureBox.Right + 12;
			}

			Label label = new Label();
			label.Name = "_labelText";
			label.Location = new Point(left, 16);
			label.Text = text ?? "";
			label.UseMnemonic = false;
			// Long texts wrap at 420 pixels.
			label.Size = TextRenderer.MeasureText(label.Text, Font, new Size(420, 0), TextFormatFlags.WordBreak);
			Controls.Add(label);
			// The link and buttons go below whichever is lower, the text or the icon.
			int bottom = Math.Max(label.Bottom, image == null ? 0 : 16 + image.Height);

			if (!String.IsNullOrEmpty(link))
			{
				LinkLabel linkLabel = new LinkLabel();
				linkLabel.Name = "_linkLabel";
				linkLabel.AutoSize = true;
				linkLabel.Location = new Point(left, bottom + 12);
				linkLabel.Text = link;
				if (!_linkColor.IsEmpty)
					linkLabel.LinkColor = linkLabel.ActiveLinkColor = linkLabel.VisitedLinkColor = _linkColor;
				linkLabel.LinkClicked += delegate
				{
					// A link that cannot be opened leaves the box as it is.
					try
					{
						Process.Start(address);
					}
					catch
					{
					}
				};
				Controls.Add(linkLabel);
				bottom = linkLabel.Bottom;
			}

			DialogResult[] results = GetResults(buttons);
			// The default-button values are multiples of 256, so shifting by 8 gives a button
			// index. For example, Button3 is 512, which gives 2; with only Retry and Cancel, 2 is
			// out of range and falls back to 0.
			int defaultIndex = (int)defaultButton >> 8;
			if (defaultIndex >= results.Length)
				defaultIndex = 0;
			// Each button is allowed 108 pixels, so three buttons make the box at least 16 + 324 =
			// 340 wide, even when the text is narrower.
			int width = Math.Max(label.Right + 16, 16 + results.Length * 108);
			int x = width - 16;
			int buttonsTop = bottom + 20;
			bottom = buttonsTop;
			// The buttons are placed from the right, so the first one ends up leftmost.
			for (int i = results.Length - 1; i >= 0; i--)
			{
				Button button = _buttonObject != null ? (Button)Activator.CreateInstance(_buttonObject.GetType()) : new Button();
				button.Name = "_button" + results[i].ToString();
				button.Text = GetLabel(results[i]);
				button.DialogResult = results[i];
				button.Location = new Point(x - button.Width, buttonsTop);
				// There is an 8-pixel gap between buttons. For example, at width 340, x starts at
				// 324; a 75-wide button sits at 249, and the next one ends at 241.
				x = button.Left - 8;
				Controls.Add(button);
				if (i == defaultIndex)
					AcceptButton = button;
				// Esc is mapped to the Cancel button, or to the only button when there is just
				// one.
				if (results[i] == DialogResult.Cancel || results.Length == 1)
					CancelButton = button;
				bottom = Math.Max(bottom, button.Bottom);
			}
			ClientSize = new Size(width, bottom + 16);
			if (_rtl)
			{
				RightToLeft = RightToLeft.Yes;
				// This runs after every control has been added, so it is given the complete set.
				Velneto.LorsaTix.SetupWizard.RtlHelper.FlipControls(Controls);
			}
			ResumeLayout(true);
		}

		#region Private Methods
		/// <summary>
		/// An icon kind that has no image set gives null, which leaves out the picture and keeps
		/// the text at 16.
		/// </summary>
		static Image GetIcon(MessageBoxIcon icon)
		{
			switch (icon)
			{
				case MessageBoxIcon.Error:
					return _iconError;
				case MessageBoxIcon.Information:
					return _iconInformation;
				case MessageBoxIcon.Question:
					return _iconQuestion;
				case MessageBoxIcon.Warning:
					return _iconWarning;
				default:
					return null;
			}
		}

		/// <summary>
		/// A button set not listed here gets a single OK button.
		/// </summary>
		static DialogResult[] GetResults(MessageBoxButtons buttons)
		{
			switch (buttons)
			{
				case MessageBoxButtons.OKCancel:
					return new DialogResult[] { DialogResult.OK, DialogResult.Cancel };
				case MessageBoxButtons.AbortRetryIgnore:
					return new DialogResult[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
				case MessageBoxButtons.YesNoCancel:
					return new DialogResult[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
				case MessageBoxButtons.YesNo:
					return new DialogResult[] { DialogResult.Yes, DialogResult.No };
				case MessageBoxButtons.RetryCancel:
					return new DialogResult[] { DialogResult.Retry, DialogResult.Cancel };
				default:
					return new DialogResult[] { DialogResult.OK };
			}
		}

		/// <summary>
		/// OK, and any result not listed here, uses the OK text.
		/// </summary>
		static String GetLabel(DialogResult result)
		{
			switch (result)
			{
				case DialogResult.Cancel:
					return _labelCancel;
				case DialogResult.Yes:
					return _labelYes;
				case DialogResult.No:
					return _labelNo;
				case DialogResult.Abort:
					return _labelAbort;
				case DialogResult.Retry:
					return _labelRetry;
				case DialogResult.Ignore:
					return _labelIgnore;
				default:
					return _labelOk;
			}
		}
		#endregion

		#region Private Members
		static Button _buttonObject;
		static Font _font;
		static Color _foreColor;
		static Color _backColor;
		static Color _linkColor;
		static Image _iconError;
		static Image _iconInformation;
		static Image _iconQuestion;
		static Image _iconWarning;
		/// <summary>
		/// The button texts stay in English until SetLabels is called.
		/// </summary>
		static String _labelOk = "OK";
		static String _labelCancel = "Cancel";
		static String _labelYes = "Yes";
		static String _labelNo = "No";
		static String _labelAbort = "Abort";
		static String _labelRetry = "Retry";
		static String _labelIgnore = "Ignore";
		static bool _rtl;
		#endregion
	}
}
