/*
 * A fixed table of layout margins, fonts and colors for the wizard's controls. Each ControlItem
 * value is the row index into _controlMargin. The margin getters read either the Control or the
 * Text margin set of a row and fall back to the Container row. The button palette properties feed
 * WizardButton.SyncColors. GetTextSize and DrawDisabledText measure and draw text for the list and
 * button controls.
 */
namespace Velneto.LorsaTix.SetupWizard
{
	public partial class WizardData
	{
		#region Public Class
		/// <summary>
		/// One row of the layout table: a fixed Width and Height plus three margin sets. Only
		/// TaskbarIcon's Width and Title's and Header's Heights are read in this class.
		/// </summary>
		public class ControlMargin
		{
			public ControlMargin(int width, int height, Margin_t control, Margin_t text, Margin_t description)
			{
				Width = width;
				Height = height;
				Control = control;
				Text = text;
				Description = description;
			}

			public int Width = 0;
			public int Height = 0;
			public Margin_t Control = new Margin_t(0, 0, 0, 0);
			public Margin_t Text = new Margin_t(0, 0, 0, 0);
			public Margin_t Description = new Margin_t(0, 0, 0, 0);
		};

		/// <summary>
		/// Four pixel margins, one per side. The constructor arguments come in left, top, right,
		/// bottom order.
		/// </summary>
		public class Margin_t
		{
			public Margin_t(int left, int top, int right, int bottom)
			{
				Left = left;
				Top = top;
				Right = right;
				Bottom = bottom;
			}

			public int Left = 0;
			public int Top = 0;
			public int Right = 0;
			public int Bottom = 0;
		};

		#endregion
		#region Enums
		/// <summary>
		/// The order of these values is the row order of _controlMargin, and ControlItem_count is
		/// Disabled plus one, so a new item must go before Disabled and get a matching row.
		/// </summary>
		public enum ControlItem
		{
			Container,
			Title,
			Header,
			Sections,
			Choices,
			Choice,
			Text,
			TaskbarIcon,
			Button,
			Disabled
		}

		#endregion
		#region Public Static Methods
		/// <summary>
		/// Title, Header, Sections, Choices and Choice get opaque white. Every other item gets
		/// white with zero alpha, which is fully transparent.
		/// </summary>
		public static System.Drawing.Color GetBackColor(ControlItem controlItem)
		{
			switch (controlItem)
			{
				case ControlItem.Title:
				case ControlItem.Header:
				case ControlItem.Sections:
				case ControlItem.Choices:
				case ControlItem.Choice:
					return System.Drawing.Color.FromArgb(255, 255, 255, 255);
				default:
					return System.Drawing.Color.FromArgb(0, 255, 255, 255);
			}
		}

		/// <summary>
		/// Title and Header return their Text top margin, Choice its Control top margin, and all
		/// other items the Container's Control top margin. With the current table each of these is
		/// 8.
		/// </summary>
		public static int GetTopMargin(ControlItem controlItem)
		{
			switch (controlItem)
			{
				case ControlItem.Title:
					return _controlMargin[(int)controlItem].Text.Top;
				case ControlItem.Header:
					return _controlMargin[(int)controlItem].Text.Top;
				case ControlItem.Choice:
					return _controlMargin[(int)controlItem].Control.Top;
				default:
					break;
			}
			return _controlMargin[(int)ControlItem.Container].Control.Top;
		}

		/// <summary>
		/// Title, Header and Choice use their own Text left margin. Everything else, including
		/// Choices and Text, falls back to the Container's 8.
		/// </summary>
		public static int GetLeftMargin(ControlItem controlItem)
		{
			switch (controlItem)
			{
				case ControlItem.Title:
				case ControlItem.Header:
				case ControlItem.Choice:
					return _controlMargin[(int)controlItem].Text.Left;
				default:
					break;
			}
			return _controlMargin[(int)ControlItem.Container].Control.Left;
		}

		/// <summary>
		/// WizardListPanel uses this as the top margin of every row after the first. Title gives
		/// its Control bottom, Choice its Text bottom, and others the Container's; each is 8 in the
		/// current table.
		/// </summary>
		public static int GetChoiceGap(ControlItem controlItem)
		{
			switch (controlItem)
			{
				case ControlItem.Title:
					return _controlMargin[(int)controlItem].Control.Bottom;
				case ControlItem.Choice:
					return _controlMargin[(int)controlItem].Text.Bottom;
				default:
					break;
			}
			return _controlMargin[(int)ControlItem.Container].Control.Bottom;
		}

		/// <summary>
		/// 24 from the TaskbarIcon row; the matching height getter returns that row's Height, which
		/// is 0.
		/// </summary>
		public static int GetTaskbarIconWidth()
		{
			return _controlMargin[(int)ControlItem.TaskbarIcon].Width;
		}

		public static int GetTaskbarIconHeight()
		{
			return _controlMargin[(int)ControlItem.TaskbarIcon].Height;
		}

		public static void SetFont(System.Windows.Forms.Control control, ControlItem controlItem)
		{
			// The color is reset to opaque black before the switch, so only Sections can change
			// it. Container, Choices, TaskbarIcon and Disabled keep the control's current font.
			control.ForeColor = System.Drawing.Color.FromArgb(255, 0, 0, 0);
			switch (controlItem)
			{
				case ControlItem.Title:
					// Point sizes per item: Title 24, Header 18, Sections and Choice 12, Text and
					// Button 9.
					control.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
					break;
				case ControlItem.Header:
					control.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
					break;
				case ControlItem.Sections:
					control.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
					// Under Sections, buttons (WizardButton included) stay black while other
					// controls get RGB 0, 0, 128.
					if (control is System.Windows.Forms.Button)
					{
						control.ForeColor = System.Drawing.Color.FromArgb(255, 0, 0, 0);
					}
					else
					{
						control.ForeColor = System.Drawing.Color.FromArgb(255, 0, 0, 128);
					}
					break;
				case ControlItem.Choice:
					control.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
					break;
				case ControlItem.Text:
					control.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
					break;
				case ControlItem.Button:
					control.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
					break;
				default:
					break;
			}
		}

		public static System.Drawing.Font GetSecondaryFont(System.Drawing.Font font)
		{
			// Same family and style, 3 points larger. For example, a 9-point font gives a 12-point
			// one.
			return new System.Drawing.Font(font.OriginalFontName, font.Size + 3F, font.Style, System.Drawing.GraphicsUnit.Point, 0);
		}

		public static System.Drawing.Color GetTextColor(ControlItem controlItem)
		{
			switch (controlItem)
			{
				case ControlItem.Disabled:
					// The disabled grey matches ColorButtonTextDisabled, RGB 186 on each channel.
					return System.Drawing.Color.FromArgb(255, 186, 186, 186);
				default:
					return System.Drawing.Color.FromArgb(255, 0, 0, 0);
			}
		}

		public static System.Drawing.Color GetSecondaryTextColor(System.Drawing.Color color)
		{
			// Each color channel is scaled to two thirds, multiplying before dividing so integer
			// division truncates only once. For example, 186 becomes 372 / 3 = 124 and 255 becomes
			// 170. Alpha is kept.
			return System.Drawing.Color.FromArgb(color.A, color.R * 2 / 3, color.G * 2 / 3, color.B * 2 / 3);
		}

		/// <summary>
		/// Gets the appropriate text size. This does not take RTL into account.
		/// </summary>
		public static System.Drawing.Size GetTextSize(string text, System.Windows.Forms.Control control, int maxWidth = -1)
		{
			// A maxWidth of -1 means use the control's width minus the Choices row's left and
			// right Control and Text margins. All four are 0 in the current table, so a 400-wide
			// control gives 400.
			var maxWidth1 = (maxWidth == -1) ? control.Width - (_controlMargin[(int)ControlItem.Choices].Control.Left + _controlMargin[(int)ControlItem.Choices].Control.Right + _controlMargin[(int)ControlItem.Choices].Text.Left + _controlMargin[(int)ControlItem.Choices].Text.Right) : maxWidth;
			// The height of 1 is only a placeholder; with WordBreak the width limits line length
			// and the returned height grows with the number of wrapped lines.
			var size = System.Windows.Forms.TextRenderer.MeasureText(text, control.Font, new System.Drawing.Size(maxWidth1, 1), System.Windows.Forms.TextFormatFlags.NoClipping | System.Windows.Forms.TextFormatFlags.WordBreak);
			// Adds 4 pixels of width slack to the measured text; the height is returned unchanged.
			return new System.Drawing.Size(size.Width + 4, size.Height);
		}

		public static void DrawDisabledText(System.Windows.Forms.Control control, System.Windows.Forms.PaintEventArgs e, System.Drawing.Color? foreColor = null)
		{
			if (foreColor == null)
				foreColor = control.ForeColor;
			// Anti-aliasing is turned off only if it was on, and restored to AntiAlias afterwards,
			// so the caller's Graphics state is left as it was.
			bool prevsmoothingenabled = (e.Graphics.SmoothingMode == System.Drawing.Drawing2D.SmoothingMode.AntiAlias);
			if (prevsmoothingenabled)
				e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;

			// A white copy is drawn one pixel right and down, then the text in foreColor at the
			// origin, giving an engraved look. HidePrefix keeps an ampersand from showing as an
			// underline.
			System.Windows.Forms.TextRenderer.DrawText(e.Graphics, control.Text, control.Font, new System.Drawing.Point(1, 1), System.Drawing.Color.FromArgb(255, 255, 255, 255), System.Windows.Forms.TextFormatFlags.GlyphOverhangPadding
				 | System.Windows.Forms.TextFormatFlags.HorizontalCenter | System.Windows.Forms.TextFormatFlags.HidePrefix);
			System.Windows.Forms.TextRenderer.DrawText(e.Graphics, control.Text, control.Font, new System.Drawing.Point(0, 0), (System.Drawing.Color)foreColor, System.Windows.Forms.TextFormatFlags.GlyphOverhangPadding
				 | System.Windows.Forms.TextFormatFlags.HorizontalCenter | System.Windows.Forms.TextFormatFlags.HidePrefix);

			if (prevsmoothingenabled)
				e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
		}
		#endregion
		#region Public Static properties
		/// <summary>
		/// Title is 33 and Header 22, from the Height column of their rows.
		/// </summary>
		public static int TitleHeight { get { return _controlMargin[(int)ControlItem.Title].Height; } }
		public static int HeaderHeight { get { return _controlMargin[(int)ControlItem.Header].Height; } }
		/// <summary>
		/// Normal and hover backgrounds are the same color, so hovering is shown only by the border
		/// switching to RGB 0, 165, 255.
		/// </summary>
		public static System.Drawing.Color ColorButtonBack { get { return System.Drawing.Color.FromArgb(255, 253, 244, 214); } }
		public static System.Drawing.Color ColorButtonBackDown { get { return System.Drawing.Color.FromArgb(255, 254, 247, 223); } }
		public static System.Drawing.Color ColorButtonBackOver { get { return System.Drawing.Color.FromArgb(255, 253, 244, 214); } }
		public static System.Drawing.Color ColorButtonBackDisabled { get { return System.Drawing.Color.FromArgb(255, 246, 246, 246); } }
		public static System.Drawing.Color ColorButtonBorder { get { return System.Drawing.Color.FromArgb(255, 0, 0, 128); } }
		public static System.Drawing.Color ColorButtonBorderDown { get { return System.Drawing.Color.FromArgb(255, 0, 0, 128); } }
		public static System.Drawing.Color ColorButtonBorderOver { get { return System.Drawing.Color.FromArgb(255, 0, 165, 255); } }
		public static System.Drawing.Color ColorButtonBorderDisabled { get { return System.Drawing.Color.FromArgb(255, 186, 186, 186); } }
		public static System.Drawing.Color ColorButtonText { get { return System.Drawing.Color.FromArgb(255, 0, 0, 0); } }
		public static System.Drawing.Color ColorButtonTextDown { get { return System.Drawing.Color.FromArgb(255, 0, 0, 0); } }
		public static System.Drawing.Color ColorButtonTextOver { get { return System.Drawing.Color.FromArgb(255, 0, 0, 0); } }
		public static System.Drawing.Color ColorButtonTextDisabled { get { return System.Drawing.Color.FromArgb(255, 186, 186, 186); } }
		/// <summary>
		/// Each focus size equals its non-focus size: pressed and disabled borders are 2 pixels,
		/// and normal and hover borders are 1.
		/// </summary>
		public static int SizeButtonBorder { get { return 1; } }
		public static int SizeButtonBorderFocus { get { return 1; } }
		public static int SizeButtonBorderDown { get { return 2; } }
		public static int SizeButtonBorderDownFocus { get { return 2; } }
		public static int SizeButtonBorderOver { get { return 1; } }
		public static int SizeButtonBorderOverFocus { get { return 1; } }
		public static int SizeButtonBorderDisabled { get { return 2; } }
		public static int SizeButtonBorderDisabledFocus { get { return 2; } }
		#endregion
		#region Private Static fields
		/// <summary>
		/// The number of ControlItem values, which is also the length of _controlMargin.
		/// </summary>
		const int ControlItem_count = (int)ControlItem.Disabled + 1;
		/// <summary>
		/// Rows follow ControlItem order: each row lists Width, Height, then the Control, Text and
		/// Description margins. The trailing notes name the control type each row goes with.
		/// </summary>
		static ControlMargin[] _controlMargin = new ControlMargin[ControlItem_count] 
		{
			new ControlMargin(0, 0, new Margin_t(8, 8, 8, 8), new Margin_t(0, 0, 0, 0), new Margin_t(0, 0, 0, 0)),	// ControlItem.Container = WizardPanel
			new ControlMargin(0, 33, new Margin_t(8, 8, 8, 8), new Margin_t(8, 8, 8, 8), new Margin_t(0, 0, 0, 0)),	// ControlItem.Title = WizardListPanel
			new ControlMargin(0, 22, new Margin_t(8, 8, 8, 8), new Margin_t(8, 8, 8, 8), new Margin_t(0, 0, 0, 0)),	// ControlItem.Header = WizardListPanel
			new ControlMargin(0, 0, new Margin_t(8, 8, 8, 8), new Margin_t(8, 8, 8, 8), new Margin_t(0, 0, 0, 0)),		// ControlItem.Sections = WizardListPanelStep
			new ControlMargin(0, 0, new Margin_t(0, 4, 0, 0), new Margin_t(0, 0, 0, 0), new Margin_t(0, 0, 0, 0)),	// ControlItem.Choices = WizardListPanel
			new ControlMargin(0, 0, new Margin_t(2, 8, 2, 8), new Margin_t(8, 8, 8, 8), new Margin_t(8, 8, 8, 8)),	// ControlItem.Choice = WizardListPanelBaseControl
			new ControlMargin(0, 37, new Margin_t(8, 8, 8, 8), new Margin_t(8, 8, 8, 8), new Margin_t(0, 0, 0, 0)), // ControlItem.Text = WizardListPanelText
			new ControlMargin(24, 0, new Margin_t(0, 0, 0, 4), new Margin_t(0, 0, 0, 0), new Margin_t(0, 0, 0, 0)),	// ControlItem.TaskbarIcon = WizardPTaskbarIcon
			new ControlMargin(0, 0, new Margin_t(8, 8, 8, 8), new Margin_t(8, 0, 8, 8), new Margin_t(0, 0, 0, 0)), //WizardButton.
			new ControlMargin(0, 0, new Margin_t(8, 8, 8, 8), new Margin_t(24, 10, 24, 10), new Margin_t(0, 0, 0, 0))		// ControlItem.Disabled 
		};
		#endregion
	}
}
