namespace Velneto.LorsaTix.SetupWizard
{
	/// <summary>
	/// Unknown means the installed UI culture has not been read yet.
	/// </summary>
	internal enum RTL_STATUS
	{
		Unknown = 0,
		True = 1,
		False = 2
	}

	/// <summary>
	/// The C# form's RTL property and System Settings RTL setting do not can always be set correctly. This class attempts
	/// to correct for that.
	/// </summary>
	public partial class RtlHelper
	{
		public RtlHelper() { }
		public RtlHelper(IDriverRtl driver) { Driver = driver; }

		public static bool IsRtl()
		{
			CheckStatus();
			return _status == RTL_STATUS.True;
		}

		/// <summary>
		/// Mirrors horizontally within the client area of the direct parent, which the location is
		/// relative to; a control without a parent is mirrored against its own width.
		/// For example, in a 500-wide panel, a control at x 20 that is 100 wide moves to x 380.
		/// </summary>
		public static void FlipControl(System.Windows.Forms.Control control, bool recursive = false)
		{
			control.Location = new System.Drawing.Point((control.Parent == null ? control.Width : control.Parent.ClientSize.Width) - (control.Location.X + control.Width), control.Location.Y);
			if (recursive)
				FlipControls(control.Controls, recursive);
		}

		public static void FlipControls(
			System.Windows.Forms.Control.ControlCollection controls, bool recursive = false)
		{
			if (controls == null || controls.Count == 0)
				return;
			foreach (var control in controls)
				if (control is System.Windows.Forms.Control)
					FlipControl((System.Windows.Forms.Control)control, recursive);
		}

		public static void FlipListViewHeaderImages(System.Windows.Forms.ListView listView)
		{
			if (listView == null || listView.HeaderStyle == System.Windows.Forms.ColumnHeaderStyle.None)
				return;
			// see if the header style is as we expect it
			foreach (System.Windows.Forms.ColumnHeader header in listView.Columns)
				if (header.ImageIndex == -1 || header.TextAlign != System.Windows.Forms.HorizontalAlignment.Left
					 || listView.HeaderStyle == System.Windows.Forms.ColumnHeaderStyle.None)
				{
					//it's not, so forget it
					return;
				}
			//it is, so flip the header images
			foreach (System.Windows.Forms.ColumnHeader header in listView.Columns)
			{
				// Index 1 becomes 0, and every other index becomes 1.
				header.ImageIndex = (header.ImageIndex == 1) ? 0 : 1;
				header.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			}
		}

		private static void CheckStatus()
		{
			// A driver overrides the cached value on every call. Without one, the installed UI
			// culture is read once and the result is kept.
			if (Driver != null)
			{
				_status = Driver.IsRtl ? RTL_STATUS.True : RTL_STATUS.False;
				return;
			}
			switch (_status)
			{
				case RTL_STATUS.True:
				case RTL_STATUS.False:
					break;
				case RTL_STATUS.Unknown:
					_status = System.Globalization.CultureInfo.InstalledUICulture.TextInfo.IsRightToLeft
						 ? RTL_STATUS.True : RTL_STATUS.False;
					break;
			}
		}

		// ***
		//Public properties
		public static IDriverRtl Driver {
			get;
			set;
		}
		// ***
		//Private fields
		private static RTL_STATUS _status = RTL_STATUS.Unknown;
	}
}
