using System;
using System.Drawing;
using System.Windows.Forms;

namespace Velneto.LorsaTix.SetupWizard
{
  /// <summary>
  /// represents a WizardListPanel base control
  /// 
  /// technically contains the code to show a graphic, and text inline next to it
  /// we really don't use this directly - but it is used by step (with graphics that change over time),
  /// checkboxes, radio buttons, and text selections
  /// </summary>
  public class WizardListPanelBaseControl : TableLayoutPanel, IDriverRtl
  {
    #region IDriverRtl Members

    /// <summary>
    /// Only a real change of the value flips the child controls, so setting the same value twice
    /// does not mirror them back.
    /// </summary>
    private bool  m_blRtl;

    /// <summary>
    /// If set mirrors all controls.
    /// If alignment is set to automatic controls will adjust alignment.
    /// </summary>
    public bool IsRtl
    {
      get
      {
        return m_blRtl;
      }
      set
      {
        if (value != m_blRtl)
        {
          m_blRtl = value;
          // Flipping is a toggle, so going from true to false mirrors the controls back.
          RtlHelper.FlipControls(Controls, true);
        }
      }
    }

    #endregion //IDriverRtl Members

    #region internal controls

    /// <summary>
    /// represents the section icon at the beginning of our control (if we have one)
    /// </summary>
    private PictureBox _buttonGraphic = null;

    /// <summary>
    /// represents the primary text of our control
    /// </summary>
    private LinkLabelEx _buttonText = null;

    /// <summary>
    /// represents the descriptive text below our control (or nothing if no descriptive text)
    /// </summary>
    private Label _buttonDesc = null;

    /// <summary>
    /// used internally to determine our custom properties
    /// </summary>
    WizardData.ControlItem _controlItem = WizardData.ControlItem.Body;

    /// <summary>
    /// if we reprsent a selectable control, this is our selection state
    /// </summary>
    /// <remarks>captures the click event</remarks>
    private bool _checked = false;

    /// <summary>
    /// represents the size of the graphic portion of the object (Empty if none)
    /// </summary>
    Size _sizeGraphic = Size.Empty;
    #endregion

    #region internal flags

    /// <summary>
    /// our enabled state (are we blocking clicks?)
    /// </summary>
    private bool _enabled = true;

    /// <summary>
    /// if we aren't three state, we can't be set to indeterminate
    /// </summary>
    private bool _threeState = false;

    /// <summary>
    /// our checkstate (used for section headers)
    /// </summary>
    private CheckState _checkState = CheckState.Indeterminate;
    /// <summary>
    /// our 'down' state (used with graphic to show different states)
    /// </summary>
    private bool _down = false;

    /// <summary>
    /// our 'mouse hover' state (used with graphics to show different states)
    /// </summary>
    private bool _hover = false;

    #endregion

    /// <summary>
    /// Base for step, check box, radio and text entries: an optional graphic in column 0, the text
    /// in column 1 and an optional description under it.
    /// </summary>
    public WizardListPanelBaseControl(WizardData.ControlItem controlItem = WizardData.ControlItem.Choice,
                                 bool threeState = false)
      : base()
    {
      _controlItem = controlItem;
      _threeState = threeState;
    }


    #region properties

    /// <summary>
    /// gets or sets the field indicating whether the control is in the checked state.
    /// </summary>
    public bool Checked
    {
      get { return _checked; }
      set
      {
        if (_checked != value)
        {
          // CheckState is updated first so that the redraw it triggers sees both values in
          // agreement.
          CheckState = value ? CheckState.Checked : CheckState.Unchecked;
          _checked = value;
          SyncGraphic();
        }
      }
    }

    /// <summary>
    /// gets or sets the check state of the control.
    /// </summary>
    public CheckState CheckState
    {
      get { return _checkState; }
      set
      {
        // Two-state controls silently ignore Indeterminate. The initial value is still
        // Indeterminate until Checked or CheckState is set.
        if (!_threeState && value == CheckState.Indeterminate)
          return;

        if (_checkState != value)
        {
          _checkState = value;
          SyncGraphic();
        }
      }
    }

    /// <summary>
    /// enabled state for the button (disabled means we don't do anything when clicked)
    /// </summary>
    public bool Enabled
    {
      // This hides Control.Enabled rather than overriding it, so the panel itself stays enabled
      // and only the child controls and the graphic change.
      get { return _enabled; }
      set
      {
        if (_enabled != value)
        {
          _enabled = value;
          if (_buttonGraphic != null)
            _buttonGraphic.Enabled = value;
          if (_buttonText != null)
            _buttonText.Enabled = value;
          if (_buttonDesc != null)
            _buttonDesc.Enabled = value;
          SyncGraphic();
        }
      }
    }

    /// <summary>
    /// the main text of our object
    /// </summary>
    public override string Text
    {
      // Before Initialize there are no children, so the getter returns "" and the setter does
      // nothing.
      get { return _buttonText == null ? "" : _buttonText.Text; }
      set
      {
        if (_buttonText != null)
          _buttonText.Text = value;
      }
    }
    #endregion

    #region virtual functions

    /// <summary>
    /// given our current state, return the appropriate graphic
    /// </summary>
    /// <remarks>a class derived off of base control must implement this to do something</remarks>
    /// <param name="mouseDown"></param>
    /// <param name="mouseHover"></param>
    /// <returns></returns>
    protected virtual Image GetGraphic(bool mouseDown, bool mouseHover)
    {
      // The base returns null, which leaves the PictureBox empty.
      return null;
    }

    #endregion

    #region internal functions

    /// <summary>
    /// given the basic inforation, initialize our controls and layout its rendering
    /// </summary>
    /// <param name="widthMax"></param>
    /// <param name="heightMin"></param>
    /// <param name="name"></param>
    /// <param name="text"></param>
    /// <param name="description"></param>
    /// <param name="sizeGraphic"></param>
    /// <param name="cursor"></param>
    protected void Initialize(int widthMax, int heightMin,
                              string name,
                              string text,
                              string description,
                              Size sizeGraphic,
                              Cursor cursor = null)
    {
      // This must be stored before NonTextWidth is called on the next line.
      _sizeGraphic = sizeGraphic;
      // Example: a widthMax of 400 with a 20 pixel graphic and a gap of 8 leaves 372 pixels for
      // the text.
      int nTextWidth = widthMax - NonTextWidth();

      // An empty size means no PictureBox is created, and also no mouse state tracking on the
      // children.
      bool hasGraphic = sizeGraphic != Size.Empty;

      SuspendLayout();

      AutoSize = true;
      AutoSizeMode = AutoSizeMode.GrowAndShrink;
      Location = new Point(0, 0);
      Margin = new Padding(0, 0, 0, 0);
      MinimumSize = new Size(0, heightMin);
      Name = name;
      Padding = new Padding(0, 0, 0, 0);
      // On every resize the text width is recomputed so that wrapping follows the new width.
      SizeChanged += new EventHandler(control_SizeChanged);
      TabIndex = 0;
      TabStop = true;
      ColumnCount = 2;
      ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
      ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
      if (string.IsNullOrEmpty(description))
      {
        RowCount = 1;
        RowStyles.Add(new RowStyle(SizeType.AutoSize));
      }
      else
      {
        RowCount = 2;
        RowStyles.Add(new RowStyle(SizeType.AutoSize));
        RowStyles.Add(new RowStyle(SizeType.AutoSize));
      }
      if (hasGraphic)
      {
        _buttonGraphic = new PictureBox();
        _buttonGraphic.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        _buttonGraphic.Click += new EventHandler(internalControl_Click);
        if (cursor != null)
          _buttonGraphic.Cursor = cursor;
        _buttonGraphic.Location = new Point(0, 0);
        _buttonGraphic.Margin = new Padding(0, 0, WizardData.GetGraphicGap(_controlItem), 0);
        _buttonGraphic.MouseDown += new MouseEventHandler(internalControl_MouseDown);
        _buttonGraphic.MouseEnter += new EventHandler(internalControl_MouseEnter);
        _buttonGraphic.MouseLeave += new EventHandler(internalControl_MouseLeave);
        _buttonGraphic.MouseUp += new MouseEventHandler(internalControl_MouseUp);
        _buttonGraphic.Name = name + "_graphic";
        _buttonGraphic.Padding = new Padding(0, 0, 0, 0);
        _buttonGraphic.Size = sizeGraphic;
        _buttonGraphic.SizeMode = PictureBoxSizeMode.Normal;
        _buttonGraphic.TabIndex = 0;
        // Draws the first image before the control is shown. This relies on the subclass images
        // already being loaded.
        SyncGraphic();
        Controls.Add(_buttonGraphic);
        SetRow(_buttonGraphic, 0);
        SetColumn(_buttonGraphic, 0);
      }
      _buttonText = new LinkLabelEx();
      _buttonText.AutoSize = true;
      _buttonText.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      _buttonText.ActiveLinkColor = WizardData.GetForeColor(_controlItem);
      _buttonText.ForeColor = WizardData.GetForeColor(_controlItem);
      _buttonText.LinkBehavior = LinkBehavior.NeverUnderline;
      _buttonText.LinkColor = WizardData.GetForeColor(_controlItem);
      _buttonText.VisitedLinkColor = WizardData.GetForeColor(_controlItem);
      _buttonText.Click += new EventHandler(internalControl_Click);
      _buttonText.Cursor = cursor == null ? Cursors.Default : cursor;
      WizardData.SetFont(_buttonText, _controlItem);
      _buttonText.Location = new Point(0, 0);
      // Throws when text is null. The whole text is the link, so the control takes focus and
      // keyboard input like a link.
      _buttonText.LinkArea = new LinkArea(0, text.Length);
      _buttonText.Margin = new Padding(0, 0, 0, 0);
      // Setting the minimum equal to the maximum fixes the width, so AutoSize only grows the
      // height and long text wraps.
      _buttonText.MinimumSize
        = _buttonText.MaximumSize
        = new Size(nTextWidth, 0);
      if (hasGraphic)
      {
        _buttonText.MouseDown += new MouseEventHandler(internalControl_MouseDown);
        _buttonText.MouseEnter += new EventHandler(internalControl_MouseEnter);
        _buttonText.MouseLeave += new EventHandler(internalControl_MouseLeave);
        _buttonText.MouseUp += new MouseEventHandler(internalControl_MouseUp);
      }
      _buttonText.Name = name + "_text";
      // The Paint handler replaces the normal drawing so that disabled text can be drawn in the
      // disabled color.
      _buttonText.Paint += new PaintEventHandler(internalControl_Paint);
      _buttonText.TabIndex = 1;
      _buttonText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      _buttonText.Text = text;
      _buttonText.UseMnemonic = true;
      Controls.Add(_buttonText);
      SetRow(_buttonText, 0);
      SetColumn(_buttonText, 1);
      // A null or empty description leaves _buttonDesc null, and every later use checks for null.
      if (!string.IsNullOrEmpty(description))
      {
        _buttonDesc = new System.Windows.Forms.Label();
        _buttonDesc.AutoSize = true;
        _buttonDesc.Click += new EventHandler(internalControl_Click);
        if (cursor != null)
         _buttonDesc.Cursor = cursor;
        _buttonDesc.Enabled = true;
        WizardData.SetFont(_buttonDesc, WizardData.ControlItem.Description);
        _buttonDesc.ForeColor = WizardData.GetForeColor(WizardData.ControlItem.Description);
        _buttonDesc.Location = new Point(0, 0);
        _buttonDesc.TextAlign = System.Drawing.ContentAlignment.TopLeft;
        _buttonDesc.Margin = new Padding(0, 4, 0, 0);
        _buttonDesc.MinimumSize
          = _buttonDesc.MaximumSize
          = new Size(nTextWidth, 0);
        if (hasGraphic)
        {
          _buttonDesc.MouseDown += new MouseEventHandler(internalControl_MouseDown);
          _buttonDesc.MouseEnter += new EventHandler(internalControl_MouseEnter);
          _buttonDesc.MouseLeave += new EventHandler(internalControl_MouseLeave);
          _buttonDesc.MouseUp += new MouseEventHandler(internalControl_MouseUp);
        }
        _buttonDesc.Name = name + "_desc";
        _buttonDesc.Padding = new Padding(0, 0, 0, 0);
        _buttonDesc.Paint += new PaintEventHandler(internalControl_Paint);
        _buttonDesc.TabIndex = 2;
        _buttonDesc.Text = description;
        _buttonDesc.UseMnemonic = true;
        Controls.Add(_buttonDesc);
        SetRow(_buttonDesc, 1);
        SetColumn(_buttonDesc, 1);
      }
      ResumeLayout(true);
    }

    #endregion

    #region event handlers

    protected override void OnClick(EventArgs e)
    {
      // A disabled control ignores clicks, and Click subscribers are not raised either.
      if (!Enabled)
        return;
      else
      {
        // A check box or radio entry flips through Checked, which keeps CheckState and the graphic
        // in step; a three-state step keeps the state that the wizard sets on it.
        if (!_threeState)
          Checked = !Checked;
      }
      base.OnClick(e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      // The guard avoids a redraw when both a child and the panel report the same press.
      if (!_down)
      {
        _down = true;
        SyncGraphic();
      }
    }
    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      if (_down)
      {
        _down = false;
        SyncGraphic();
      }
    }
    protected override void OnMouseEnter(EventArgs e)
    {
      base.OnMouseEnter(e);
      if (!_hover)
      {
        _hover = true;
        SyncGraphic();
      }
    }
    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);
      if (_hover)
      {
        _hover = false;
        SyncGraphic();
      }
    }
    #endregion

    #region internal functions

    /// <summary>
    /// determine the non text width
    /// </summary>
    /// <returns></returns>
    private int NonTextWidth()
    {
      // Example: a 20 pixel graphic with a gap of 8 gives 28; no graphic gives 0.
      return _sizeGraphic == Size.Empty ? 0 : _sizeGraphic.Width + WizardData.GetGraphicGap(_controlItem);
    }

    /// <summary>
    /// based on our mouse hover, mouse down and check status, redraw the correct graphic
    /// </summary>
    private void SyncGraphic()
    {
      // Safe to call before Initialize and for text-only entries.
      if (_buttonGraphic == null)
        return;
      _buttonGraphic.Image = GetGraphic(_down, _hover);
    }
    #endregion

    #region event handlers

    void control_SizeChanged(object sender, EventArgs e)
    {
      // A negative result is possible when the control is narrower than the graphic plus the gap.
      int nTextWidth = Width - NonTextWidth();
      ColumnStyles[1].Width = nTextWidth;

      if (_buttonText != null)
        _buttonText.MinimumSize
          = _buttonText.MaximumSize
          = new Size(nTextWidth, 0);
      if (_buttonDesc != null)
        _buttonDesc.MinimumSize
          = _buttonDesc.MaximumSize
          = new System.Drawing.Size(nTextWidth, 0);
    }

    /// <summary>
    /// Child events are forwarded so that the whole entry behaves as one control.
    /// </summary>
    void internalControl_Click(object sender, EventArgs e)
    {
      OnClick(e);
    }

    void internalControl_MouseDown(object sender, MouseEventArgs e)
    {
      OnMouseDown(e);
    }

    void internalControl_MouseUp(object sender, MouseEventArgs e)
    {
      OnMouseUp(e);
    }

    void internalControl_MouseLeave(object sender, EventArgs e)
    {
      OnMouseLeave(e);
    }

    void internalControl_MouseEnter(object sender, EventArgs e)
    {
      OnMouseEnter(e);
    }
    void internalControl_Paint(object sender, PaintEventArgs e)
    {
      // a disabled LinkLabel does not draw itself in a new color - so let's do special rendering
      if (!Enabled)
      {
        // get the correct color profile to use
        WizardData.ControlItem item = sender == _buttonDesc ? WizardData.ControlItem.Description : _controlItem;
        // The panel background is painted under the child, then the text is drawn in the disabled
        // color.
        base.OnPaintBackground(e);
        WizardData.DrawDisabledText(sender as Control, e, WizardData.GetForeColorDisabled(item));
      }
      else
      {
        // In the enabled branch the panel's own OnPaint is called with the child's event
        // arguments, and the child's own drawing is not called.
        base.OnPaint(e);
      }
    }

    #endregion
    
    #region LinkLabelEx

    /// <summary>
    /// LinkLabelEx - special class to handle links, and to show hand cursor over entire control
    /// </summary>
    class LinkLabelEx : LinkLabel
    {
      public LinkLabelEx()
        : base()
      {
        // The LinkLabel cursor is reapplied on every mouse change, so the whole label shows the
        // cursor that was set, not just the link.
        OverrideCursor = Cursor;
      }
      protected override void OnMouseEnter(EventArgs e)
      {
        base.OnMouseEnter(e);
        OverrideCursor = Cursor;
      }
      protected override void OnMouseLeave(EventArgs e)
      {
        base.OnMouseLeave(e);
        OverrideCursor = Cursor;
      }

      protected override void OnMouseMove(MouseEventArgs e)
      {
        base.OnMouseMove(e);
        OverrideCursor = Cursor;
      }

      protected override bool ProcessMnemonic(char charCode)
      {
        if (base.ProcessMnemonic(charCode))
        {
          // A matched mnemonic raises Click, which the parent forwards to its OnClick toggle.
          OnClick(new EventArgs());
          return true;
        }
        return false;
      }

      protected override void OnKeyUp(KeyEventArgs e)
      {
        Keys key = e.KeyCode;
        // Return and Space activate on key release and are marked handled.
        if (key == Keys.Return || key == Keys.Space)
        {
          e.SuppressKeyPress = true;
          e.Handled = true;
          OnClick(new EventArgs());
        }
        base.OnKeyUp(e);
      }
    } // end LinkLabelEx

    #endregion
  }
}
