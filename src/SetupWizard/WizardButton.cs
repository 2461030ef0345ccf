/*
 * A flat-styled button whose colors and border width follow its state. Each focus, mouse or
 * enabled event flips a private flag and calls SyncColors. SyncColors picks one palette from
 * WizardData's static properties, checking disabled first, then pressed, then hovered, then
 * normal. The font comes from WizardData when the control is created. When disabled, the text is
 * drawn by WizardData.DrawDisabledText instead of the base painter. Each instance sits in a static
 * list from construction until it is disposed.
 */
namespace Velneto.LorsaTix.SetupWizard
{
	public class WizardButton : System.Windows.Forms.Button
	{
  	// ***
    #region Constructor
    public WizardButton()
		{
			// Sets flat style, centered text and grow-only auto-size, with a floor of 100 by 28
			// pixels; SyncColors works through FlatAppearance, which only has an effect in flat
			// style.
			SetDefaultStyles();
			// Every instance is added to a static list, and taken off it again when disposed.
			_wizardButtons.Add(this);
		}
		#endregion
		// ***
		#region Public Properties
		// ***
		// Ignored properties
		[System.ComponentModel.Browsable(false)]
		public new bool AutoSize { get { return base.AutoSize; } set { base.AutoSize = value; } }
		/// <summary>
		/// These shadowing properties only hide the inherited members from the designer's property
		/// grid; each getter and setter passes straight through to the base member, so code can
		/// still set them.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public new System.Windows.Forms.AutoSizeMode AutoSizeMode { get { return base.AutoSizeMode; } set { base.AutoSizeMode = value; } }
		[System.ComponentModel.Browsable(false)]
		public new System.Windows.Forms.FlatStyle FlatStyle { get { return base.FlatStyle; } set { base.FlatStyle = value; } }
		[System.ComponentModel.Browsable(false)]
		public new System.Drawing.Image Image { get { return base.Image; } set { base.Image = value; } }
		[System.ComponentModel.Browsable(false)]
		public new System.Drawing.ContentAlignment ImageAlign { get { return base.ImageAlign; } set { base.ImageAlign = value; } }
		[System.ComponentModel.Browsable(false)]
		public new int ImageIndex { get { return base.ImageIndex; } set { base.ImageIndex = value; } }
		[System.ComponentModel.Browsable(false)]
		public new string ImageKey { get { return base.ImageKey; } set { base.ImageKey = value; } }
		[System.ComponentModel.Browsable(false)]
		public new System.Windows.Forms.ImageList ImageList { get { return base.ImageList; } set { base.ImageList = value; } }
		[System.ComponentModel.Browsable(false)]
		public new System.Drawing.ContentAlignment TextAlign { get { return base.TextAlign; } set { base.TextAlign = value; } }
		[System.ComponentModel.Browsable(false)]
		public new System.Windows.Forms.TextImageRelation TextImageRelation { get { return base.TextImageRelation; } set { base.TextImageRelation = value; } }
		[System.ComponentModel.Browsable(false)]
		public new bool UseVisualStyleBackColor { get { return base.UseVisualStyleBackColor; } set { base.UseVisualStyleBackColor = value; } }
    #endregion
    // ***
    #region Overrides
    protected override void OnCreateControl()
		{
			// Font and colors are applied here, once the control is being created, so the first
			// paint already uses the wizard palette rather than the defaults.
			WizardData.SetFont(this, WizardData.ControlItem.Button);
			SyncColors();
			base.OnCreateControl();
		}

		protected override void Dispose(bool disposing)
		{
			// The instance leaves the static list before the base dispose runs; a second dispose
			// call only makes List.Remove return false.
			_wizardButtons.Remove(this);
			base.Dispose(disposing);
		}

		protected override void OnEnabledChanged(System.EventArgs e)
		{
			SyncColors();
			base.OnEnabledChanged(e);
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs pevent)
		{
			// The disabled branch skips the base painter's text and draws the background, then the
			// text in the ForeColor that SyncColors set to ColorButtonTextDisabled.
			if (this.Enabled)
				base.OnPaint(pevent);
			else
			{
				// Paint the background when disabled
				base.OnPaintBackground(pevent);
				WizardData.DrawDisabledText(this, pevent, this.ForeColor);
			}
		}

		protected override bool ShowFocusCues
		{
			// The button stays flat as set in the constructor, so no dotted focus rectangle is
			// drawn; focus is shown only through the focus border sizes chosen in SyncColors.
			get { return this.FlatStyle != System.Windows.Forms.FlatStyle.Flat; }
		}

		protected override void OnGotFocus(System.EventArgs e)
		{
			base.OnGotFocus(e);
			// The flag guards SyncColors, so repeated focus events do not restyle the button
			// unless the state actually changed; the mouse handlers below follow the same pattern.
			if (!_hasFocus)
			{
				_hasFocus = true;
				SyncColors();
			}
		}

		protected override void OnLostFocus(System.EventArgs e)
		{
			base.OnLostFocus(e);
			if (_hasFocus)
			{
				_hasFocus = false;
				SyncColors();
			}
		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Pressed state outranks hover in SyncColors, so while the button is held down the
			// pressed palette shows even though the pointer is over it.
			if (!_mouseDown)
			{
				_mouseDown = true;
				SyncColors();
			}
		}

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (_mouseDown)
			{
				_mouseDown = false;
				SyncColors();
			}
		}

		protected override void OnMouseEnter(System.EventArgs e)
		{
			base.OnMouseEnter(e);
			if (!_mouseOver)
			{
				_mouseOver = true;
				SyncColors();
			}
		}

		protected override void OnMouseLeave(System.EventArgs e)
		{
			base.OnMouseLeave(e);
			if (_mouseOver)
			{
				_mouseOver = false;
				SyncColors();
			}
		}
		#endregion
		// ***
		#region Private Methods
		private void SetDefaultStyles()
		{
			// These assignments go through the shadowing properties above, which forward to the
			// base control.
			this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.UseVisualStyleBackColor = true;
			this.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// GrowOnly lets the button widen to fit longer text but keeps it from shrinking below
			// the 100 by 28 floor set next.
			AutoSize = true;
			AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
			if (this.Width < 100)
				this.Width = 100;
			if (this.Height < 28)
				this.Height = 28;
		}

		private void SyncColors()
		{
			// The branches run in priority order. For example, a disabled button that has focus
			// gets the disabled colors and SizeButtonBorderDisabledFocus, which is 2.
			this.SuspendLayout();
			if (!this.Enabled)
			{
				this.ForeColor = WizardData.ColorButtonTextDisabled;
				this.BackColor = WizardData.ColorButtonBackDisabled;
				this.FlatAppearance.BorderColor = WizardData.ColorButtonBorderDisabled;
				this.FlatAppearance.BorderSize = _hasFocus
					 ? WizardData.SizeButtonBorderDisabledFocus : WizardData.SizeButtonBorderDisabled;
			}
			else if (_mouseDown)
			{
				this.ForeColor = WizardData.ColorButtonTextDown;
				this.BackColor = WizardData.ColorButtonBackDown;
				this.FlatAppearance.BorderColor = WizardData.ColorButtonBorderDown;
				this.FlatAppearance.BorderSize = _hasFocus
					 ? WizardData.SizeButtonBorderDownFocus : WizardData.SizeButtonBorderDown;
			}
			else if (_mouseOver)
			{
				this.ForeColor = WizardData.ColorButtonTextOver;
				this.BackColor = WizardData.ColorButtonBackOver;
				this.FlatAppearance.BorderColor = WizardData.ColorButtonBorderOver;
				this.FlatAppearance.BorderSize = _hasFocus
					 ? WizardData.SizeButtonBorderOverFocus : WizardData.SizeButtonBorderOver;
			}
			else
			{
				this.ForeColor = WizardData.ColorButtonText;
				this.BackColor = WizardData.ColorButtonBack;
				this.FlatAppearance.BorderColor = WizardData.ColorButtonBorder;
				this.FlatAppearance.BorderSize = _hasFocus
					 ? WizardData.SizeButtonBorderFocus : WizardData.SizeButtonBorder;
			}
			// A flat button normally swaps in its own hover and pressed background colors. Copying
			// the chosen BackColor into both keeps the palette picked above visible in every
			// state.
			this.FlatAppearance.MouseOverBackColor = this.BackColor;
			this.FlatAppearance.MouseDownBackColor = this.BackColor;
			this.ResumeLayout(true);
		}

		#endregion
    // ***
    #region Private Members

    bool _mouseOver;
    bool _mouseDown;
    bool _hasFocus;
    /// <summary>
    /// Shared by every WizardButton; it holds a reference to each live instance until Dispose
    /// removes it.
    /// </summary>
    static System.Collections.Generic.List<WizardButton> _wizardButtons = new System.Collections.Generic.List<WizardButton>();

    #endregion
  }
}
