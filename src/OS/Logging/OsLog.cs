using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Velneto.LorsaTix.OS.Logging {
	[ComVisible(true)] 
	public class OsLog {

		//--------------------------------------------------------------------

	// $[Log locking object]$
	private static Object CloseLock = new Object();
	private static Object ms_objectLock = null;

	// $[Log stream writer]$
	private static StreamWriter ms_streamwriter = null;

	// $[Log file name]$
	private static String ms_strFile = null;

	// $[Debug-level logging]$
	private static Boolean ms_blDebug = false;

	// $[Write log after each entry]$
	private static Boolean ms_blFlush = false;

	// $[First entry]$
	private static Boolean ms_blFirstEntry = true;

	// $[Log filter collection]$
	private static ArrayList ms_arraylistFilters = null;

	// $[Log filter collection, lowercase]$
	private static ArrayList ms_arraylistFiltersLower = null;

	// $[Give up]$
	private static Boolean ms_blHopeless = true;

	// $[Log entry identifier]$
	private static Int32 ms_iEntryID = 1;

	//---------

	// $[Constructor]$
	static OsLog() {

		ms_arraylistFilters = new ArrayList();
		ms_arraylistFiltersLower = new ArrayList();
		ms_objectLock = new Object();
	}
	
	//--------------------------------------------------------------------

	// $[Close Log]$
	public static void Close(Boolean a_blFlush) {

		// Close takes its own lock, not ms_objectLock, because Setup and LogEntry call it while
		// already holding ms_objectLock.
		lock (CloseLock) {
		
			// Disable logging
			try {
			
				if (ms_streamwriter != null) {

					if (a_blFlush) {
						ms_streamwriter.Flush();
					}
					ms_streamwriter.Close();
					ms_streamwriter = null;
				}
			}
			catch {
				ms_streamwriter = null;
			}
		}
	}

	// $[Setup Log]$
	public static void Setup(String a_strFile, Boolean a_blOverwrite, ArrayList a_arraylistFilters, Boolean a_blDebug, Boolean a_blFlush) {
		
		lock (ms_objectLock) {
                
			// Record parameters
			if (a_strFile == null) {
				throw new ArgumentNullException ("a_strFile");
			}
			ms_strFile = a_strFile;
			ms_blDebug = a_blDebug;
			ms_blFlush = a_blFlush;

			if (a_arraylistFilters == null) {
				ms_arraylistFilters = new ArrayList();
				ms_arraylistFiltersLower = new ArrayList();
			} 
			else {
				// The caller's list is copied, so changing it after Setup does not change
				// filtering or the header.
				ms_arraylistFilters = new ArrayList (a_arraylistFilters);
				ms_arraylistFiltersLower = new ArrayList();
				foreach (String strFilter in ms_arraylistFilters) {
					// Lowercase copies are kept so that filter matching ignores case without
					// converting every filter on each entry.
					ms_arraylistFiltersLower.Add (strFilter.ToLowerInvariant());
				}
			}

			// Initialise data
			ms_blFirstEntry = true;
			// Logging starts disabled, so every entry is dropped until Setup has run and opened
			// the file.
			ms_blHopeless = false;
			ms_iEntryID = 1;

			// Close log, if necessary
			Close(false);

			// Get stream writer
			try {
				// With a_blOverwrite the file is begun anew; otherwise new entries are appended.
				ms_streamwriter = new StreamWriter(ms_strFile, !a_blOverwrite);
				ms_streamwriter.AutoFlush = ms_blFlush;
			}
			catch {
				ms_blHopeless = true;
				return;
			}
		}
	}

	// $[Write message to Log]$
	// The level is taken for the callers' sake; the log file has no field for it.
	public static void WriteMessage(String a_strMsg, OsLogEventLevel a_level = OsLogEventLevel.Default) {
	
		lock (ms_objectLock) {
			LogEntry (a_strMsg, true);
		}
	}

	// $[Write message to Log]$
	public static void WriteDebugMessage(String a_strMsg, OsLogEventLevel a_level = OsLogEventLevel.Default) {
	
		lock (ms_objectLock) {
			// Debug messages are dropped unless Setup enabled debug, and are tagged "." rather
			// than "E".
			if (ms_blDebug) {
				LogEntry (a_strMsg, false);
			}
		}
	}
	
	//---------

	public static Boolean IsLogging() {
		// This reports the debug setting, not whether a log file is open.
		return ms_blDebug;
	}

	//---------

	// $[Log entry]$
 	private static void LogEntry (String a_strMsg, Boolean a_blError) {

 		// check params
		if (a_strMsg == null) {
			// A null message throws even when logging is disabled or filtered.
			throw new ArgumentNullException();
		}

		// Give up if necessary
		if (ms_blHopeless) {
			return;
		}

		// Give up if log not setup
		if (ms_strFile == null) {
			return;
		}

		// get metadata for log entry
		StackFrame stackframe = new StackFrame (2);
		String strNamespace = stackframe.GetMethod().DeclaringType.Namespace;
		String strClass = stackframe.GetMethod().DeclaringType.Name;
		String strMethod = stackframe.GetMethod().Name;

		// if there are no filters, log everything
		Boolean blLog;
		// With no filters every entry is written; otherwise only a filter equal to the caller's
		// namespace or namespace.class lets an entry through.
		if (ms_arraylistFilters.Count == 0) {
			blLog = true;
		} else {
			blLog = false;
			String strFilterNamespace = strNamespace.ToLowerInvariant();
			String strFilterClass = strFilterNamespace + "." + strClass.ToLowerInvariant();
			try {

				// look for namespace and namespace.class matches
				foreach (String strFilter in ms_arraylistFiltersLower) {
					if (strFilter == strFilterNamespace || strFilter == strFilterClass) {
						blLog = true;
						break;
					}
				}
			}
			catch {
				// Any failure while filtering stops all further logging until Setup is called
				// again.
				ms_blHopeless = true;
				return;
			}
		}

		// return if not logging
		if (!blLog) {
			return;
		}

		// Give up if no log
		if (ms_streamwriter == null) {
			return;
		}

        {

			// Establish timestamp
			DateTime datetimeNow = DateTime.Now;

			// write header
			if (ms_blFirstEntry) {

				try {
								
					// Operating system
					String strOS ;
					if (OsCfg.IsWindows()) {
						strOS = "windows";
					} 
	                else if (OsCfg.IsLinux()) {
						strOS = "linux";
					}
	                else if (OsCfg.IsMacOsX()) {
						strOS = "macosx";
					} 
	                else {
						strOS = "unknown";
					}
					
					String strEntry;

					// The header is written once before the first entry after each Setup, so
					// appending to an old file adds a new header.
					strEntry = "<hd><ty>C#</ty>" + 
						"<dt>" + datetimeNow.ToString ("d") + "</dt>" + 
						"<an>" + Assembly.GetExecutingAssembly().GetName().Name + "</an>" + 
						"<av>" + Assembly.GetExecutingAssembly().GetName().Version + "</av>" + 
						"<os>" + Environment.OSVersion.ToString() + "</os>" + 
						"<fl>";
					foreach (String strFilterTemp in ms_arraylistFilters) {
						strEntry = strEntry + strFilterTemp + " ";
					}
							
					strEntry = strEntry + "</fl>" + 
						"<dg>" + ms_blDebug.ToString().ToLowerInvariant() + "</dg>" + 
						"<er>0</er>" + 
						"<sv>E</sv>" + 
						"<integrity>" + OsCfg.GetProcessIntegrity() + "</integrity>" +
						"<platform>" + strOS + "</platform>" +
						"</hd>\n";

					ms_streamwriter.Write (strEntry);
					if (ms_blFlush) {
						ms_streamwriter.Flush();
					}
					// The flag is cleared only after a successful write, so a failed header write
					// never leaves entries without a header.
					ms_blFirstEntry = false;
				}
				catch { 
					// A failed write closes the writer and disables logging; later calls return
					// quietly.
					ms_blHopeless = true;
					Close (false);
					return;
				}
			}

			// write log entry
			try {

				String strEntry;
				strEntry =	"<le>" + 
					"<id>" + ms_iEntryID.ToString() + "</id>" + 
					"<tm>" + datetimeNow.ToString ("HH:mm:ss:fff") + "</tm>" + 
					"<mg><![CDATA[" + a_strMsg + "]]></mg>" + 
					"<ns>" + strNamespace + "</ns>" +
					"<cl>" + strClass + "</cl>" +
					"<fn>" + strMethod + "</fn>" + 
					"<er>" + Marshal.GetLastWin32Error() + "</er>" + 
					"<sv>" + (a_blError ? "E" : ".") + "</sv>" + 
					"</le>\n";

				ms_streamwriter.Write (strEntry);
				if (ms_blFlush) {
					ms_streamwriter.Flush();
				}
			}
			catch { 
				ms_blHopeless = true;
				Close (false);
				return;
			}
			// The ID only increases after a successful write, so entry IDs run 1, 2, 3 with no
			// gaps after each Setup.
			ms_iEntryID++;
		}
	}
}
}
