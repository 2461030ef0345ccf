/*
 * Empty class exposed to COM, holding no state or behavior.
 */
using System.Runtime.InteropServices;

namespace Velneto.LorsaTix.EdresResource
{
	[ComVisible(true)]
	public class EdresResource20210817114101617
	{
		/// <summary>
		/// COM activation needs this public parameterless constructor.
		/// </summary>
		public EdresResource20210817114101617() { }
	}
}
