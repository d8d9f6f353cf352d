/*
 * Tests for the workflow Utilities helpers: CSV-to-XML conversion, encoding lookup by name,
 * filtered directory listing, and file and directory deletion. xUnit builds a new instance for
 * each test, so every test gets its own temp folder. The constructor creates that folder and
 * Dispose removes it with everything the test wrote. The Write helper puts each input file there.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using CYVIVEX.WorkflowBase;
using Xunit;

namespace CYVIVEX.Tests.Workflow
{
    // The activities' helpers, called as ReadCSVDocument, ReadDirectoryContent, DeleteFile and
    // DeleteDirectoryContent call them (the activities themselves need the workflow runtime).
    public class UtilitiesTests : IDisposable
    {
        /// <summary>
        /// The GUID in the name keeps folders from parallel or repeated runs apart.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "wf-" + Guid.NewGuid().ToString("N"));

        public UtilitiesTests() { Directory.CreateDirectory(_dir); }

        public void Dispose()
        {
            // Attributes are reset first so the read-only file left by DeleteFileAndDirectory
            // can't make the recursive delete fail.
            foreach (var f in Directory.GetFiles(_dir, "*", SearchOption.AllDirectories)) File.SetAttributes(f, FileAttributes.Normal);
            Directory.Delete(_dir, true);
        }

        private string Write(string name, string text, Encoding enc = null)
        {
            string file = Path.Combine(_dir, name);
            // UTF8Encoding(false) writes no byte order mark, so the first header cell starts with
            // plain text.
            File.WriteAllText(file, text, enc ?? new UTF8Encoding(false));
            return file;
        }

        [Fact]
        public void ReadCsvDocumentBuildsRowsFromHeaderNames()
        {
            // The header "ID;Name;" yields three cells, the last one empty. The quoted "Pump;
            // main" keeps its separator, and the blank line produces no row. The doubled quotes in
            // the last line unescape to "Valve "A"", and its empty third cell still counts.
            string file = Write("parts list.csv", "ID;Name;\n1;\"Pump; main\";x\n\n2;\"Valve \"\"A\"\"\";\n");

            // EncodeName turns the space in the file name into _x0020_, which becomes the root
            // name checked below.
            XElement xml = Utilities.GetXElementFromCSV(file, XmlConvert.EncodeName(Path.GetFileName(file)), "Item", null, ';', true, Utilities.EvaluateEncoding("UTF8"), 100000);

            Assert.Equal("parts_x0020_list.csv", xml.Name.LocalName);
            Assert.Equal(2, xml.Elements("Item").Count());
            XElement first = xml.Elements("Item").First();
            // The empty third header cell falls back to the indexed column name.
            Assert.Equal(new[] { "ID", "Name", "Column2" }, first.Elements().Select(e => e.Name.LocalName));
            // The quoted field's semicolon stays in the value instead of splitting the cell.
            Assert.Equal(new[] { "1", "Pump; main", "x" }, first.Elements().Select(e => e.Value));
            Assert.Equal("Valve \"A\"", xml.Elements("Item").Last().Element("Name").Value);
        }

        [Fact]
        public void WithoutHeaderEveryLineIsARowWithIndexedNames()
        {
            string file = Write("plain.csv", "a,b\nc,d\n");

            // Row name "" still gives elements named "Row", and column names are the prefix plus a
            // zero-based index.
            XElement xml = Utilities.GetXElementFromCSV(file, "Root", "", "Col", ',', false);

            Assert.Equal(new[] { "Row", "Row" }, xml.Elements().Select(e => e.Name.LocalName));
            // "d" is the second cell of the second line, so its column is Col1.
            Assert.Equal("d", xml.Elements().Last().Element("Col1").Value);
        }

        [Fact]
        public void ReadCsvDocumentReleasesTheFile()
        {
            string file = Write("items.csv", "ID\n1\n");

            // With a null row name and column prefix, the defaults "Row" and "Column" apply.
            Utilities.GetXElementFromCSV(file, "Root", null, null, ',', true);

            // The file can be rewritten at once, so the parser's reader has been closed.
            File.WriteAllText(file, "ID\n2\n");
            Assert.Equal("2", Utilities.GetXElementFromCSV(file, "Root", null, null, ',', true).Element("Row").Element("ID").Value);
        }

        [Fact]
        public void CsvErrorPaths()
        {
            // With the last argument at 20, a 50-character line makes the call throw.
            Assert.ThrowsAny<Exception>(() => Utilities.GetXElementFromCSV(Write("long.csv", new string('x', 50) + "\n"), "Root", null, null, ',', false, null, 20));
            // A header cell that is no XML name can't become an element name.
            Assert.Throws<XmlException>(() => Utilities.GetXElementFromCSV(Write("bad.csv", "1st col\nv\n"), "Root", null, null, ',', true));
            // A missing input file surfaces as an IOException rather than an empty result.
            Assert.ThrowsAny<IOException>(() => Utilities.GetXElementFromCSV(Path.Combine(_dir, "missing.csv"), "Root", null, null, ',', true));
        }

        [Theory]
        [InlineData("ansi", "Default")]
        [InlineData("UCS-2B", "BigEndianUnicode")]
        [InlineData("ucs2l", "Unicode")]
        [InlineData("UTF32", "UTF32")]
        [InlineData("iso-8859-1", "28591")]
        [InlineData("no-such-encoding", "UTF8")]
        [InlineData("", "UTF8")]
        [InlineData(null, "UTF8")]
        public void EncodingNames(string name, string expected)
        {
            // An expected value is either a code page number or the name of a static Encoding
            // property, which is read by reflection. Code pages are compared, not instances.
            Encoding want = int.TryParse(expected, out int codePage)
                ? Encoding.GetEncoding(codePage)
                : (Encoding)typeof(Encoding).GetProperty(expected).GetValue(null);
            Assert.Equal(want.CodePage, Utilities.EvaluateEncoding(name).CodePage);
        }

        [Fact]
        public void ReadDirectoryContentFiltersByPatternAndWriteTime()
        {
            string fresh = Write("new.txt", "1");
            // Under these bounds old.txt, dated 2000, is dropped and new.txt is kept. other.csv
            // fails the pattern.
            File.SetLastWriteTime(Write("old.txt", "2"), new DateTime(2000, 1, 1));
            Write("other.csv", "3");
            var infos = new System.Collections.Generic.List<FileInfo>();

            var files = Utilities.ReadFilesFromDirectory(_dir, "*.txt", DateTime.MinValue, new DateTime(2010, 1, 1), infos);

            Assert.Equal(new[] { fresh }, files);
            Assert.Equal(fresh, infos.Single().FullName);
            // A null pattern with both bounds at MinValue returns all three files.
            Assert.Equal(3, Utilities.ReadFilesFromDirectory(_dir, null, DateTime.MinValue, DateTime.MinValue).Count);
            // A folder that doesn't exist yields an empty list, not an exception.
            Assert.Empty(Utilities.ReadFilesFromDirectory(Path.Combine(_dir, "none"), null, DateTime.MinValue, DateTime.MinValue));
        }

        [Fact]
        public void DeleteFileAndDirectory()
        {
            string sub = Directory.CreateDirectory(Path.Combine(_dir, "sub")).FullName;
            string file = Write("sub/a.txt", "a");
            string locked = Write("ro.txt", "r");
            new FileInfo(locked).IsReadOnly = true;

            // The directory still holds a.txt, so the delete is refused.
            Assert.False(Utilities.TryDeleteDirectory(sub));
            Assert.True(Utilities.TryDeleteFile(file));
            Assert.True(Utilities.TryDeleteDirectory(sub));
            Assert.False(Directory.Exists(sub));

            // A read-only file is not deleted, and the failure is reported as false.
            Assert.False(Utilities.TryDeleteFile(locked));
            Assert.True(File.Exists(locked));
            // Paths that are already gone or blank also return false instead of throwing.
            Assert.False(Utilities.TryDeleteFile(file));
            Assert.False(Utilities.TryDeleteFile(" "));
            Assert.False(Utilities.TryDeleteDirectory(sub));
        }
    }
}
