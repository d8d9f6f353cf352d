using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CYVIVEX.Content;
using CYVIVEX.Data;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.ExclusiveAccess;
using Moq;

// Mono (6.8) can crash or fail to resolve members when test classes load the kernel's types on several
// threads at once (a race in its type-name cache), so the tests run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CYVIVEX.Tests.Kernel
{
    // An environment over a data factory that has no database behind it (the data layer is SQL Server
    // only): saved records are kept in a list and queries are answered from it. Every
    // class carries the bookkeeping properties of the data layer's base class. "THING" (LABEL text,
    // COUNT integer, AMOUNT double) is a content class with the exclusive-access classification.
    class KernelEnvironment
    {
        public Mock<IUBIKDataFactory> Factory { get; } = new Mock<IUBIKDataFactory>() { DefaultValue = DefaultValue.Mock };
        public CYVIVEXEnvironment Environment { get; }
        public SystemDesignMetaClass Thing { get; }
        public List<BaseClass> Stored { get; } = new List<BaseClass>();

        public KernelEnvironment()
        {
            Environment = new CYVIVEXEnvironment(Factory.Object, 0);
            // Each system string under its own name (by name: the name of a value that has aliases may be any of them).
            foreach (string name in new[] { "CTS", "UTS", "VERSION", "DELSTATUS", "CREATESESSION", "UPDATESESSION", "FILTERMETACLASS", "METACLASS", "INHERIT",
                "RELLEFTUID", "RELRIGHTUID", "TARGETTYPELEFT", "RELATIONDATAMETACLASS", "ACM_VISIBILITY", "LOCKSTATUS", "ACM_DELETE_CONFIGURATION" })
                Environment.AddSystemString((SystemStrings)Enum.Parse(typeof(SystemStrings), name), name);
            Factory.Setup(f => f.UpdateRecords(It.IsAny<IUpdateRecordItem[]>(), out It.Ref<CYVIVEXClassList<BaseClass>>.IsAny)).Returns((IUpdateRecordItem[] records, CYVIVEXClassList<BaseClass> conflicts) =>
            {
                Stored.AddRange(records.Select(r => r.DataObject).Except(Stored));
                return true;
            });
            Factory.Setup(f => f.ExecuteContentQuery(It.IsAny<Query>())).Returns((Query query) => ListOf(Matches(query)));
            Factory.Setup(f => f.EvaluateRecordCount(It.IsAny<Query>())).Returns((Query query) => Matches(query).Count());
            Factory.Setup(f => f.SystemObject(It.IsAny<Guid>())).Returns((BaseClass)null);
            Environment.AddSystemObject(SystemObjects.QUERY, DefineClass("QUERY", () => new Query(), ("FILTERMETACLASS", PropertyTypes.Reference)));
            Thing = DefineClass("THING", () => new Document(), ("LABEL", PropertyTypes.String), ("COUNT", PropertyTypes.Int), ("AMOUNT", PropertyTypes.Double));
        }

        public static CYVIVEXEnvironment Create()
        {
            return new KernelEnvironment().Environment;
        }

        // Ends the start-up as the program does when no session can be had (no licence here), so that
        // objects read their relations.
        public KernelEnvironment Started()
        {
            Environment.BeginInit();
            Environment.EndInit(true);
            return this;
        }

        public SystemDesignMetaClass DefineClass(string name, Func<BaseClass> create, params (string Name, PropertyTypes Type)[] properties)
        {
            return DefineClass(Guid.NewGuid(), name, create, properties);
        }

        public SystemDesignMetaClass DefineClass(Guid uid, string name, Func<BaseClass> create, params (string Name, PropertyTypes Type)[] properties)
        {
            var metaClass = new SystemDesignMetaClass();
            metaClass.InitUidAndEnvironment(uid, Environment);
            metaClass.InitStrings(name, "Test", name);
            var bookkeeping = new (string Name, PropertyTypes Type)[] { ("CTS", PropertyTypes.DateTime), ("UTS", PropertyTypes.DateTime), ("VERSION", PropertyTypes.Int), ("DELSTATUS", PropertyTypes.Int),
                ("CREATESESSION", PropertyTypes.Reference), ("UPDATESESSION", PropertyTypes.Reference) };
            metaClass.DefineMetaProperties(ListOf(properties.Concat(bookkeeping)
                .Select(p => (MetaProperty)new SystemDesignMetaProperty(Environment, Guid.NewGuid(), p.Name, "Test", p.Type, false))));
            Factory.Setup(f => f.CreateInstance(metaClass, It.IsAny<Guid?>())).Returns(create);
            Factory.Setup(f => f.MetaClass(uid)).Returns(metaClass);
            return metaClass;
        }

        public ContentClass NewThing(string name = null, int? count = null)
        {
            var thing = (ContentClass)Thing.CreateTemporaryInstance();
            if (name != null) thing.TrySetValue("LABEL", name);
            if (count != null) thing.TrySetValue("COUNT", count.Value);
            return thing;
        }

        static CYVIVEXClassList<T> ListOf<T>(IEnumerable<T> items) where T : BaseClass
        {
            var list = new CYVIVEXClassList<T>();
            list.AddRange(items);
            return list;
        }

        // The records of the query's class that meet all its criteria (links compare by UID), as the data layer reads them.
        IEnumerable<BaseClass> Matches(Query query)
        {
            var criteria = (IEnumerable)typeof(Query).GetMethod("PropertySearchDescritors", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(query, null);
            return Stored.Where(record => record.MetaClass == query.FilterClass && criteria.Cast<IBasePropertyDescriptor>()
                .All(c => record.TryGetValue(c.Name, out object value) && Equals(value is BaseClass linked ? linked.UID : value, c.Value)));
        }
    }

    // A content class as the customizing code builds it for a class with the exclusive-access classification.
    class Document : ContentClass, IExclusiveAccessItem
    {
    }
}
