/*
 * Tests for WizardXml, which reads attributes, values and model rows from named sections of a
 * setup file, rewrites sections in place, and collects the names of files it could not read. Each
 * test writes its XML to a temporary file with the Write helper. The error test relies on GetError
 * returning the collected names and then clearing them.
 */
using System.IO;
using Velneto.LorsaTix.SetupWizard;
using Xunit;

namespace Velneto.LorsaTix.SetupWizard.Tests
{
	public class WizardXmlTests
	{
		/// <summary>
		/// Writes the given XML to a new temporary file and returns its path.
		/// </summary>
		static string Write(string xml)
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, xml);
			return file;
		}

		[Fact]
		public void ReadSectionKeepsTheModelsThatHaveANumberAndALabelOrARealNumber()
		{
			// A3 and A4 have neither a label nor a real number and are expected to be dropped. The
			// other element, and the model outside the models section, are expected to be ignored.
			string file = Write("<setupwizard><models>" +
				"<model num=\"A1\" label=\"Alpha\" link=\"a\" />" +
				"<model num=\"A2\" label=\"Beta\" numreal=\"A1\" swkey=\"k\" />" +
				"<model num=\"A3\" />" +
				"<model num=\"A4\" swkey=\"k\" />" +
				"<other num=\"A5\" label=\"x\" />" +
				"</models><after><model num=\"A6\" label=\"y\" /></after></setupwizard>");
			var models = WizardXml.ReadSection(file, "models", WizardXml.WizardXmlType.Model);
			Assert.Equal(2, models.Count);
			Assert.Equal(new[] { "A1", "Alpha", "a", "", "" }, models[0]);
			Assert.Equal(new[] { "A2", "", "", "", "A1" }, models[1]);
			// A section that is missing is expected to give an empty list, and no error is
			// expected to be recorded.
			Assert.Empty(WizardXml.ReadSection(file, "images", WizardXml.WizardXmlType.ImageOnly));
			Assert.Null(WizardXml.GetError());
		}

		[Fact]
		public void AttributesValuesAndSectionsAreReadFromTheirSection()
		{
			string file = Write("<setupwizard><info><info title=\"T\" /><info title=\"second\" /></info>" +
				"<install><removesection><id>Hardware</id><id></id><id>TestScan</id></removesection></install></setupwizard>");
			// Only the first info element is expected to be read, and a missing attribute is
			// expected to come back as null.
			Assert.Equal(new[] { "T", null }, WizardXml.ReadAttributes(file, "info", new[] { "title", "titlevrs" }));
			Assert.Empty(WizardXml.ReadAttributes(file, "website", new[] { "software" }));
			// The empty id is expected to be skipped.
			Assert.Equal(new[] { "Hardware", "TestScan" }, WizardXml.ReadValues(file, "removesection", "install"));
			Assert.True(WizardXml.SectionExist(file, "install"));
			Assert.False(WizardXml.SectionExist(file, "models"));
		}

		[Fact]
		public void AMissingOrRootlessFileIsReportedOnceByName()
		{
			Wizard.NewRun();
			string rootless = Write("<other><info><info title=\"T\" /></info></other>");
			// One file does not exist and the other has the wrong root. Both are expected to be
			// named in a single MissingFile error, joined by a newline.
			Assert.Empty(WizardXml.ReadAttributes("/no/such/folder/first.xml", "info", new[] { "title" }));
			Assert.False(WizardXml.SectionExist("/no/such/folder/first.xml", "info"));
			Assert.Empty(WizardXml.ReadValues(rootless, "removesection", "install"));

			WizardData.WizardError error = WizardXml.GetError();
			Assert.Equal(WizardData.WizardError.Codes.MissingFile, error.Code);
			Assert.Equal("The file first.xml is missing or damaged.\nThe file " + Path.GetFileName(rootless) + " is missing or damaged.", error.Text);
			// Adding a name that has already been reported is expected to add nothing, so GetError
			// is expected to return null.
			WizardXml.AddError("/no/such/folder/first.xml");
			Assert.Null(WizardXml.GetError());
		}

		[Fact]
		public void WriteSectionReplacesTheSectionInPlaceOrAddsItBeforeTheEndTag()
		{
			string file = Write("<setupwizard>\r\n\t<info />\r\n\t<install>\r\n\t\t<old />\r\n\t</install>\r\n\t<models />\r\n</setupwizard>\r\n");
			// The whole install block is expected to be replaced, including the tab before it and
			// the line break after it.
			Assert.True(WizardXml.WriteSection(file, "install", "\t<install>new</install>\r\n"));
			Assert.Equal("<setupwizard>\r\n\t<info />\r\n\t<install>new</install>\r\n\t<models />\r\n</setupwizard>\r\n", File.ReadAllText(file));
			// A section that is not in the file is expected to be added just before the closing
			// root tag.
			Assert.True(WizardXml.WriteSection(file, "added", "\t<added />\r\n"));
			Assert.EndsWith("\t<models />\r\n\t<added />\r\n</setupwizard>\r\n", File.ReadAllText(file));

			// A section with no end tag, or a file whose root is never closed, is expected to make
			// the write fail.
			string open = Write("<setupwizard><install></setupwizard>");
			Assert.False(WizardXml.WriteSection(open, "install", "<install />"));
			Assert.False(WizardXml.WriteSection(Write("<setupwizard>"), "install", "<install />"));
		}
	}
}
