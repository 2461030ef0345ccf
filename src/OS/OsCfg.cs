using System;
using System.IO;
using System.Management;
using System.Security.Principal;

namespace Velneto.LorsaTix.OS
{
	/// <summary>
	/// Facts about the computer and process the program runs on, and where its log files go.
	/// </summary>
	public static class OsCfg
	{
		public static bool IsWindows()
		{
			return Environment.OSVersion.Platform == PlatformID.Win32NT;
		}

		public static bool IsMacOsX()
		{
			// Mono reports macOS as Unix, so it is told apart by its system folder.
			return Environment.OSVersion.Platform == PlatformID.MacOSX ||
				(Environment.OSVersion.Platform == PlatformID.Unix && Directory.Exists("/System/Library/CoreServices"));
		}

		public static bool IsLinux()
		{
			return Environment.OSVersion.Platform == PlatformID.Unix && !IsMacOsX();
		}

		public static bool IsWindowsXp()
		{
			return IsWindows() && Environment.OSVersion.Version.Major == 5;
		}

		/// <summary>
		/// The integrity the process runs with: "high" for an administrator (root elsewhere),
		/// otherwise "medium".
		/// </summary>
		public static String GetProcessIntegrity()
		{
			try
			{
				if (IsWindows())
				{
					return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator) ? "high" : "medium";
				}
				return Environment.UserName == "root" ? "high" : "medium";
			}
			catch
			{
				return "unknown";
			}
		}

		/// <summary>
		/// True on a Windows server edition (any product type other than a workstation).
		/// </summary>
		public static bool PcIsServerSystem()
		{
			if (!IsWindows())
			{
				return false;
			}
			try
			{
				using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT ProductType FROM Win32_OperatingSystem"))
				{
					foreach (ManagementObject os in searcher.Get())
					{
						return Convert.ToUInt32(os["ProductType"]) != 1;
					}
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// The path of a file of that name in the log folder; with create set, the folder is made
		/// when it is missing.
		/// </summary>
		public static String GetLogFile(String name, bool create)
		{
			String folder = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Velneto"), "LorsaTix");
			if (create && !Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
			return Path.Combine(folder, name);
		}
	}
}
