using System.Windows.Forms;

namespace Velneto.LorsaTix.Wizard
{
	public static class Helper
	{
		/// <summary>
		/// Turns the wait cursor on or off for every window of the program.
		/// </summary>
		public static bool WaitCursor
		{
			get { return Application.UseWaitCursor; }
			set
			{
				Application.UseWaitCursor = value;
				Cursor.Current = value ? Cursors.WaitCursor : Cursors.Default;
			}
		}
	}
}
