using System;
using System.Globalization;
using CYVIVEX.Kernel;
using Xunit;

namespace CYVIVEX.Tests.Kernel
{
    public class PropertyValueConversionTests
    {
        /// <summary>
        /// Int and Long accept a zero fraction and thousands separators ("1,234.0" gives 1234).
        /// Double accepts either mark as decimal ("1,5" gives 1.5, "1.234,5" gives 1234.5).
        /// </summary>
        [Theory]
        [InlineData(PropertyTypes.Bool, "true", true)]
        [InlineData(PropertyTypes.Int, "12.0", 12)]
        [InlineData(PropertyTypes.Int, "1,234.0", 1234)]
        [InlineData(PropertyTypes.Long, "9000000000", 9000000000L)]
        [InlineData(PropertyTypes.Double, "1,5", 1.5)]
        [InlineData(PropertyTypes.Double, "1.234,5", 1234.5)]
        [InlineData(PropertyTypes.String, "text", "text")]
        public void ConvertsTextToTheValueOfTheType(PropertyTypes type, string text, object expected)
        {
            Assert.Equal(expected, CYVIVEXEnvironment.ConvertTo(type, text));
        }

        [Fact]
        public void ConvertsDatesGuidsAndPositions()
        {
            var guid = Guid.NewGuid();
            Assert.Equal(guid, CYVIVEXEnvironment.ConvertTo(PropertyTypes.Guid, guid.ToString()));
            // The date is written in the current culture, so the conversion must read that same
            // culture back.
            Assert.Equal(new DateTime(2020, 1, 2), CYVIVEXEnvironment.ConvertTo(PropertyTypes.DateTime, new DateTime(2020, 1, 2).ToString(CultureInfo.CurrentCulture)));
            // The text comes from GeoInformation.ToString, so ConvertTo must stay the inverse of
            // it.
            var position = (GeoInformation)CYVIVEXEnvironment.ConvertTo(PropertyTypes.GeoData, new GeoInformation(47.5, 11.25, 500).ToString());
            Assert.Equal(new[] { 47.5, 11.25, 500 }, new[] { position.Latitude, position.Longitude, position.Altitude });
        }

        [Theory]
        [InlineData(PropertyTypes.Int, "abc")]
        [InlineData(PropertyTypes.Bool, "maybe")]
        [InlineData(PropertyTypes.Guid, "no guid")]
        [InlineData(PropertyTypes.GeoData, "1;2")]
        public void RejectsTextThatIsNoValueOfTheType(PropertyTypes type, string text)
        {
            // Malformed text must raise FormatException specifically, not some other exception.
            Assert.Throws<FormatException>(() => CYVIVEXEnvironment.ConvertTo(type, text));
        }

        [Fact]
        public void UndefinedTypeCannotBeConverted()
        {
            // Assert.Throws matches the exact type, so a derived exception would fail this test.
            Assert.Throws<Exception>(() => CYVIVEXEnvironment.ConvertTo(PropertyTypes.Undefined, "1"));
        }

        [Fact]
        public void WktPointAndPositionConvertBothWays()
        {
            // WKT lists longitude before latitude: "POINT (11.25 47.5 500)" gives latitude 47.5,
            // longitude 11.25, altitude 500.
            Assert.True(PropertyValueUtility.TryConvert<string, GeoInformation>("POINT (11.25 47.5 500)", PropertyTypes.GeoData, out GeoInformation point));
            Assert.Equal(new[] { 47.5, 11.25, 500 }, new[] { point.Latitude, point.Longitude, point.Altitude });
            Assert.True(PropertyValueUtility.TryConvert<GeoInformation, string>(point, PropertyTypes.String, out string text));
            Assert.Equal(point.ToString(), text);
        }

        [Fact]
        public void TextThatIsNoWktPointIsNotConvertedToAPosition()
        {
            Assert.False(PropertyValueUtility.TryConvert<string, GeoInformation>("47.5;11.25", PropertyTypes.GeoData, out GeoInformation position));
            // On failure the out value is null.
            Assert.Null(position);
        }
    }
}
