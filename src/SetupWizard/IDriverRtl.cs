/*
 * Supplies an explicit right-to-left flag that RtlHelper prefers over the installed UI culture.
 */
namespace Velneto.LorsaTix.SetupWizard
{
	public interface IDriverRtl
	{
		bool IsRtl { get; set; }
	}
}
