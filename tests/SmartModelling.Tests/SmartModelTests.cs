/*
 * Unit tests of the smart model layer, run without an environment or UI. They cover classification
 * changes, meta property inheritance, relation compatibility, scoped queries, serialization and
 * merging of situations, cloning, lookup by keys, and equality of connection-scope pairs. Class
 * and Property give each model a fresh UID in the Test namespace, so models differ from each other
 * unless cloned. Each test builds a small inheritance tree and checks the changes or results the
 * model methods return.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using CYVIVEX.Kernel;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.ACM;
using CYVIVEX.SmartModelling.Common.Models.Enum;
using CYVIVEX.SmartModelling.Common.Models.Services;
using CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using Xunit;
using static CYVIVEX.SmartModelling.Common.CommonAccess;

namespace SmartModelling.Tests
{
    public class SmartModelTests
    {
        /// <summary>
        /// Uses the name for both name arguments; a null parent gives a root class.
        /// </summary>
        private static SMMetaClass Class(string name, SMMetaClass parent = null)
        {
            return SmartModelFactory.CreateMetaClassSmartModel(Guid.NewGuid(), "Test", name, name, parent);
        }

        private static SMMetaProperty Property(string name)
        {
            // Every property made here is of string type.
            return SmartModelFactory.CreateMetaPropertySmartModel(Guid.NewGuid(), "Test", name, name, PropertyTypes.String);
        }

        [Fact]
        public void ImplementingAndExemptingAClassificationRecordTheChanges()
        {
            var parent = Class("Equipment");
            var pump = Class("Pump", parent);
            var rotating = new SMClassification { UBIKID = Guid.NewGuid(), Name = "Rotating" };

            // Returns the recorded changes: the class gains a dependency, then the
            // classification's dependency is set.
            var implemented = pump.ImplementClassification(rotating);
            Assert.True(implemented.IsDefinite);
            Assert.Equal(new object[] { pump, DependencyAdded.Instance, rotating, DependencySet.Instance },
                implemented.SelectMany(c => new object[] { c.SmartModel, c.Change }));
            Assert.True(pump.ImplementsClassification(rotating));
            // Implementing the same classification again records nothing.
            Assert.Empty(pump.ImplementClassification(rotating));

            // An inherited classification is implemented but cannot be exempted on the child.
            var inherited = new SMClassification { UBIKID = Guid.NewGuid(), Name = "Tagged" };
            parent.ImplementClassification(inherited);
            Assert.True(pump.ImplementsClassification(inherited));
            // Exempting it on the child yields no change, since the classification comes from the
            // parent.
            Assert.Empty(pump.ExemptClassification(inherited));

            // A clone is enough to find the implemented classification, so the match does not need
            // the same instance.
            var exempted = pump.ExemptClassification((SMClassification)rotating.Clone());
            Assert.Equal(new ISpecificChange[] { DependencyRemoved.Instance, DependencySet.Instance }, exempted.Select(c => c.Change));
            Assert.False(pump.ImplementsClassification(rotating));
        }

        [Fact]
        public void AMetaPropertyIsLinkedAsACopyOnceAlongTheInheritance()
        {
            var parent = Class("Equipment");
            var pump = Class("Pump", parent);
            var tag = Property("Tag");
            var power = Property("Power");

            // Index -1 appends.
            Assert.True(parent.AddCopyOfMetaProperty(tag, -1));
            // Fails on the child because Tag is already present through the parent.
            Assert.False(pump.AddCopyOfMetaProperty(tag, -1));
            Assert.True(pump.AddCopyOfMetaProperty(power, -1));
            // Index 0 puts Speed first among the pump's own properties.
            Assert.True(pump.AddCopyOfMetaProperty(Property("Speed"), 0));

            // The pump's own properties come first, in their order, then the inherited ones:
            // Speed, Power, Tag.
            Assert.Equal(new[] { "Speed", "Power", "Tag" }, pump.AllMetaProperties().Select(l => l.MetaProperty.Name));
            var link = pump.MetaProperties.Single(l => l.MetaProperty.SoftEquals(power));
            // The link holds a copy of the property that is soft-equal to the original, and the
            // link points back to pump.
            Assert.NotSame(power, link.MetaProperty);
            Assert.Same(pump, link.MetaClass);
        }

        [Fact]
        public void CompatibleRelationsComeNearestFirstAndOnlyTowardsTheRightClass()
        {
            var equipment = Class("Equipment");
            var pump = Class("Pump", equipment);
            var document = Class("Document");
            var drawing = Class("Drawing", document);
            var other = Class("Other");
            equipment.Relations.Add(equipment.CreateNewRelation(document));
            pump.Relations.Add(pump.CreateNewRelation(drawing));
            pump.Relations.Add(pump.CreateNewRelation(other));

            // Drawing is one inheritance step from Document; the reverse direction is not
            // assignable and gives int.MaxValue.
            Assert.Equal(1, drawing.AssignableDistance(document));
            Assert.Equal(int.MaxValue, document.AssignableDistance(drawing));
            // Results are ordered by distance: Pump_Drawing at 0 comes before Equipment_Document
            // at 1, which is inherited from Equipment; Pump_Other is left out because Drawing is
            // not an Other.
            Assert.Equal(new[] { "Pump_Drawing", "Equipment_Document" }, pump.SortedCompatibleRelations(drawing).Select(r => r.Name));
            // Sheet derives from Document but not from Drawing, so only the inherited relation
            // fits.
            Assert.Equal(new[] { "Equipment_Document" }, pump.SortedCompatibleRelations(Class("Sheet", document)).Select(r => r.Name));
        }

        [Fact]
        public void AScopedQueryFollowsTheItemsOfItsQuery()
        {
            var query = SmartModelFactory.CreateQuerySmartModel(Guid.NewGuid(), "", "Pumps", "", Class("Pump"));
            var first = SmartModelFactory.CreateQueryItemSmartModel(Guid.NewGuid(), "", "Tag", "", query);
            query.QueryItems.Add(first);
            var scoped = SmartModelFactory.CreateScopedQuerySmartModel(query, null);

            // The first fill copies the query's single item.
            scoped.FillInScopedQueryItemsFromQuery();
            var kept = scoped.ScopedQueryItems.Single();
            query.QueryItems.Remove(first);
            query.QueryItems.Add(SmartModelFactory.CreateQueryItemSmartModel(Guid.NewGuid(), "", "Power", "", query));
            query.QueryItems.Add(SmartModelFactory.CreateQueryItemSmartModel(Guid.NewGuid(), "", "Speed", "", query));
            // The second fill follows the query's current items: the removed Tag item is dropped,
            // and Power and Speed are added in query order.
            scoped.FillInScopedQueryItemsFromQuery();

            Assert.Equal(new[] { "Power", "Speed" }, scoped.ScopedQueryItems.Select(i => i.SMObject.Name));
            Assert.DoesNotContain(kept, scoped.ScopedQueryItems);
            // The scope targets the query's filter class.
            Assert.Same(query.FilterClass, scoped.TargetMetaClass);
        }

        [Fact]
        public void ASituationIsWrittenAndReadWithItsLinksAndMergedWithoutDuplicates()
        {
            var pump = Class("Pump");
            // This tag is not serialized; the check after reading finds it null.
            pump.SetTag("Source", "PROJECT");
            pump.DescriptionsByLanguage["de"] = "Pumpe";
            var scope = SmartModelFactory.CreateScopedMetaClassSmartModel(pump);
            var context = new SMContext { UBIKID = Guid.NewGuid(), Name = "Maintenance" };
            scope.Context = context;
            context.RootScopes.Add(scope);
            context.AllScopes.Add(scope);
            var list = SmartModelFactory.CreateSelectiveListSmartModel(Guid.NewGuid(), "", "States", "", SMPropertyTypes.GetInstance(PropertyTypes.Int));
            list.SelectiveItems.Add(SmartModelFactory.CreateSelectiveItemSmartModel(Guid.NewGuid(), "", "On", "", 1, list));
            var situation = new Situation();
            // The clone of pump is a second model equal to it, used below to check that merging
            // does not add it twice.
            situation.AllModels.AddAll(new SMObject[] { pump, scope, context, list, pump.Clone() });
            situation.Deleted.Add(Class("Gone"));

            // The graphs' save files: maxItemsInObjectGraph 0x7FFF, object references kept.
            var serializer = new DataContractSerializer(typeof(Situation), null, 0x7FFF, false, true, null);
            var stream = new MemoryStream();
            using (var writer = XmlWriter.Create(stream)) serializer.WriteObject(writer, situation);
            // Rewinds the stream so reading starts at the written document.
            stream.Position = 0;
            var read = (Situation)serializer.ReadObject(XmlReader.Create(stream));

            var readContext = read.AllModels.OfType<SMContext>().Single();
            var readScope = (SMScopedMetaClass)readContext.RootScopes.Single();
            Assert.Same(readScope, read.AllModels.OfType<SMScopedMetaClass>().Single());
            Assert.Same(readContext, readScope.Context);
            // The scope's object is the same instance as the first model read, the pump.
            Assert.Same(read.AllModels[0], readScope.SMObject);
            Assert.Equal("Pumpe", readScope.SMObject.DescriptionsByLanguage["de"]);
            Assert.Null(readScope.SMObject.GetTag("Source"));
            Assert.Equal(SMPropertyTypes.GetInstance(PropertyTypes.Int), read.AllModels.OfType<SMSelectiveList>().Single().DataType);
            Assert.Equal(1, read.AllModels.OfType<SMSelectiveList>().Single().SelectiveItems.Single().Value);

            // Merging into an empty situation keeps four of the five models, since the pump clone
            // is not added twice, and carries over the deleted class.
            var merged = SmartModelMerger.Merge(read, new Situation());
            Assert.Equal(4, merged.AllModels.Count);
            Assert.Equal("Gone", merged.Deleted.Single().Name);
            // With the arguments swapped, the result holds no model named Gone.
            Assert.DoesNotContain(SmartModelMerger.Merge(new Situation(), merged).AllModels, m => m.Name == "Gone");
        }

        [Fact]
        public void CopiesShareWhatTheirKindSays()
        {
            var unit = SmartModelFactory.CreateUnitBaseSmartModel(Guid.NewGuid(), "", "Length", "", "m");
            var mm = SmartModelFactory.CreateUnitItemSmartModel(Guid.NewGuid(), "", "mm", "", 0.001, 0, "mm", unit);
            mm.SetTag("Source", "ENVIRONMENT");

            // Clone gives the copy its own item list, so clearing it leaves the original's item in
            // place.
            var clone = (SMUnit)unit.Clone();
            clone.UnitItems.Clear();
            // The item factory has added mm to the unit's list.
            Assert.Same(mm, unit.UnitItems.Single());

            // A deep clone of the item also copies its unit, whose list holds the new item, and it
            // keeps tags and soft equality.
            var deep = (SMUnitItem)mm.DeepClone();
            Assert.NotSame(unit, deep.UnitBase);
            Assert.Same(deep, deep.UnitBase.UnitItems.Single());
            Assert.True(deep.SoftEquals(mm));
            Assert.Equal("ENVIRONMENT", deep.GetTag("Source"));
        }

        [Fact]
        public void ModelsAreFoundByUidOrByNameKeys()
        {
            var models = new SMCollection<SMObject> { Class("CentrifugalPump"), Property("PumpSpeed"), Class("Valve") };

            // Keys are the names that contain the search text regardless of case, so Valve is not
            // among them.
            var keys = models.GetStringKeys("pump");
            Assert.Equal(new[] { "CentrifugalPump", "PumpSpeed" }, keys);
            // Filtering the found names by type leaves only the meta class.
            Assert.Equal(new[] { "CentrifugalPump" }, models.Find(typeof(SMMetaClass), keys).Select(m => m.Name));
            // Lookup by UID returns the model itself, and an unknown UID gives null.
            Assert.Same(models[2], models.FindFirstSoftEquivalent(models[2].UBIKID));
            Assert.Null(models.FindFirstSoftEquivalent(Guid.NewGuid()));
            Assert.Equal("String", SMPropertyTypes.GetInstance(PropertyTypes.STRING).Description);
        }

        [Fact]
        public void PairsOfConnectionAndScopeAreEqualForTheSameModels()
        {
            var connection = SmartModelFactory.CreateScopedConnectionSmartModel(Guid.NewGuid(), "", "C", "", Class("A"), Class("B"), null, null);
            var scope = SmartModelFactory.CreateScopedMetaClassSmartModel(Class("B"));

            // Pairs compare equal when both parts are clones of the same models.
            Assert.Equal(new ConnectionScopePair(connection, scope), new ConnectionScopePair((SMScopedConnection)connection.Clone(), (ISMContextScope)scope.Clone()));
            // A second scope made over the same class does not count as the same model, so the
            // pairs differ.
            Assert.NotEqual(new ConnectionScopePair(connection, scope), new ConnectionScopePair(connection, SmartModelFactory.CreateScopedMetaClassSmartModel(scope.SMObject)));
            // Built with the last two arguments null, the connection reports that it uses no
            // relation.
            Assert.False(connection.UsesRelation);
        }
    }
}
