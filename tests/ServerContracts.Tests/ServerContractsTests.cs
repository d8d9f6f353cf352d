/*
 * Tests the service contracts library: turning kernel content and meta definitions into versioned
 * DTOs, their XML and JSON round trips, and downgrades to older DTO versions. It also covers WKT
 * parsing and geo push criteria, the HTTP client CyvivexWebRequest, chart serialization and how
 * the serializers answer malformed input. Kernel objects are replaced by fakes built in each test.
 * HTTP calls go to a LocalListener whose Method, PathAndQuery, ContentType and Body are read after
 * each request. Fulfilled and IsWellDefined reach non-public members of PushCriterion by
 * reflection, and Fence builds fences from latitude and longitude pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Geography;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V220;
using CYVIVEX.Service.DTO.V223;
using GroupRight = CYVIVEX.Service.DTO.V240.GroupRight;
using Xunit;
using V250 = CYVIVEX.Service.DTO.V250;
using V260 = CYVIVEX.Service.DTO.V260;
using V262 = CYVIVEX.Service.DTO.V262;

namespace CYVIVEX.Tests.ServerContracts
{
    public class ServerContractsTests
    {
        /// <summary>
        /// A short byte array used as icon content; it travels base64-encoded in the fake
        /// properties and must come back as these bytes.
        /// </summary>
        static readonly byte[] Png = { 0x89, 0x50, 0x4E, 0x47 };

        [Fact]
        public void KernelContent_SerializedForV260_RoundTripsThroughXmlAndJson()
        {
            var cls = new FakeMetaClass();
            var level = new FakeMetaProperty { Name = "LEVEL", PropertyType = PropertyTypes.Int, IndexCount = 2 };
            var position = new FakeMetaProperty { Name = "POSITION", PropertyType = PropertyTypes.GeoData };
            var link = new FakeMetaProperty { Name = "LINK", PropertyType = PropertyTypes.Guid };
            var icon = new FakeMetaProperty { Name = "CUSTOMICON", PropertyType = PropertyTypes.ByteStream, ByteStreamType = ByteStreamTypes.Png };
            var def = new MetaDefinition(ServiceVersions.V260) { ID = cls.UID };
            // The assertions below expect the values at indexes 0 to 3 of dto.PropertyValues in
            // this order of adding.
            foreach (var mp in new[] { level, position, link, icon }) def.AddMetaProperty(mp, cls);
            var target = Guid.NewGuid();
            // LEVEL is indexed with two slots, so its value is 7 and its index values are 1 and
            // null.
            var content = new FakeContent(cls,
                new FakeProperty(level, 7, 1, null),
                new FakeProperty(position, new GeoInformation(48.2, 16.4, 170)),
                new FakeProperty(link, target),
                new FakeProperty(icon, Convert.ToBase64String(Png)))
            { Rights = new[] { new GroupRight { GroupID = Guid.NewGuid(), Right = 3 } } };

            // For V260 the returned DTO must be the V260 content type, which carries the rights as
            // InternalGroupRights.
            CyvivexContent dto = CYVIVEXContentSerializer.SerializeExt(content, def, null, null, ServiceVersions.V260, OSTypes.Win10);

            Assert.Equal(content.Rights, Assert.IsType<V260.CyvivexContent>(dto).InternalGroupRights);
            Assert.Equal(new object[] { cls.UID, 4711 }, new object[] { dto.MetaClassID, dto.Version });
            // An Int property becomes a typed value over nullable int, so the null index slot
            // survives as null.
            var levelValue = Assert.IsType<TypePropertyValue<int?>>(dto.PropertyValues[0]);
            Assert.Equal(7, levelValue.Value);
            Assert.Equal(new int?[] { 1, null }, levelValue.IndexValues);
            Assert.Equal(level.UID, levelValue.MetaPropertyID);
            Assert.Equal(16.4, Assert.IsType<GeoPropertyValue>(dto.PropertyValues[1]).Value.Lon);
            Assert.Equal(target, Assert.IsType<GuidPropertyValue>(dto.PropertyValues[2]).Value);
            // The base64 text from the fake property arrives decoded as the original bytes.
            Assert.Equal(Png, Assert.IsType<PngIconPropertyValue>(dto.PropertyValues[3]).Value.Value);

            string xml = CYVIVEXSerializer.SerializeObject<CyvivexContent>(dto);
            // Both trips are checked with the DTO's own equality, and the XML result must also
            // keep the V260 type.
            Assert.Equal(dto, Assert.IsType<V260.CyvivexContent>(CYVIVEXSerializer.DeSerializeObject<CyvivexContent>(xml)));
            Assert.True(JsonDeserializer.TrySerialize<CyvivexContent>(dto, out var json));
            Assert.True(JsonDeserializer.TryDeSerialize<CyvivexContent>(json, out var fromJson));
            Assert.Equal(dto, fromJson);
        }

        [Theory]
        [InlineData(OSTypes.Android, false)]
        [InlineData(OSTypes.Win10, true)]
        public void ByteStreamValue_IsSentOnlyToClientsThatShowIt(OSTypes os, bool sent)
        {
            var cls = new FakeMetaClass();
            var icon = new FakeMetaProperty { Name = "CUSTOMICON", PropertyType = PropertyTypes.ByteStream };
            var def = new MetaDefinition(ServiceVersions.V240) { ID = cls.UID };
            def.AddMetaProperty(icon, cls);

            var dto = CYVIVEXContentSerializer.SerializeExt(new FakeContent(cls, new FakeProperty(icon, Convert.ToBase64String(Png))), def, null, null, ServiceVersions.V240, os);

            Assert.IsType<CYVIVEX.Service.DTO.V240.CyvivexContent>(dto);
            var value = Assert.IsType<PngIconPropertyValue>(dto.PropertyValues.Single());
            Assert.Equal(icon.UID, value.MetaPropertyID);
            // The icon entry and its MetaPropertyID are present for both OS types; only its Value
            // is left null for Android.
            Assert.Equal(sent, value.Value != null);
        }

        // Content that can't be converted (here without its meta-definition) fails the call instead of
        // coming back without its property values.
        [Fact]
        public void KernelContent_WithoutMetaDefinition_IsNotSentHalfFilled()
        {
            var content = new FakeContent(new FakeMetaClass());
            Assert.Throws<NullReferenceException>(() => CYVIVEXContentSerializer.SerializeExt(content, null, null, null, ServiceVersions.V260, OSTypes.Win10));
        }

        [Fact]
        public void MetaDefinition_FromKernel_RoundTripsAndDowngrades()
        {
            var cls = new FakeMetaClass();
            var def = new V250.MetaDefinition(ServiceVersions.V262) { ID = cls.UID, DisplayString = "Pump", DeleteInfo = 2 };
            // LEVEL's index defaults 1 and x become 1 and null: text that is no int turns into
            // null instead of failing the definition.
            var level = Assert.IsType<V262.MetaProperty>(def.AddMetaProperty(new FakeMetaProperty { Name = "LEVEL", PropertyType = PropertyTypes.Int, DefaultValue = "42", IndexCount = 2, DefaultIndexValues = new[] { "1", "x" } }, cls));
            // The default 1,5 is read with a comma as decimal separator and becomes 1.5.
            var rate = (MetaProperty)def.AddMetaProperty(new FakeMetaProperty { Name = "RATE", PropertyType = PropertyTypes.Double, DefaultValue = "1,5" }, cls);
            Assert.IsType<V262.GuidMetaProperty>(def.AddMetaProperty(new FakeMetaProperty { Name = "LINK", PropertyType = PropertyTypes.Guid, DefaultValue = "not a guid" }, cls));
            var levelDefaults = Assert.IsType<TypeDefaultValues<int?>>(level.DefaultValues);
            Assert.Equal(42, levelDefaults.Value);
            Assert.Equal(new int?[] { 1, null }, levelDefaults.IndexValues);
            Assert.Equal(1.5, Assert.IsType<TypeDefaultValues<double?>>(rate.DefaultValues).Value);
            // An unparsable GUID default also ends up as null.
            Assert.Null(Assert.IsType<GuidDefaultValues>(def.MetaProperties[2].DefaultValues).Value);

            string xml = CYVIVEXSerializer.SerializeMetaDefinitionXMLItem(new MetaDefinitionSerializedItem { MetaDefinitions = new MetaDefinition[] { def } });
            var back = Assert.IsType<V250.MetaDefinition>(CYVIVEXSerializer.DeSerializeMetaDefinitionXMLItem(xml).MetaDefinitions.Single());
            Assert.Equal(def, back);
            Assert.Equal(2, back.DeleteInfo);
            Assert.True(JsonDeserializer.TrySerialize<MetaDefinition>(def, out var json));
            Assert.True(JsonDeserializer.TryDeSerialize<MetaDefinition>(json, out var fromJson));
            Assert.Equal(def, fromJson);

            // Downgrade: the definition keeps its own members only; an older meta property gets the
            // lock status as the Locked flag (0 and 20 lock, others do not).
            var olderDef = new V250.MetaDefinition(ServiceVersions.V250);
            def.Downgrade(olderDef);
            // Expected: the same ID, DeleteInfo 2 and an empty MetaProperties array.
            Assert.Equal(new object[] { def.ID, 2, 0 }, new object[] { olderDef.ID, olderDef.DeleteInfo, olderDef.MetaProperties.Length });
            // Lock status 20 must give Locked true and 10 must give false; the same V262 property
            // is downgraded once per status.
            foreach (var lockStatus in new[] { 20, 10 })
            {
                level.LockStatus = lockStatus;
                var older = new CYVIVEX.Service.DTO.V212.MetaProperty(ServiceVersions.V212);
                level.Downgrade(older);
                Assert.Equal(lockStatus == 20, older.Locked);
                Assert.Equal("LEVEL", older.Name);
                // Assert.Same requires the older property to hold the very same default-values
                // object, not an equal one.
                Assert.Same(level.DefaultValues, older.DefaultValues);
            }
        }

        [Fact]
        public void WktPolygon_AsGeoFence_AndRadius_CheckPositions()
        {
            // The ring repeats its first point at the end, closing the square from longitude 16 to
            // 17 and latitude 48 to 49.
            Assert.True(new WKTParser().TryParseGeography("POLYGON ((16.0 48.0, 17.0 48.0, 17.0 49.0, 16.0 49.0, 16.0 48.0))", out Geography shape));
            var polygon = Assert.IsType<GeoPolygon>(shape);
            // WKT gives longitude first, so the first pair 16.0 48.0 is longitude 16 and latitude
            // 48.
            Assert.Equal(new[] { 16.0, 48.0 }, new[] { polygon.Points()[0].Longitude, polygon.Points()[0].Latitude });

            // Each polygon point, including the closing one, is wrapped as GeoData to form the
            // fence.
            var fence = new GeoFenceCriterion(polygon.Points().Select(p => new GeoData(p)).ToArray());
            Assert.True(IsWellDefined(fence));
            // 48.5, 16.5 lies inside the square and 48.5, 17.5 lies east of it; setting Outside
            // inverts both answers.
            Assert.True(Fulfilled(fence, 48.5, 16.5));
            Assert.False(Fulfilled(fence, 48.5, 17.5));
            fence.Outside = true;
            Assert.False(Fulfilled(fence, 48.5, 16.5));
            Assert.True(Fulfilled(fence, 48.5, 17.5));

            var radius = new GeoRadiusCriterion(new GeoData { Lat = 48.2, Lon = 16.4 }, 5000);
            // The first probe is 0.01 degrees off the centre in both directions, and the second is
            // 0.1 degrees of latitude away, roughly 11 km; only the first must fall within the
            // radius.
            Assert.True(Fulfilled(radius, 48.21, 16.41));
            Assert.False(Fulfilled(radius, 48.3, 16.4));
        }

        [Fact]
        public void Geo_MalformedWktAndUnusableCriteria_AreRejected()
        {
            var parser = new WKTParser();
            // Rejected: a polygon with a non-numeric coordinate, and a POINT, which this parser
            // does not return as a geography; a LINESTRING parses to GeoLine.
            Assert.False(parser.TryParseGeography("POLYGON ((16 48, 17 x, 17 49))", out _));
            Assert.False(parser.TryParseGeography("POINT (16 48)", out _));
            Assert.True(parser.TryParseGeography("LINESTRING (16 48, 17 49)", out var line));
            Assert.IsType<GeoLine>(line);

            // A bow-tie crosses itself, two points enclose nothing, more than 180 degrees of longitude is too wide.
            Assert.False(IsWellDefined(Fence(48, 16, 49, 17, 48, 17, 49, 16)));
            Assert.False(IsWellDefined(Fence(48, 16, 49, 17)));
            // Longitudes run from -100 to 100, a span of 200 degrees.
            Assert.False(IsWellDefined(Fence(10, -100, 10, 100, 20, 100)));
            // No radius, or no position among the parameters, never fulfils.
            Assert.False(Fulfilled(new GeoRadiusCriterion(new GeoData { Lat = 48.2, Lon = 16.4 }, 0), 48.2, 16.4));
            // A radius of 0 fails even for a probe on the centre itself; with lat null, Fulfilled
            // adds no geo parameter, so the fence has no position to test.
            Assert.False(Fulfilled(Fence(48, 16, 48, 17, 49, 17), null));
        }

        [Fact]
        public void WebRequest_GetJsonAndMultipartPost_ReachTheListener()
        {
            using (var server = new LocalListener { Reply = "{\"ok\":true}" })
            {
                var client = new CyvivexWebRequest(server.Url);
                var method = new CyvivexWebRequest.ServiceMethodParameter
                {
                    Name = "items", Parameters = new[] { "P-7", null },
                    QueryParameters = new Dictionary<string, string> { { "lang", "en" }, { "skip", null } },
                    Headers = new Dictionary<string, string> { { "token", "t-1" } }
                };
                Assert.True(client.Get(method, out var response, out var error));
                Assert.Equal("{\"ok\":true}", response);
                Assert.Null(error);
                // The path parameters become segments, with null written as the text null, and the
                // query parameter whose value is null is dropped, giving
                // /api/items/P-7/null?lang=en.
                Assert.Equal("GET /api/items/P-7/null?lang=en", server.Method + " " + server.PathAndQuery);

                // An object posted this way is sent as JSON, and its Right property appears as
                // "Right":3 in the body.
                Assert.True(client.Post(new CyvivexWebRequest.ServiceMethodParameter { Name = "rights" }, new GroupRight { Right = 3 }, out response, out error));
                Assert.Equal("POST /api/rights application/json", server.Method + " " + server.PathAndQuery + " " + server.ContentType);
                Assert.Contains("\"Right\":3", server.Body);

                // The upload is answered with 201 Created and credentials are set;
                // WebRequest_ErrorReplyAndUnsentPosts_AreFailures shows posts failing without
                // either.
                server.Status = HttpStatusCode.Created;
                server.Reply = "stored";
                client.Credentials = new NetworkCredential("anna", "secret");
                // The form carries a text part named name and a file part holding the Png bytes.
                var form = new MultipartFormDataContent { { new StringContent("pump"), "name" }, { new ByteArrayContent(Png), "file", "p7.png" } };
                Assert.True(client.Post(form, new CyvivexWebRequest.ServiceMethodParameter { Name = "upload" }, out response, out error));
                Assert.Equal("stored", response);
                Assert.Equal("POST", server.Method);
                Assert.StartsWith("multipart/form-data", server.ContentType);
                Assert.Contains("name=name", server.Body);
                Assert.Contains("pump", server.Body);
            }
        }

        [Fact]
        public void WebRequest_ErrorReplyAndUnsentPosts_AreFailures()
        {
            // An empty URL is refused at construction with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => new CyvivexWebRequest(""));
            using (var server = new LocalListener { Status = HttpStatusCode.NotFound, Reply = "no such item" })
            {
                var client = new CyvivexWebRequest(server.Url);
                var method = new CyvivexWebRequest.ServiceMethodParameter { Name = "items" };
                CyvivexWebRequest.WebServiceEventsArgs seen = null;
                // OnGet is raised for the failed request and carries its HTTP status code.
                client.OnGet += (sender, e) => seen = e;
                // A 404 makes Get return false, with the reply body as error and a null response.
                Assert.False(client.Get(method, out var response, out var error));
                Assert.Null(response);
                Assert.Equal("no such item", error);
                Assert.Equal(HttpStatusCode.NotFound, seen.HttpStatusCode);

                // Multipart posts go out only with credentials and a body, and only 201 Created counts.
                server.Method = null;
                // Method was cleared just before, so its staying null shows that without
                // credentials no request reaches the listener.
                Assert.False(client.Post(new MultipartFormDataContent { { new StringContent("pump"), "name" } }, method, out response, out error));
                Assert.Null(server.Method);
                // A null form fails with the error text No Body present.
                Assert.False(client.Post((MultipartFormDataContent)null, method, out response, out error));
                Assert.Equal("No Body present", error);
                client.Credentials = new NetworkCredential("anna", "secret");
                server.Status = HttpStatusCode.OK;
                server.Reply = "seen";
                // With credentials the request is sent, but 200 OK is not enough: the reply comes
                // back as error and the response stays null.
                Assert.False(client.Post(new MultipartFormDataContent { { new StringContent("pump"), "name" } }, method, out response, out error));
                Assert.Null(response);
                Assert.Equal("seen", error);
            }
        }

        [Fact]
        public void WebRequest_TextBodyAndFile_ArePostedAsTheyAre()
        {
            using (var server = new LocalListener { Reply = "ok" })
            {
                var client = new CyvivexWebRequest(server.Url);
                var method = new CyvivexWebRequest.ServiceMethodParameter { Name = "notes" };
                // The text is sent unchanged as the body under the given content type.
                Assert.True(client.Post(method, "pump checked", out var response, out var error, "text/plain"));
                Assert.Equal("text/plain pump checked", server.ContentType + " " + server.Body);

                // PostFile sends the bytes as the body, with ContentType.json sent as
                // application/json.
                Assert.True(client.PostFile(method, System.Text.Encoding.UTF8.GetBytes("{\"level\":7}"), CYVIVEX.Kernel.Content.Service.ContentType.json, out response, out error));
                Assert.Equal("application/json {\"level\":7}", server.ContentType + " " + server.Body);
            }
        }

        [Fact]
        public void Chart_WithZeroIntervalAndColour_RoundTrips()
        {
            // The interval and the colour are both 0, and both must come back as set after the XML
            // round trip.
            var chart = new V262.ChartData
            {
                Header = "Pressure",
                PrimaryAxis = new V262.ChartAxis { Header = "bar", Interval = 0 },
                Series = new[] { new V262.ChartValueSeries { Name = "P-7", Color = 0, Items = new[] { new V262.ChartItem { XValue = 1.0, YValue = 2.5 } } } }
            };

            var back = CYVIVEXSerializer.DeSerializeObject<V262.ChartData>(CYVIVEXSerializer.SerializeObject(chart));

            Assert.Equal("bar", back.PrimaryAxis.Header);
            Assert.Equal(0, back.Series.Single().Color);
            Assert.Equal(2.5, back.Series.Single().Items.Single().YValue);
        }

        [Fact]
        public void Serializers_MalformedInput_GiveNullOrFalse()
        {
            // Truncated XML yields null instead of an exception.
            Assert.Null(CYVIVEXSerializer.DeSerializeMetaDefinitionXMLItem("<MetaDefinitionSerializedItem"));
            Assert.False(JsonDeserializer.TryDeSerialize<MetaDefinition>("{\"ID\":", out var definition));
            Assert.Null(definition);
            // Empty JSON fails as well, and serializing null fails with a null output string.
            Assert.False(JsonDeserializer.TryDeSerialize<MetaDefinition>("", out definition));
            Assert.False(JsonDeserializer.TrySerialize<MetaDefinition>(null, out var json));
            Assert.Null(json);
        }

        /// <summary>
        /// Consecutive values form latitude and longitude pairs: Fence(48, 16, 49, 17) gives the
        /// points 48/16 and 49/17, and the integer division ignores an odd last value.
        /// </summary>
        static GeoFenceCriterion Fence(params double[] latLon) =>
            new GeoFenceCriterion(Enumerable.Range(0, latLon.Length / 2).Select(i => new GeoData { Lat = latLon[2 * i], Lon = latLon[2 * i + 1] }).ToArray());

        // The push checks are internal to the contracts; the push data manager calls them with the receiver's parameters.
        static bool Fulfilled(PushCriterion criterion, double? lat, double lon = 0)
        {
            // The Application parameter with value MRO is always sent; the Geo parameter is added
            // only when lat has a value, so lon matters only then.
            var parameters = new List<PushParameter> { new TypedPushParameter<string>(PushParameterID.Application) { Value = "MRO" } };
            if (lat.HasValue)
                parameters.Add(new TypedPushParameter<GeoData>(PushParameterID.Geo) { Value = new GeoData { Lat = lat.Value, Lon = lon } });
            // FullfilledBy is looked up by that exact name and its IEnumerable<PushParameter>
            // parameter; a rename or signature change leaves check null and the call fails at run
            // time.
            var check = typeof(PushCriterion).GetMethod("FullfilledBy", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(IEnumerable<PushParameter>) }, null);
            return (bool)check.Invoke(criterion, new object[] { parameters });
        }

        /// <summary>
        /// Reads the non-public IsWellDefined property from the criterion's runtime type.
        /// </summary>
        static bool IsWellDefined(PushCriterion criterion) =>
            (bool)criterion.GetType().GetProperty("IsWellDefined", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(criterion);
    }
}
