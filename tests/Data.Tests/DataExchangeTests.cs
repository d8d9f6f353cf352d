/*
 * Each test instance gets its own temporary folder, made in the constructor and deleted in
 * Dispose, which xUnit calls after every test. Exchange builds a new CYVIVEXExchange with fresh
 * Guids on each call. The tests write through CYVIVEXFileSerializer and read back, checking
 * equality, derived property value types and overwriting. They also check the false or null
 * results for missing, empty, truncated and foreign files, and for a null source or a missing
 * target folder.
 */
using System;
using System.IO;
using CYVIVEX.DataExchange;
using CYVIVEX.Service;
using Xunit;

namespace CYVIVEX.Tests.Data
{
    // The data-exchange file (export/import of 025): the exchange written to a file and read back,
    // then the files it refuses.
    public class DataExchangeTests : IDisposable
    {
        /// <summary>
        /// The Guid in "N" format (32 hex digits, no hyphens) keeps separate instances and parallel
        /// runs from sharing a folder.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "CYVIVEX.Data.Tests." + Guid.NewGuid().ToString("N"));

        public DataExchangeTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // The reader leaves a file it failed on open until the stream is finalized.
            GC.Collect();
            // The collection and the wait let finalizers close any handle still open on a file
            // before the recursive delete removes the folder and everything written into it.
            GC.WaitForPendingFinalizers();
            Directory.Delete(folder, true);
        }

        static CYVIVEXExchange Exchange(string name)
        {
            var content = new CyvivexContent
            {
                UID = Guid.NewGuid(),
                MetaClassID = Guid.NewGuid(),
                DisplayStrings = new[] { "Pump 1" },
                PropertyValues = new PropertyValue[]
                {
                    new TypePropertyValue<string> { MetaPropertyID = Guid.NewGuid(), Value = "P-1", IndexValues = new[] { "de", "en" } },
                    new TypePropertyValue<int?> { MetaPropertyID = Guid.NewGuid(), Value = 42 },
                    new GuidPropertyValue { MetaPropertyID = Guid.NewGuid(), Value = Guid.NewGuid() },
                },
            };
            // Version, namespace and descriptions are fixed; only the Guids differ between two
            // calls with the same name.
            return new CYVIVEXExchange(null)
            {
                ExportID = Guid.NewGuid(),
                ExportTS = new DateTime(2020, 5, 4, 3, 2, 1, DateTimeKind.Utc),
                ExportUserID = Guid.NewGuid(),
                Version = 3,
                Name = name,
                Namespace = "PLANT",
                Descripions = new[] { "Anlage", "Plant" },
                ContentObjects = new[] { content },
            };
        }

        [Fact]
        public void ExchangeFileRoundTrip()
        {
            string file = Path.Combine(folder, "export.xml");
            CYVIVEXExchange exchange = Exchange("Pumps");

            Assert.True(CYVIVEXFileSerializer.TrySerializeToFile(file, exchange));
            Assert.True(CYVIVEXFileSerializer.TryDeserializeFromFile(file, out CYVIVEXExchange read));

            // The read exchange equals the written one. The next assert shows that a separately
            // built exchange with the same name but other Guids does not.
            Assert.Equal(exchange, read);
            // MetaClasses is never set, and it is still null after the round trip rather than an
            // empty collection.
            Assert.Null(read.MetaClasses);
            // The third value is read back as GuidPropertyValue, not as its base PropertyValue, so
            // the derived type survives serialization.
            Assert.IsType<GuidPropertyValue>(read.ContentObjects[0].PropertyValues[2]);
            Assert.NotEqual(Exchange("Pumps"), read);

            // Writing again replaces the file.
            Assert.True(CYVIVEXFileSerializer.TrySerializeToFile(file, Exchange("Valves")));
            Assert.True(CYVIVEXFileSerializer.TryDeserializeFromFile(file, out read));
            Assert.Equal("Valves", read.Name);
        }

        /// <summary>
        /// Rows: a file never written (null text), an empty file, truncated XML, and a well-formed
        /// data-contract document with a different root. Each must give false and a null exchange.
        /// </summary>
        [Theory]
        [InlineData("missing.xml", null)]
        [InlineData("empty.xml", "")]
        [InlineData("broken.xml", "<CYVIVEXExchange xmlns=\"http://schemas.datacontract.org/2004/07/CYVIVEX.DataExchange\"><Name>")]
        [InlineData("other.xml", "<string xmlns=\"http://schemas.microsoft.com/2003/10/Serialization/\">x</string>")]
        public void UnreadableFilesGiveNoExchange(string name, string text)
        {
            string file = Path.Combine(folder, name);
            if (text != null)
                File.WriteAllText(file, text);

            Assert.False(CYVIVEXFileSerializer.TryDeserializeFromFile(file, out CYVIVEXExchange read));
            Assert.Null(read);
        }

        [Fact]
        public void NothingIsWrittenWithoutSourceOrTarget()
        {
            string file = Path.Combine(folder, "export.xml");

            // A null source is refused before any file is created.
            Assert.False(CYVIVEXDataexchangeSerializer.SerializeExchangeSourceToFile(null, file));
            Assert.False(File.Exists(file));
            // A target folder that does not exist makes the write return false instead of
            // throwing.
            Assert.False(CYVIVEXFileSerializer.TrySerializeToFile(Path.Combine(folder, "no such folder", "export.xml"), Exchange("Pumps")));
            // Reading with a null source gives null rather than an exchange.
            Assert.Null(CYVIVEXDataexchangeSerializer.DeSerializeExchangeSourceFromFile(null, file));
        }
    }
}
