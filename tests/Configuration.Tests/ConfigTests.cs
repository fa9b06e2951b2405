/*
 * Tests Config against a small XML document with an I_CAT root, a ScriptPath and two Tool
 * children. Each test instance writes that XML as config.xml into its own temp folder and deletes
 * the folder on dispose. loaded() reads the file into a fresh Config, so setter tests can confirm
 * that changes were written back to disk by reloading. Reads of absent nodes or attributes yield
 * an empty string, while indexes past the last child yield null.
 */
using System;
using System.IO;
using Xunit;

namespace Configuration.Tests
{
	public class ConfigTests : IDisposable
	{
		/// <summary>
		/// Tools holds exactly two Tool elements, so the index tests have positions 0 and 1, and
		/// position 2 lies past the end.
		/// </summary>
		private const string Xml =
			"<I_CAT version=\"1\"><ScriptPath>run.py</ScriptPath>" +
			"<Tools><Tool name=\"a\">first</Tool><Tool name=\"b\">second</Tool></Tools></I_CAT>";

		/// <summary>
		/// A random folder name per test instance keeps tests from sharing or overwriting each
		/// other's file.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		private readonly string file;

		public ConfigTests()
		{
			Directory.CreateDirectory(folder);
			file = Path.Combine(folder, "config.xml");
			File.WriteAllText(file, Xml);
		}

		public void Dispose()
		{
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// Asserting the load here makes a broken fixture fail the calling test at once rather than
		/// at a later read.
		/// </summary>
		private Config loaded()
		{
			Config config = new Config();
			Assert.True(config.load(file));
			return config;
		}

		[Fact]
		public void LoadReadsFile()
		{
			Assert.Equal("run.py", loaded().getConfigInnerText("I_CAT", "ScriptPath"));
		}

		[Fact]
		public void LoadXmlReadsText()
		{
			Config config = new Config();
			Assert.True(config.loadXml(Xml));
			// Tool[2] is a one-based path predicate, so it selects the second Tool and reads
			// "second".
			Assert.Equal("second", config.getConfigInnerText("I_CAT", "Tools", "Tool[2]"));
			config.ScriptPath = "other.py";
			Assert.Equal("other.py", config.ScriptPath);
		}

		[Fact]
		public void GetConfigInnerTextReadsNodeByPath()
		{
			// With no predicate, the first matching Tool is read.
			Assert.Equal("first", loaded().getConfigInnerText("I_CAT", "Tools", "Tool"));
		}

		[Fact]
		public void GetConfigAttributeValueReadsAttribute()
		{
			Assert.Equal("1", loaded().getConfigAttributeValue("version", "I_CAT"));
		}

		[Fact]
		public void ScriptPathGetsAndSavesSetting()
		{
			Config config = loaded();
			Assert.Equal("run.py", config.ScriptPath);
			config.ScriptPath = "other.py";
			// Reloading with a new Config shows the setter saved the value to the file, not only
			// in memory.
			Assert.Equal("other.py", loaded().ScriptPath);
		}

		[Fact]
		public void SetConfigInnerTextSavesFile()
		{
			loaded().setConfigInnerText("changed", "I_CAT", "Tools", "Tool");
			Assert.Equal("changed", loaded().getConfigInnerText("I_CAT", "Tools", "Tool"));
		}

		[Fact]
		public void SetConfigAttributeValueSavesFile()
		{
			loaded().setConfigAttributeValue("2", "version", "I_CAT");
			Assert.Equal("2", loaded().getConfigAttributeValue("version", "I_CAT"));
			// Setting an attribute that does not exist yet adds it.
			loaded().setConfigAttributeValue("new", "added", "I_CAT");
			Assert.Equal("new", loaded().getConfigAttributeValue("added", "I_CAT"));
		}

		[Fact]
		public void SubNodesCountCountsNamedChildren()
		{
			Assert.Equal(2, loaded().subNodesCount("Tool", "I_CAT", "Tools"));
		}

		[Fact]
		public void SubNodeByIndexReadsNthChild()
		{
			Config config = loaded();
			// Unlike the Tool[2] path, this index is zero-based: 1 selects the second Tool.
			Assert.Equal("second", config.getSubNodeInnerTextbyIndex(1, "Tool", "I_CAT", "Tools"));
			Assert.Equal("b", config.getSubNodeAttributebyIndex(1, "Tool", "name", "I_CAT", "Tools"));
		}

		[Fact]
		public void MalformedOrMissingFileFailsWithErrorMessage()
		{
			Config missing = new Config();
			Assert.False(missing.load(Path.Combine(folder, "missing.xml")));
			Assert.False(string.IsNullOrEmpty(missing.ErrorMessage));

			// Truncated XML overwrites the fixture to test a parse failure separately from a
			// missing file.
			File.WriteAllText(file, "<I_CAT><ScriptPath>");
			Config fromFile = new Config();
			Assert.False(fromFile.load(file));
			Assert.False(string.IsNullOrEmpty(fromFile.ErrorMessage));

			Config fromText = new Config();
			Assert.False(fromText.loadXml("<I_CAT>"));
			Assert.False(string.IsNullOrEmpty(fromText.ErrorMessage));
		}

		[Fact]
		public void MissingNodeOrAttributeReadsEmpty()
		{
			Config config = loaded();
			Assert.Equal("", config.getConfigInnerText("I_CAT", "Missing"));
			Assert.Equal("", config.getConfigAttributeValue("version", "I_CAT", "Missing"));
			Assert.Equal("", config.getConfigAttributeValue("missing", "I_CAT"));
			Assert.Equal("", config.getSubNodeAttributebyIndex(0, "Tool", "missing", "I_CAT", "Tools"));
		}

		[Fact]
		public void IndexPastLastChildReadsNull()
		{
			Config config = loaded();
			// Index 2 is past both Tools and reads null, unlike a missing node, which reads an
			// empty string.
			Assert.Null(config.getSubNodeInnerTextbyIndex(2, "Tool", "I_CAT", "Tools"));
			Assert.Null(config.getSubNodeAttributebyIndex(2, "Tool", "name", "I_CAT", "Tools"));
		}
	}
}
