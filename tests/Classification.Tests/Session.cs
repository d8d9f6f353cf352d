/*
 * Builds a client session for classification tests around a Moq data provider. The provider's
 * session id, classification manager and local-content lookups are all backed by this object, and
 * the constructor installs the provider in the static kernel. Since every new Session replaces the
 * kernel's provider, the session built last is the one the kernel code sees. Add gives each
 * content its own new meta definition and typed properties, stores the content and registers it
 * with the classification manager. Link records parent and child in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library.Interfaces;
using Moq;
using Xunit;

// The kernel is a static service locator shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CYVIVEX.Tests.Classification
{
    /// <summary>
    /// A client session as the data provider (009) sets it up: the provider holds the local
    /// content and hands out the session's classification manager, which registers every content.
    /// </summary>
    sealed class Session
    {
        /// <summary>
        /// Keyed by content UID. The provider's lookup callbacks read this dictionary each time
        /// they are called, so contents added after construction are visible through the provider.
        /// </summary>
        readonly Dictionary<Guid, IWinXContent> local = new Dictionary<Guid, IWinXContent>();

        public Session(bool asDefault = false)
        {
            // asDefault gives a null session id. Otherwise each session gets a new GUID string,
            // which Add also stamps on every content it creates.
            Id = asDefault ? null : Guid.NewGuid().ToString();
            Provider = new Mock<IDataProvider>();
            Provider.SetupGet(p => p.SessionId).Returns(Id);
            // The manager is created with the provider before GetClassificationManager is set up,
            // and that setup then hands out this same instance.
            Classifications = new ClassificationManager(Provider.Object);
            Provider.Setup(p => p.GetClassificationManager()).Returns(Classifications);
            // An unknown UID gives null.
            Provider.Setup(p => p.GetLocalContentObject(It.IsAny<Guid>()))
                .Returns<Guid>(uid => local.TryGetValue(uid, out var c) ? c : null);
            // Unknown UIDs are skipped, so the list can be shorter than the input. The order
            // follows the input collection.
            Provider.Setup(p => p.GetLocalContentObjects(It.IsAny<ICollection<Guid>>()))
                .Returns<ICollection<Guid>>(uids => uids.Where(local.ContainsKey).Select(u => local[u]).ToList());
            // Roots are worked out at call time from the contents that have no parent UIDs, so
            // calling Link after Add changes the answer.
            Provider.Setup(p => p.GetLocalRootObjects())
                .Returns(() => local.Values.Where(c => c.ParentUIDs.Count == 0).ToList());
            Kernel.Kernel.SetDataProvider(Provider.Object);
        }

        public string Id { get; }
        public Mock<IDataProvider> Provider { get; }
        public ClassificationManager Classifications { get; }

        /// <summary>A content object of a class with the given classifications and string/double properties.</summary>
        public WinXContent Add(string name, Guid[] classifications, params (string Name, object Value)[] properties)
        {
            var definition = new MetaDefinition { UID = Guid.NewGuid(), DisplayString = name + " class" };
            foreach (var classification in classifications)
                definition.AddClassification(classification);
            var content = new WinXContent(Guid.NewGuid(), 1, definition, Id) { DisplayStrings = new[] { name } };
            foreach (var (propertyName, value) in properties)
            {
                var meta = new MetaProperty
                {
                    UID = Guid.NewGuid(), Name = propertyName, Description = propertyName,
                    PropertyType = value is double ? PropertyTypes.Double : PropertyTypes.String
                };
                definition.AddMetaProperty(meta);
                Property property;
                // Only a double becomes a Double property; anything else is cast to string. For
                // example, ("Level", 3.0) gives a Double property, while ("Level", 3) takes the
                // string branch and the cast throws InvalidCastException.
                if (value is double d)
                    property = new Property<double?>(meta) { Value = d };
                else
                    property = new Property<string>(meta) { Value = (string)value };
                property.CloseInitMode();
                content.AddPropertyValue(property);
            }
            local[content.UID] = content;
            // The content is registered only after all its properties have been added and it is
            // stored in the local dictionary.
            Classifications.RegisterContent(content);
            return content;
        }

        public static void Link(IWinXContent parent, params IWinXContent[] children)
        {
            foreach (var child in children)
            {
                parent.ChildUIDs.Add(child.UID);
                child.ParentUIDs.Add(parent.UID);
            }
        }
    }
}
