/*
 * Checks how CYVIVEXEnvironment.ConvertTo and PropertyValueUtility.TryConvert turn text into typed
 * property values and back, including WKT points. It also checks that a double property keeps its
 * value after its unit is removed. Text that is no valid value of its type must raise
 * FormatException, while an undefined type raises a plain Exception.
 */
using System;
using System.Globalization;
using CYVIVEX.Content;
using CYVIVEX.Kernel;
using Moq;
using Xunit;

namespace CYVIVEX.Tests.Kernel
{
    public class PropertyValueConversionTests
    {
        /// <summary>
        /// The int cases accept a fractional part and a thousands separator: 12.0 gives 12 and
        /// 1,234.0 gives 1234. Doubles accept both separator styles: in 1,5 and 1.234,5 the
        /// separator that comes last is read as the decimal one, giving 1.5 and 1234.5.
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
            // The date text is produced with the current culture, so the check holds whatever
            // culture the test machine uses.
            Assert.Equal(new DateTime(2020, 1, 2), CYVIVEXEnvironment.ConvertTo(PropertyTypes.DateTime, new DateTime(2020, 1, 2).ToString(CultureInfo.CurrentCulture)));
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
            Assert.Throws<FormatException>(() => CYVIVEXEnvironment.ConvertTo(type, text));
        }

        [Fact]
        public void UndefinedTypeCannotBeConverted()
        {
            // Assert.Throws checks the exact type, so a subclass of Exception would fail this
            // test.
            Assert.Throws<Exception>(() => CYVIVEXEnvironment.ConvertTo(PropertyTypes.Undefined, "1"));
        }

        [Fact]
        public void WktPointAndPositionConvertBothWays()
        {
            // WKT lists longitude before latitude: POINT (11.25 47.5 500) becomes latitude 47.5,
            // longitude 11.25 and altitude 500.
            Assert.True(PropertyValueUtility.TryConvert<string, GeoInformation>("POINT (11.25 47.5 500)", PropertyTypes.GeoData, out GeoInformation point));
            Assert.Equal(new[] { 47.5, 11.25, 500 }, new[] { point.Latitude, point.Longitude, point.Altitude });
            Assert.True(PropertyValueUtility.TryConvert<GeoInformation, string>(point, PropertyTypes.String, out string text));
            Assert.Equal(point.ToString(), text);
        }

        [Fact]
        public void TextThatIsNoWktPointIsNotConvertedToAPosition()
        {
            Assert.False(PropertyValueUtility.TryConvert<string, GeoInformation>("47.5;11.25", PropertyTypes.GeoData, out GeoInformation position));
            // A failed conversion leaves the out value null.
            Assert.Null(position);
        }

        // A double property with a unit keeps what is written to it when its unit is taken away
        // (or can no longer be found).
        [Fact]
        public void AUnitPropertyWhoseUnitIsGoneKeepsItsValue()
        {
            var kernel = new KernelEnvironment().Started();
            kernel.Environment.SystemEnabled = true;
            var amount = (SystemDesignMetaProperty)kernel.Thing.GetMetaProperty("AMOUNT");
            Guid litre = Guid.NewGuid();
            amount.SetUnitItemID(litre);
            // The mocked factory returns a UNITITEM instance for the unit's ID, so the unit can be
            // found while the first value, 2.5, is written.
            kernel.Factory.Setup(f => f.GetBaseObject(It.IsAny<MetaClass>(), litre)).Returns(kernel.DefineClass("UNITITEM", () => new UnitItem()).CreateTemporaryInstance());
            ContentClass thing = kernel.NewThing();
            Assert.True(thing.TrySetValue("AMOUNT", 2.5));

            // The unit is removed after 2.5 was stored; reading 2.5 back and writing 4.0 must both
            // still succeed.
            amount.SetUnitItemID(null);
            Assert.True(thing.TryGetValue("AMOUNT", out double before));
            Assert.True(thing.TrySetValue("AMOUNT", 4.0));
            Assert.True(thing.TryGetValue("AMOUNT", out double after));
            Assert.Equal(new[] { 2.5, 4.0 }, new[] { before, after });
        }
    }
}
