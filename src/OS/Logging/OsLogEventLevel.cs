namespace Velneto.LorsaTix.OS.Logging
{
	/// <summary>
	/// How important a log entry is. Callers pass it to OsLog; 0 is the default level.
	/// </summary>
	public enum OsLogEventLevel
	{
		Default = 0,
		SysDebugInfo = 1
	}
}
