using System;

namespace Velneto.LorsaTix.OS
{
	public static class OsFile
	{
		/// <summary>
		/// The file-name part of a path; both kinds of slash separate folders.
		/// </summary>
		public static String PathSplit(String path)
		{
			return path.Substring(path.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
		}
	}
}
