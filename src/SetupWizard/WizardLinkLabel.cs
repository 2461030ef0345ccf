using System.Diagnostics;
using System.Windows.Forms;

namespace Velneto.LorsaTix.SetupWizard
{
  /// <summary>
  /// Label whose link colors, fore/back colors and font come from the shared wizard styling for its
  /// ControlItem, applied when the control is created.
  /// </summary>
  public class WizardLinkLabel : LinkLabel
  {
    /// <summary>
    /// used internally to determine our custom properties
    /// </summary>
    WizardData.ControlItem _controlItem=WizardData.ControlItem.Body;

    public WizardLinkLabel()
      : base()
    {}

    /// <summary>
    /// clears the linkable text
    /// </summary>
    public void ClearText()
    {
      SetText("", 0, 0, "");
    }

    /// <summary>
    /// changes the text to display, and make the (specified portion of the) text a hyperlink
    /// </summary>
    /// <param name="text">text to display</param>
    /// <param name="startIndex">start of the link within the text</param>
    /// <param name="length">length of the link within the text</param>
    /// <param name="link">target of the link</param>
    public void SetText(string text, int startIndex, int length, string link)
    {
      // The text is always assigned; when the link arguments are unusable only the link is
      // dropped. For example text "See help" with start 4 and length 4 makes "help" the link,
      // while start 5 and length 4 fails because 5 + 4 exceeds 8.
      Text = text;
      if (string.IsNullOrEmpty(text) ||
          string.IsNullOrEmpty(link) ||
          startIndex < 0 ||
          length < 1 ||
          text.Length < startIndex + length)
      {
        if (Links != null)
          Links.Clear();
        return;
      }
      LinkArea = new LinkArea(startIndex, length);
      // Setting LinkArea leaves a single link, so index 0 is the one just defined.
      Links[0].LinkData = link;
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

    protected override void OnCreateControl()
    {
      ActiveLinkColor = WizardData.GetLinkColor(ControlItem);
      ForeColor = WizardData.GetForeColor(ControlItem);
      BackColor = WizardData.GetBackColor(ControlItem);
      LinkBehavior = LinkBehavior.AlwaysUnderline;
      // Subscribed here rather than in the constructor; it is taken off first, so a control that
      // is created again still has the handler once.
      LinkClicked -= new LinkLabelLinkClickedEventHandler(wizard_LinkClicked);
      LinkClicked += new LinkLabelLinkClickedEventHandler(wizard_LinkClicked);
      LinkColor = WizardData.GetLinkColor(ControlItem);
      VisitedLinkColor = WizardData.GetLinkColor(ControlItem);
      WizardData.SetFont(this, ControlItem);
      base.OnCreateControl();
    }

    private void wizard_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      try
      {
        if (e.Link != null &&
            e.Link.LinkData != null &&
            !string.IsNullOrEmpty(e.Link.LinkData.ToString()))
        {
          // The link data is handed to the shell as a command, and any failure to launch is
          // silently ignored.
          Process.Start(e.Link.LinkData.ToString());
        }
      }
      catch
      {
      }
    }
    #endregion
  }
}
