using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using CYVIVEX.Data;
using CYVIVEX.Data.DynamicLiveMode;
using CYVIVEX.Data.DynamicLiveMode.DAO;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Data.SystemDefinitions;
using CYVIVEX.Data.SystemDefinitions.V440a;
using CYVIVEX.Document;
using CYVIVEX.Interface;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Kernel.Code;
using Moq;
using Xunit;

namespace CYVIVEX.Tests.Data
{
    // A new database as the data layer sets it up: the system classes the definitions register, objects made by
    // the data layer's own CreateInstance and saved records kept as a database would keep them (the server's file store
    // in a temporary folder).
    public class SetUpRelationsAndPreloadTests : IDisposable
    {
        // Exposes the definitions' relation and unit steps, as UpdateSystemContent runs them, and the language step that
        // runs before them.
        class Definitions : SystemDefinitions_V480a
        {
            public void Relations(CYVIVEXEnvironment environment) => DefineSystemRelations(environment);
            public void Languages(CYVIVEXEnvironment environment) => InitializeSystemLanguages(LanguageMetaClass, environment);
            public void Units(CYVIVEXEnvironment environment) => DefineUnits(environment, UnitMetaClass, UnitItemMetaClass);
        }

        readonly Mock<IUBIKDataFactory> factory = new Mock<IUBIKDataFactory>() { DefaultValue = DefaultValue.Mock };
        readonly CYVIVEXEnvironment environment;
        readonly Definitions definitions = new Definitions();
        readonly CYVIVEXClassList<MetaClass> classes;
        readonly Dictionary<Guid, BaseClass> stored = new Dictionary<Guid, BaseClass>();
        readonly List<BaseClass> saved = new List<BaseClass>();
        readonly string fileStore = Path.Combine(Path.GetTempPath(), "CYVIVEX.Data.Tests." + Guid.NewGuid().ToString("N"));

        public SetUpRelationsAndPreloadTests()
        {
            environment = new CYVIVEXEnvironment(factory.Object, 0);
            definitions.DefineDefaultSystemStrings(environment);
            classes = definitions.DefineSystemMetaClasses(environment);
            var properties = definitions.DefineSystemMetaProperties(environment);
            foreach (BaseClass systemObject in classes.Cast<BaseClass>().Union(properties).Union(definitions.DefineSystemSelectiveLists(environment)))
                environment.AddSystemObject(systemObject);
            var dataLayer = new DLMUBIKDataFactory();
            factory.Setup(f => f.Environment).Returns(environment);
            factory.Setup(f => f.FilePath).Returns(fileStore);
            factory.Setup(f => f.MetaClass(It.IsAny<Guid>())).Returns((Guid id) => classes.FirstOrDefault(mc => mc.UID == id));
            factory.Setup(f => f.GetBaseObject(It.IsAny<MetaClass>(), It.IsAny<Guid>()))
                .Returns((MetaClass mc, Guid id) => stored.TryGetValue(id, out var o) ? o : null);
            factory.Setup(f => f.CreateInstance(It.IsAny<MetaClass>(), It.IsAny<Guid?>()))
                .Returns((MetaClass mc, Guid? id) => stored[id ?? Guid.NewGuid()] = dataLayer.CreateInstance(mc, id));
            factory.Setup(f => f.UpdateRecords(It.IsAny<IUpdateRecordItem[]>(), out It.Ref<CYVIVEXClassList<BaseClass>>.IsAny))
                .Returns((IUpdateRecordItem[] records, CYVIVEXClassList<BaseClass> conflicts) =>
            {
                saved.AddRange(records.Select(r => r.DataObject));
                return true;
            });
            environment.BeginInit();
            environment.EndInit(true);
        }

        public void Dispose()
        {
            if (Directory.Exists(fileStore))
                Directory.Delete(fileStore, true);
        }

        // The relation step runs through (the query relation's template slot is the relation class's RELATIONDATA) and
        // stores the later relations too; the meta class to action relation of V460a gets its data class as the others do.
        [Fact]
        public void TheRelationStepStoresTheRelationsWithTheirDataTemplateClasses()
        {
            definitions.Relations(environment);

            var query = environment.GetSystemRelation(SystemObjects.Query_to_QueryItem_Relation);
            Assert.Contains(query, saved);
            Assert.Same(classes.OfType<QueryItemRelationDataMetaClass>().Single().Inheritance, query.DataMetaClassType);
            Assert.Same(classes.OfType<ScopeMetaPropertyRelationDataTemplateMetaClass>().Single(),
                environment.GetSystemRelation(SystemObjects.ScopeMetaPropertyList).DataMetaClassType);
            Assert.Contains(environment.GetSystemRelation(SystemObjects.ApplicationContext), saved);
            var action = environment.GetSystemRelation(SystemObjects.RelationMetaClassMC2RU_LeftRightToMETAACTION);
            Assert.Contains(action, saved);
            Assert.Same(classes.OfType<MetaClassActionRelationDataMetaClass>().Single(), action.DataMetaClass);
        }

        // A relation made with a data template class (as the studio makes one) gets its per-link data class when saved, made
        // by the class the definitions register for new meta classes and derived from the template.
        [Fact]
        public void ANewRelationGetsItsDataClassDerivedFromItsTemplate()
        {
            var template = environment.GetSystemMetaClass(SystemObjects.RelationDataMetaClass);
            var relation = (Relationship)environment.GetSystemMetaClass(SystemObjects.RelationMetaClass).CreateNewInstance();
            relation.Name = "REL_PUMP_MOTOR";
            relation.DataMetaClassType = template;

            relation.Save();

            Assert.Same(template, relation.DataMetaClass.Inheritance);
            Assert.Equal("REL_PUMP_MOTOR", relation.DataMetaClass.Name);
        }

        // Objects find their files through the system document relation: its target, the file document class, is a
        // document class.
        [Fact]
        public void ObjectsFindTheirFilesThroughTheDocumentRelation()
        {
            definitions.Relations(environment);
            factory.Setup(f => f.RelationsByMetaClass(It.IsAny<MetaClass>())).Returns((MetaClass mc) =>
            {
                var relations = new CYVIVEXClassList<Relationship>();
                relations.AddRange(stored.Values.OfType<Relationship>().Where(r => r.TargetTypeLeft == mc));
                return relations;
            });

            var documents = environment.GetSystemRelation(SystemObjects.BaseClass2Document);
            Assert.Contains(documents, documents.TargetTypeLeft.DocumentRelations);
        }

        // The directory service user's credentials are kept encrypted and shown masked, as a login's password is, while
        // the directory bind still reads them as entered.
        [Fact]
        public void TheDirectoryServiceCredentialsAreShownMasked()
        {
            var service = (LDAPService)environment.GetSystemMetaClass(SystemObjects.META_LDAP_SERVICE).CreateNewInstance();
            service.CREDENTIALS = "s3cret";

            Assert.NotEqual("s3cret", service["CREDENTIALS"].DisplayValue());
            Assert.Equal("s3cret", service.CREDENTIALS);
        }

        // A read of three document proxies: the data layer's preload reads their proxy attributes and their other
        // attributes under the attribute classes the definitions register, and each proxy keeps its own.
        [Fact]
        public void AReadOfThreeObjectsKeepsTheirAttributes()
        {
            var proxyClass = classes.OfType<DocumentProxyMetaClass>().Single();
            var proxies = Enumerable.Range(0, 3).Select(i => proxyClass.CreateNewInstance()).ToList();
            var attributes = new List<CYVIVEXAttribute>();
            foreach (var (proxy, day) in proxies.Select((p, i) => (p, new DateTime(2026, 3, 2 + i))))
            {
                attributes.Add(Attribute(SystemObjects.PROXYATTRIBUTE, proxy, "IMP_KEY", day));
                attributes.Add(Attribute(SystemObjects.ATTRIBUTE, proxy, "IMPORT_FILE_HASH", day.AddHours(1)));
            }
            // A database answers the attributes of the class asked for and of the classes derived from it.
            factory.Setup(f => f.AttributesByOwner(It.IsAny<MetaClass>(), It.IsAny<RelationalObject[]>()))
                .Returns((MetaClass mc, RelationalObject[] owners) =>
            {
                var list = new CYVIVEXClassList<CYVIVEXAttribute>();
                list.AddRange(attributes.Where(a => (a.MetaClass == mc || a.MetaClass.Inheritance == mc) && owners.Contains(a.Owner)));
                return list;
            });

            new DataPreloadManager_V250(factory.Object).PreLoadDataForNewInstances(proxies);

            var kept = proxies.SelectMany(p => new[] { p["IMP_KEY"], p["IMPORT_FILE_HASH"] })
                .Select(p => p.TryGetAttributeValue("VTS", out DateTime? validated) ? validated : null);
            Assert.Equal(attributes.Select(a => a.ValidationTimestamp), kept);
        }

        // The server's data factory without SQL Server: its start (the DLM provider's DAOs) is left out, and the
        // attribute reads are only recorded.
        class DataLayer : DLMUBIKDataFactory
        {
            public readonly List<RelationalObject[]> AttributeOwners = new List<RelationalObject[]>();
            protected override void Initialize() { }
            public CYVIVEXClassList<BaseClass> Read(MetaClass metaClass, Dictionary<Guid, DBPropertyReadings> rows) => ExtractObjects<BaseClass>(metaClass, rows);
            public override CYVIVEXClassList<CYVIVEXAttribute> AttributesByOwner(MetaClass attributeMetaClass, RelationalObject[] owners)
            {
                AttributeOwners.Add(owners);
                return new CYVIVEXClassList<CYVIVEXAttribute>();
            }
        }

        // A read of 503 document proxies through the server's data factory, extracted in tasks of 500 and 3: the new
        // objects of both tasks go to the preload together, which asks for their attributes once per attribute class.
        [Fact]
        public void AReadThroughTheServersDataFactoryPreloadsTheAttributesOfAllNewObjects()
        {
            var dataLayer = new DataLayer { Environment = environment };
            MetaClass proxyClass = classes.OfType<DocumentProxyMetaClass>().Single();
            var rows = Enumerable.Range(0, 503).ToDictionary(i => Guid.NewGuid(), i => new DBPropertyReadings());
            foreach (var row in rows.Values)
                row.Add(new DBPropertyInfo("METAID") { IsDBNull = false, Value = proxyClass.UID });

            var read = dataLayer.Read(proxyClass, rows);

            var ids = rows.Keys.OrderBy(id => id).ToList();
            Assert.Equal(ids, read.Select(o => o.UID).OrderBy(id => id));
            Assert.Equal(new[] { ids, ids }, dataLayer.AttributeOwners.Select(owners => owners.Select(o => o.UID).OrderBy(id => id).ToList()));
        }

        // The row a saved object leaves in its table: its class and the column of the given property, with the value the
        // data layer's table access writes.
        class Rows : BaseClassDAO
        {
            Rows() : base(null, Guid.Empty) { }
            public static DBPropertyReadings Of(BaseClass saved, string property)
            {
                var row = new DBPropertyReadings();
                row.Add(new DBPropertyInfo("METAID") { IsDBNull = false, Value = saved.MetaClass.UID });
                object value = GetDatabaseValue(saved, new PropertyColumnDetails(property, saved.MetaClass.GetMetaProperty(property).PropertyType));
                row.Add(new DBPropertyInfo(property) { IsDBNull = value == null, Value = value });
                return row;
            }
        }

        // Long text (a code snippet's code, a document's file type, a customizing release's assembly file) is kept when set
        // and saved, and the server's data factory reads it back from the rows.
        [Fact]
        public void LongTextIsSavedAndReadBack()
        {
            var snippet = (CodeSnippet)CodeSnippet.SystemMetaClass(environment).CreateNewInstance();
            snippet.Snippet = "return 42;";
            var document = (DocumentClass)environment.GetSystemMetaClass(SystemObjects.FILEDOCUMENT).CreateNewInstance();
            document.FileType = "*.pdf";
            var release = (CustomizingClass)CustomizingClass.SystemMetaClass(environment).CreateNewInstance();
            release.AssemblyFile = "Plant.Customizing.dll";
            var objects = new (BaseClass Saved, string Property)[] { (snippet, "SNIPPET"), (document, "FILETYPE"), (release, "ASSEMBLYFILE") };
            foreach (var o in objects)
                o.Saved.Save();

            var dataLayer = new DataLayer { Environment = environment };
            var read = objects.Select(o => dataLayer.Read(o.Saved.MetaClass,
                new Dictionary<Guid, DBPropertyReadings> { { o.Saved.UID, Rows.Of(o.Saved, o.Property) } }).Single()).ToList();

            Assert.Subset(new HashSet<BaseClass>(saved), new HashSet<BaseClass>(objects.Select(o => o.Saved)));
            Assert.Equal("return 42;", ((CodeSnippet)read[0]).Snippet);
            Assert.Equal("*.pdf", ((DocumentClass)read[1]).FileType);
            Assert.Equal("Plant.Customizing.dll", ((CustomizingClass)read[2]).AssemblyFile);
        }

        // A file document's path (FULLPATH, the kernel's FILEPATH) is kept as text: a published document takes its local
        // name from the path's extension, and the server's data factory reads the path back from the row.
        [Fact]
        public void AFileDocumentKeepsItsPath()
        {
            var document = (DocumentClass)environment.GetSystemMetaClass(SystemObjects.FILEDOCUMENT).CreateNewInstance();
            document.IsLocalDoc = true;
            document.FullPath = Path.Combine(fileStore, "plans", "site.png");
            document.Save();

            var read = (DocumentClass)new DataLayer { Environment = environment }.Read(document.MetaClass,
                new Dictionary<Guid, DBPropertyReadings> { { document.UID, Rows.Of(document, "FULLPATH") } }).Single();
            Assert.Equal(document.ID + ".png", document.LocalPath);
            Assert.Equal(Path.Combine(fileStore, "plans", "site.png"), read.FullPath);
        }

        // A file document whose file in the server's store is a small image keeps the PNG thumbnail its save makes, and the
        // server's data factory reads it back from the row; a later save of a change keeps it and builds none (one built
        // from the then missing file would be empty).
        [Fact]
        public void AnImageDocumentKeepsItsThumbnail()
        {
            var document = (DocumentClass)environment.GetSystemMetaClass(SystemObjects.FILEDOCUMENT).CreateNewInstance();
            document.FileType = "*.png";
            document.IsLocalDoc = true;
            Directory.CreateDirectory(environment.FileSystem.DocumentPath);
            using (var bitmap = new Bitmap(40, 20))
            using (var content = new MemoryStream())
            {
                bitmap.Save(content, ImageFormat.Png);
                Assert.True(document.SetContent(content));
            }

            document.Save();
            var thumbnail = document.ThumbnailImage;
            File.Delete(document.LocalFullPath);
            document.OFFLINE_AVAILABLE = true;
            document.Save();

            var read = (DocumentClass)new DataLayer { Environment = environment }.Read(document.MetaClass,
                new Dictionary<Guid, DBPropertyReadings> { { document.UID, Rows.Of(document, "THUMBNAIL") } }).Single();
            Assert.Equal(2, saved.Count(o => o == document));
            Assert.NotEmpty(thumbnail);
            Assert.Equal(thumbnail, document.ThumbnailImage);
            Assert.Equal(thumbnail, read.ThumbnailImage);
            using (var png = Image.FromStream(new MemoryStream(Convert.FromBase64String(thumbnail))))
            {
                Assert.Equal(ImageFormat.Png.Guid, png.RawFormat.Guid);
                Assert.Equal(new Size(128, 64), png.Size);
            }
        }

        // Properties typed SelectiveList get their holder: a proxy's import status (an interfacing property) keeps the
        // status set, and an ID marker's type keeps its marker type and has its list.
        [Fact]
        public void SelectiveListPropertiesGetTheirHolders()
        {
            var proxy = (Proxy)environment.GetSystemMetaClass(SystemObjects.PROXYROOT).CreateNewInstance();
            proxy.ImportStatus = ProxyImportStatus.Conflict;
            // As the data factory, once it has set up the system definitions and read the lists.
            environment.SystemEnabled = true;
            Assert.True(environment.TryGetSystemObject(SystemObjects.ScanMarkerType, out BaseClass list));
            stored[list.UID] = list;
            var marker = (IdMarker)classes.OfType<IdMarkerMetaClass>().Single().CreateNewInstance();
            marker.ScanMarkerType = ScanMarkerType.QRCode;

            Assert.Equal(ProxyImportStatus.Conflict, proxy.ImportStatus);
            Assert.Equal(ScanMarkerType.QRCode, marker.ScanMarkerType);
            Assert.Same(list, marker["MARKER_TYPE"].SelectiveList);
        }

        // The set-up's unit step (after its language step) links each unit item to its SI unit, and a unit lists its items
        // (the records that link to it, as a database answers the query).
        [Fact]
        public void TheUnitStepLinksEachUnitItemToItsSIUnit()
        {
            factory.Setup(f => f.ExecuteContentQuery(It.IsAny<Query>())).Returns((Query query) =>
            {
                var criteria = ((IEnumerable)typeof(Query).GetMethod("PropertySearchDescritors", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(query, null)).Cast<IBasePropertyDescriptor>().ToList();
                var list = new CYVIVEXClassList<BaseClass>();
                list.AddRange(saved.Distinct().Where(o => o.MetaClass == query.FilterClass && criteria.Any(c =>
                    o.TryGetValue(c.Name, out object value) && Equals(value is BaseClass linked ? linked.UID : value, c.Value))));
                return list;
            });

            definitions.Languages(environment);
            definitions.Units(environment);

            var items = saved.OfType<UnitItem>().Distinct().ToList();
            Assert.NotEmpty(items);
            Assert.All(items, item => Assert.NotNull(item.SIUnit));
            var ampere = items.Single(item => item.Name == "AMPERE");
            Assert.Equal("AMPERE", ampere.SIUnit.Name);
            Assert.Contains(ampere, ampere.SIUnit.UnitItems);
        }

        // Lumen and lux are two units with their own records; the lux step does not overwrite the lumen record.
        [Fact]
        public void LumenAndLuxAreStoredAsTwoUnits()
        {
            definitions.Languages(environment);
            definitions.Units(environment);

            var units = saved.OfType<Unit>().Distinct().ToList();
            Assert.Contains(units, unit => unit.Name == "LUMEN");
            Assert.Contains(units, unit => unit.Name == "LUX");
        }

        // A value in a unit item converts to its SI unit: 36 km/h is 10 m/s, 120 rpm is 2 Hz.
        [Fact]
        public void SpeedAndRotationItemsConvertToTheirSIUnits()
        {
            definitions.Languages(environment);
            definitions.Units(environment);

            var items = saved.OfType<UnitItem>().Distinct().ToList();
            Assert.Equal(10, items.Single(item => item.Name == "KILOMETERPERHOUR").CalculateToBaseUnit(36), 9);
            Assert.Equal(2, items.Single(item => item.Name == "REVOLUTIONPERMINUTE").CalculateToBaseUnit(120), 9);
        }

        // Clearing a class's objects from the object pool leaves the system design classes in it (they are never
        // removed), and they are still found by id.
        [Fact]
        public void ClearingAClassFromThePoolKeepsItsSystemClasses()
        {
            var pool = new DataPool();
            var systemClass = classes.OfType<SystemDesignMetaClass>().First();
            pool.AddItem(systemClass);

            pool.ClearInstances(systemClass.ClassID);

            Assert.Same(systemClass, pool.GetItem(systemClass.UID));
        }

        // Clearing a class's own objects from the object pool keeps the objects of its derived classes counted under it.
        [Fact]
        public void ClearingAClassFromThePoolKeepsItsDerivedClassesObjects()
        {
            var pool = new DataPool();
            var document = environment.GetSystemMetaClass(SystemObjects.DOCUMENT).CreateNewInstance();
            var fileDocument = environment.GetSystemMetaClass(SystemObjects.FILEDOCUMENT).CreateNewInstance();
            pool.AddItem(document);
            pool.AddItem(fileDocument);

            pool.ClearInstances(document.ClassID);

            Assert.Equal(new[] { fileDocument }, pool.AllItems(document.ClassID));
            Assert.Equal(1, pool.Count(document.ClassID));
        }

        CYVIVEXAttribute Attribute(SystemObjects attributeClass, RelationalObject owner, string property, DateTime validated)
        {
            var attribute = (CYVIVEXAttribute)environment.GetSystemMetaClass(attributeClass).CreateNewInstance();
            attribute.Initialize(owner, owner.MetaClass.GetMetaProperty(property), 0);
            attribute.ValidationTimestamp = validated;
            return attribute;
        }
    }
}
