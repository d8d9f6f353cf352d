/*
 * Tests how the client turns service DTOs into client content and meta definitions.
 * LoadDefinitions runs the deserializers in a chain: the selective lists go into the meta-property
 * deserializer, which in turn goes into the V250 definition deserializer. The result is one "Pump"
 * class with the id ClassId whose properties are the ones passed in. OverTheWire sends an object
 * through a DataContractSerializer round trip, so the tests check what actually arrives over the
 * wire. The tests cover value, index, default and right mapping; change tracking; lock-status,
 * value-definition and user-right codes; selective-list filtering; degree formatting; and the
 * failure on an unknown class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Service;
using Xunit;

namespace CYVIVEX.Tests.ClientContent
{
    public class ContentModelTests
    {
        /// <summary>
        /// These ids are static, so one set of GUIDs is shared by every test in a run. ClassId is
        /// the UID of the only definition LoadDefinitions builds, and content must carry it as
        /// MetaClassID to resolve.
        /// </summary>
        static readonly Guid ClassId = Guid.NewGuid(), LevelId = Guid.NewGuid(), NameId = Guid.NewGuid(),
            StateId = Guid.NewGuid(), StateListId = Guid.NewGuid();

        static TypedSelectiveItem<int> Item(int value, string text) =>
            new TypedSelectiveItem<int> { Value = value, Description = new TypePropertyValue<string> { Value = text } };

        /// <summary>The service's meta definitions (V250 class, V262 properties) as the client loads them.</summary>
        static List<IMetaDefinition> LoadDefinitions(Service.SelectiveList[] lists, params Service.MetaProperty[] properties)
        {
            var metaPropertyDeserializer = new MetaPropertyDeSerializer();
            metaPropertyDeserializer.Initialize(new SelectiveListDeserializer().Deserialize(lists));
            var definitionDeserializer = new DefinitionDeserializer_V250();
            definitionDeserializer.Initialize(metaPropertyDeserializer);
            // NotDeleteable is what the first test checks through DeletionAllowed being false.
            var definition = new Service.DTO.V250.MetaDefinition(ServiceVersions.V240)
            {
                ID = ClassId, DisplayString = "Pump", DeleteInfo = (int)ACMDeleteConfiguration.NotDeleteable,
                MetaProperties = properties
            };
            return definitionDeserializer.Deserialize(new Service.MetaDefinition[] { definition });
        }

        static Service.DTO.V262.MetaProperty IntProperty(Guid id, string name) =>
            new Service.DTO.V262.MetaProperty { ID = id, Name = name, PropertyType = (int)PropertyTypes.Int };

        /// <summary>
        /// T is the base DTO type while the item is usually a derived one. DataContractSerializer
        /// only writes such an item when the derived type is known for the base type, and otherwise
        /// throws SerializationException. The object read back is again of the derived type, which
        /// is why the callers' casts succeed.
        /// </summary>
        static T OverTheWire<T>(T item)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, item);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        /// <summary>
        /// A Level of 3 with index value 7 comes through as given. A null Name is replaced by its
        /// default "unnamed". Changing Level from 3 to 5 then raises exactly one ValueChanged
        /// event, with 3 as both the old and the original value, and only Level reports uncommitted
        /// changes.
        /// </summary>
        [Fact]
        public void ServiceContentBecomesClientContentThatTracksChanges()
        {
            var definitions = LoadDefinitions(null,
                IntProperty(LevelId, "Level"),
                new Service.DTO.V262.MetaProperty
                {
                    ID = NameId, Name = "Name", PropertyType = (int)PropertyTypes.String,
                    DefaultValues = new TypeDefaultValues<string> { Value = "unnamed" }
                });
            // The V260 content is sent as the base CyvivexContent type, so the deserializer gets
            // what a service reply would hold.
            var dto = OverTheWire<Service.CyvivexContent>(new Service.DTO.V260.CyvivexContent
            {
                UID = Guid.NewGuid(), MetaClassID = ClassId, Version = 4, GroupRight = (int)UserRights.Read,
                DisplayStrings = new[] { "P-101" },
                PropertyValues = new PropertyValue[]
                {
                    new TypePropertyValue<int?> { MetaPropertyID = LevelId, Value = 3, IndexValues = new int?[] { 7 } },
                    new TypePropertyValue<string> { MetaPropertyID = NameId, Value = null }
                }
            });
            var deserializer = new ContentDeSerializer();
            deserializer.Initialize(definitions);

            IContent content = deserializer.Deserialize(dto);

            Assert.Equal(4, content.Version);
            Assert.Equal("P-101", content.DisplayStrings.Single());
            Assert.Equal(UserRights.Read, ((IHasRightDefinition)content).Right);
            Assert.False(content.MetaDefinition.DeletionAllowed);
            var level = (Property<int?>)content.PropertyValues().Single(p => p.MetaUID == LevelId);
            var name = (Property<string>)content.PropertyValues().Single(p => p.MetaUID == NameId);
            Assert.Equal(3, level.Value);
            Assert.Equal(7, level.IndexValue(0));
            Assert.Equal("unnamed", name.Value);
            Assert.False(level.HasUncommittedChanges());

            var changes = new List<ValueChangedArgs<int?>>();
            level.ValueChanged += (sender, e) => changes.Add((ValueChangedArgs<int?>)e);
            // A whole-value change, so the event's Index is null, unlike a change made through an
            // index value.
            level.Value = 5;

            var change = changes.Single();
            Assert.Equal(5, change.Value);
            Assert.Equal(3, change.OldValue);
            Assert.Equal(3, change.OriginalValue);
            Assert.Null(change.Index);
            Assert.Equal(3, level.OriginalValue);
            Assert.True(level.HasUncommittedChanges());
            Assert.False(name.HasUncommittedChanges());
        }

        /// <summary>
        /// Setting the index values leaves Value at 3; the two kinds of value are stored apart.
        /// </summary>
        [Fact]
        public void SettingIndexValuesKeepsTheSingleValue()
        {
            var level = new Property<int?> { Value = 3 };
            level.IndexValues = new int?[] { 8, 9 };

            Assert.Equal(3, level.Value);
            Assert.Equal(new int?[] { 8, 9 }, level.IndexValues);
        }

        /// <summary>
        /// With no code, the Locked flag picks UNLOCKED or LOCKED. A code takes precedence over the
        /// flag: SystemReadUserWrite with Locked true stays SystemReadUserWrite, and code 25 with
        /// Locked false is expected to give Read.
        /// </summary>
        [Theory]
        [InlineData(null, false, LockStatus.UNLOCKED)]
        [InlineData(null, true, LockStatus.LOCKED)]
        [InlineData((int)LockStatus.SystemReadUserWrite, true, LockStatus.SystemReadUserWrite)]
        [InlineData(25, false, LockStatus.Read)]
        public void LockStatusComesFromTheV262CodeElseFromTheLockedFlag(int? code, bool locked, LockStatus expected)
        {
            var property = IntProperty(LevelId, "Level");
            property.LockStatus = code;
            property.Locked = locked;

            var metaProperty = LoadDefinitions(null, property).Single().MetaProperties.Single();

            Assert.Equal(expected, metaProperty.Lockstatus);
        }

        /// <summary>
        /// Codes 16 and 36 map to CollectionIn and InclusiveBetween. Null and 17 give no definition
        /// at all, and the text then comes from ValueDefinition.Default, which is "Single Value".
        /// </summary>
        [Theory]
        [InlineData(null, null, "Single Value")]
        [InlineData(16, ValueDefinition.CollectionIn, "Collection of")]
        [InlineData(36, ValueDefinition.InclusiveBetween, "Inclusive Value Range")]
        [InlineData(17, null, "Single Value")]
        public void ValueDefinitionCodesAndTheirTexts(int? code, ValueDefinition? expected, string text)
        {
            var definition = ValueDefinitionUtil.From(code);

            Assert.Equal(expected, definition);
            Assert.Equal(text, (definition ?? ValueDefinition.Default).GetText());
        }

        /// <summary>
        /// Null stays null, 0 gives NoRight and 20 gives Write, while 15 gives null rather than a
        /// right.
        /// </summary>
        [Theory]
        [InlineData(null, null)]
        [InlineData(0, UserRights.NoRight)]
        [InlineData(20, UserRights.Write)]
        [InlineData(15, null)]
        public void UserRightCodesOutsideTheEnumGiveNoRight(int? code, UserRights? expected)
        {
            Assert.Equal(expected, UserRightsUtil.From(code));
        }

        /// <summary>
        /// In the input list, value 2 comes twice and a string item sits among the int items. The
        /// result keeps the first item for each value, so "running" stays and "again" goes, and the
        /// values come out as 1, 2. The string item is dropped. The list of type 99 is dropped as a
        /// whole, so only one list is deserialized.
        /// </summary>
        [Fact]
        public void SelectiveListsKeepOneItemPerValueAndDropItemsOfAnotherType()
        {
            var lists = new[]
            {
                new Service.SelectiveList
                {
                    ID = StateListId, Type = (int)PropertyTypes.Int,
                    Items = new SelectiveItem[]
                    {
                        Item(2, "running"), Item(1, "stopped"), Item(2, "again"),
                        new TypedSelectiveItem<string> { Value = "x", Description = new TypePropertyValue<string> { Value = "text" } }
                    }
                },
                new Service.SelectiveList { ID = Guid.NewGuid(), Type = 99, Items = new SelectiveItem[] { Item(1, "lost") } }
            };
            var state = IntProperty(StateId, "State");
            state.SelectiveList = StateListId;

            var metaProperty = LoadDefinitions(lists, state).Single().MetaProperties.Single();

            var list = (SelectiveList<int>)metaProperty.SelectiveList;
            Assert.Equal(new[] { 1, 2 }, list.Items.Select(i => i.Value));
            Assert.Equal("running", list.Items.Last().DisplayText);
            Assert.Single(new SelectiveListDeserializer().Deserialize(lists));
        }

        [Fact]
        public void APositionWestOfGreenwichKeepsItsSignInDegrees()
        {
            // Worked example: 51.5° is 51° 30' 0". For -0.125°, 0.125° is 7.5', which is 7' 30".
            // The minus sign stays on the degrees, giving E-0°, rather than the value being turned
            // into a western hemisphere letter.
            Assert.Equal("N51° 30' 0\" E-0° 7' 30\"", new GeoInformation(51.5, -0.125).ToString("gms"));
        }

        [Fact]
        public void AnIconDefaultValueComesOverTheWire()
        {
            var icon = new Service.DTO.V262.MetaProperty
            {
                ID = NameId, Name = "Icon",
                DefaultValues = new TypeDefaultValues<PngIconData> { Value = new PngIconData { Value = new byte[] { 1, 2, 3 } } }
            };

            var received = OverTheWire<Service.MetaProperty>(icon);

            // The PngIconData default value survives the round trip as the base MetaProperty type,
            // with the same bytes.
            Assert.Equal(new byte[] { 1, 2, 3 }, ((TypeDefaultValues<PngIconData>)received.DefaultValues).Value.Value);
        }

        /// <summary>
        /// Before Initialize, a single Deserialize gives null and an array gives an empty result.
        /// After Initialize with definitions that do not include the content's random class id,
        /// deserializing the array throws MetaDefMissingException.
        /// </summary>
        [Fact]
        public void ContentOfAnUnknownClassFailsAndAnUninitializedDeserializerGivesNothing()
        {
            var dto = new Service.CyvivexContent { UID = Guid.NewGuid(), MetaClassID = Guid.NewGuid() };
            var deserializer = new ContentDeSerializer();

            Assert.Null(deserializer.Deserialize(dto));
            Assert.Empty(deserializer.Deserialize(new[] { dto }));

            deserializer.Initialize(LoadDefinitions(null, IntProperty(LevelId, "Level")));
            Assert.Throws<MetaDefMissingException>(() => deserializer.Deserialize(new[] { dto }));
        }
    }
}
