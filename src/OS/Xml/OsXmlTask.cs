using System;

namespace Velneto.LorsaTix.OS.Xml
{
	/// <summary>
	/// The parts of an XML task exchanged with the scanner's interface library.
	/// </summary>
	public class OsXmlTask
	{
		/// <summary>
		/// The status of a task's reply; its text in a reply's &lt;status&gt; is the name in lower case.
		/// </summary>
		public enum Status
		{
			Success,
			Fail,
			Busy,
			NoImageReady,
			BadValue,
			NoMedia
		}

		/// <summary>
		/// Reads the text of a reply's &lt;status&gt;; anything that is not a status name is Fail.
		/// </summary>
		public static Status ToStatus(String status)
		{
			foreach (Status value in Enum.GetValues(typeof(Status)))
			{
				if (status != null && String.Equals(value.ToString(), status.Trim(), StringComparison.OrdinalIgnoreCase))
				{
					return value;
				}
			}
			return Status.Fail;
		}

		/// <summary>
		/// One named value of a task.
		/// </summary>
		public class Argument
		{
			public String Name { get; set; }
			public String Value { get; set; }
		}
	}
}
