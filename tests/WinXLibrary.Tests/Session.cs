/*
 * Builds a mocked IDataProvider over an in-memory dictionary of contents, together with a real
 * ClassificationManager, and installs it in the kernel's static DataProvider slot. Tests add
 * content through Add. Add creates a meta definition and a WinXContent, fills the typed properties
 * as committed values, stores the content locally and registers it with the classification
 * manager. Link joins parents and children in both directions. The mock answers UID lookups, root
 * queries (contents without parents) and classification queries from the dictionary, so only
 * content added here is visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.Library.Interfaces;
using Moq;
using Xunit;

// The kernel is a static service locator shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CYVIVEX.Tests.WinXLibrary
{
    /// <summary>
    /// The client as the WinX data provider (020) sets it up: the provider holds the local content,
    /// answers classification queries from it and hands out its classification manager, which
    /// registers every content.
    /// </summary>
    sealed class Session
    {
        /// <summary>
        /// Keyed by content UID. A lookup of an unknown UID answers null.
        /// </summary>
        readonly Dictionary<Guid, IWinXContent> local = new Dictionary<Guid, IWinXContent>();

        public Session(SyncMode mode = SyncMode.Offline)
        {
            Provider = new Mock<IDataProvider>();
            // SetupProperty starts SyncMode at the given mode and lets tests change it and read it
            // back.
            Provider.SetupProperty(p => p.SyncMode, mode);
            // The manager gets the mock's object, and the mock then returns this same manager, so
            // Classifications and GetClassificationManager are one instance.
            Classifications = new ClassificationManager(Provider.Object);
            Provider.Setup(p => p.GetClassificationManager()).Returns(Classifications);
            Provider.Setup(p => p.GetLocalContentObject(It.IsAny<Guid>()))
                .Returns<Guid>(uid => local.TryGetValue(uid, out var c) ? c : null);
            Provider.Setup(p => p.GetLocalRootObjects())
                .Returns(() => local.Values.Where(c => c.ParentUIDs.Count == 0).ToList());
            Provider.Setup(p => p.GetContentObjects(It.IsAny<ICollectableClassification>()))
                .Returns<ICollectableClassification>(cls => new DataProviderContentResult { ResultList = cls.Instances().Select(u => local[u]).ToList() });
            // Each new Session replaces the kernel's static provider, so the last Session created
            // is the one the kernel uses.
            Kernel.Kernel.DataProvider = Provider.Object;
        }

        public Mock<IDataProvider> Provider { get; }
        public ClassificationManager Classifications { get; }

        /// <summary>
        /// The cast to BaseClassification throws InvalidCastException for any other implementation.
        /// </summary>
        public static Guid Uid(IClassification classification) => ((BaseClassification)classification).ClassificationUID;

        /// <summary>A content object of a class with the given classifications and string/double/int/Guid properties.</summary>
        public WinXContent Add(string name, Guid[] classifications, params (string Name, object Value)[] properties)
        {
            // Property types follow the runtime type of each value: 2.5 gives Double, 3 gives Int,
            // a Guid gives Guid and anything else gives String.
            var content = Create(Definition(name, classifications, properties.Select(p => (p.Name, TypeOf(p.Value))).ToArray()), name);
            // Values loaded in init mode count as the committed ones.
            foreach (var property in content.RawProperties)
                property.OpenInitMode();
            // Each value goes into the typed property that Create built. A value of any other type
            // falls to String, so it must really be a string or the cast throws.
            foreach (var (propertyName, value) in properties)
                switch (value)
                {
                    case double d: ((Property<double?>)content[propertyName]).Value = d; break;
                    case int i: ((Property<int?>)content[propertyName]).Value = i; break;
                    case Guid g: ((Property<Guid?>)content[propertyName]).Value = g; break;
                    default: ((Property<string>)content[propertyName]).Value = (string)value; break;
                }
            foreach (var property in content.RawProperties)
                property.CloseInitMode();
            local[content.UID] = content;
            Classifications.RegisterContent(content);
            return content;
        }

        static PropertyTypes TypeOf(object value) =>
            value is double ? PropertyTypes.Double : value is int ? PropertyTypes.Int : value is Guid ? PropertyTypes.Guid : PropertyTypes.String;

        public static MetaDefinition Definition(string name, Guid[] classifications, params (string Name, PropertyTypes Type)[] properties)
        {
            var definition = new MetaDefinition { UID = Guid.NewGuid(), DisplayString = name + " class" };
            foreach (var classification in classifications)
                definition.AddClassification(classification);
            foreach (var (propertyName, type) in properties)
                definition.AddMetaProperty(new MetaProperty { UID = Guid.NewGuid(), Name = propertyName, Description = propertyName, PropertyType = type });
            return definition;
        }

        /// <summary>A new content of the definition with an empty property per meta property.</summary>
        public static WinXContent Create(IMetaDefinition definition, string name)
        {
            // The content gets version 1 and two display strings, the second of them empty.
            var content = new WinXContent(Guid.NewGuid(), 1, definition) { DisplayStrings = new[] { name, "" } };
            // The property class follows the meta type: Double gives Property<double?>, Int gives
            // Property<int?>, Guid gives Property<Guid?> and any other type gives
            // Property<string>. These must match the casts in Add.
            foreach (var meta in definition.MetaProperties)
                content.AddPropertyValue(meta.PropertyType == PropertyTypes.Double ? new Property<double?>(meta)
                    : meta.PropertyType == PropertyTypes.Int ? new Property<int?>(meta)
                    : meta.PropertyType == PropertyTypes.Guid ? new Property<Guid?>(meta) : new Property<string>(meta));
            return content;
        }

        /// <summary>
        /// Adds a ServiceGuid(uid, false) on both sides. A child linked here has a parent and so no
        /// longer counts as a root for GetLocalRootObjects.
        /// </summary>
        public static void Link(IWinXContent parent, params IWinXContent[] children)
        {
            foreach (var child in children)
            {
                parent.ChildUIDs.Add(new ServiceGuid(child.UID, false));
                child.ParentUIDs.Add(new ServiceGuid(parent.UID, false));
            }
        }
    }
}
