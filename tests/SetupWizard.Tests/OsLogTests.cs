/*
 * Tests the log file that OsLog writes: a header line, then numbered entries that carry the
 * message, the caller's namespace, class and method, and a severity. It also checks debug entries
 * and filters by namespace or class, which ignore case, and that numbering restarts after each
 * Setup.
 */
using System.Collections;
using System.IO;
using System.Linq;
using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.SetupWizard;
using Xunit;

namespace Velneto.LorsaTix.SetupWizard.Tests
{
	public class OsLogTests
	{
		[Fact]
		public void TheFileHasAHeaderThenNumberedEntriesThatNameTheirCaller()
		{
			string file = Path.GetTempFileName();
			// With the fourth argument false, the header shows dg false and WriteDebugMessage
			// writes nothing.
			OsLog.Setup(file, true, null, false, true);
			OsLog.WriteMessage("first");
			OsLog.WriteDebugMessage("left out without debug");
			OsLog.WriteMessage("second", OsLogEventLevel.SysDebugInfo);
			OsLog.Close(true);

			string[] lines = File.ReadAllLines(file);
			// The three lines are the header and the two plain messages.
			Assert.Equal(3, lines.Length);
			Assert.StartsWith("<hd><ty>C#</ty>", lines[0]);
			Assert.Contains("<fl></fl><dg>false</dg>", lines[0]);
			Assert.Contains("<id>1</id>", lines[1]);
			Assert.Contains("<mg><![CDATA[first]]></mg><ns>Velneto.LorsaTix.SetupWizard.Tests</ns><cl>OsLogTests</cl><fn>TheFileHasAHeaderThenNumberedEntriesThatNameTheirCaller</fn>", lines[1]);
			// The default level of WriteMessage is written as the severity E.
			Assert.EndsWith("<sv>E</sv></le>", lines[1]);
			Assert.Contains("<id>2</id>", lines[2]);
			Assert.Contains("[second]", lines[2]);
		}

		[Fact]
		public void FiltersLetOnlyTheirNamespaceOrClassThroughAndASecondSetupAppends()
		{
			string file = Path.GetTempFileName();
			OsLog.Setup(file, true, new ArrayList { "Velneto.LorsaTix.SetupWizard.Tests.OsLogTests" }, true, true);
			OsLog.WriteDebugMessage("mine");
			// IsChecked logs from WizardChoiceList, which the class filter keeps out.
			new WizardChoiceList().IsChecked("none");
			// With false, this Setup appends a second header to the same file. The upper-case
			// filter still matches WizardChoiceList's namespace, but not the tests' namespace,
			// which only begins with it.
			OsLog.Setup(file, false, new ArrayList { "VELNETO.LORSATIX.SETUPWIZARD" }, true, true);
			OsLog.WriteMessage("not the namespace");
			new WizardChoiceList().IsChecked("none");
			OsLog.Close(true);

			string[] lines = File.ReadAllLines(file);
			Assert.Equal(4, lines.Length);
			// The filters are written into the header, each followed by a space.
			Assert.Contains("<fl>Velneto.LorsaTix.SetupWizard.Tests.OsLogTests </fl><dg>true</dg>", lines[0]);
			Assert.Contains("[mine]", lines[1]);
			Assert.EndsWith("<sv>.</sv></le>", lines[1]);
			Assert.StartsWith("<hd>", lines[2]);
			// Entry numbers start again at 1 after the second Setup.
			Assert.Contains("<id>1</id>", lines[3]);
			Assert.Contains("<cl>WizardChoiceList</cl><fn>IsChecked</fn>", lines[3]);
		}
	}
}
