/*
 * Tests for the kernel's list types and for a reference view's child cache, plus one check that a
 * geo search criterion keeps its coordinate signs. The view tests share ParentView and
 * NewParentView. ParentView is a reference view over a NODE class whose preload reads a list the
 * test fills instead of a data source, and NewParentView builds one on a fresh KernelEnvironment.
 * The geo test reads the query's non-public descriptor list by reflection, so renaming that member
 * breaks the test at run time, not at compile time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using CYVIVEX.Content;
using CYVIVEX.Kernel;
using Xunit;

namespace CYVIVEX.Tests.Kernel
{
    public class ListTests
    {
        [Fact]
        public void GetRangeReturnsTheRemainingItemsWhenFewerThanCountAreLeft()
        {
            var list = new CYVIVEXList<int>();
            list.AddRange(new[] { 1, 2, 3, 4, 5 });

            // Five items, start index 3 and count 10: only indexes 3 and 4 remain, so the result
            // is the two items 4 and 5 rather than an out-of-range failure.
            Assert.Equal(new List<int> { 4, 5 }, list.GetRange(3, 10));
        }

        // A reference view whose children point at their owner through PARENT, with the given NODE
        // objects as the children a preload reads.
        class ParentView : ReferenceViewItem
        {
            public MetaClass Nodes;
            public List<ContentClass> Loaded = new List<ContentClass>();
            public override string ReferencePropertyName { get { return "PARENT"; } set { } }
            public override bool EvaluateRelationReverse { get { return true; } set { } }
            public override MetaClass ChildrenMetaClassType { get { return Nodes; } set { } }
            public override MetaClass DefinedMetaClass { get { return Nodes; } set { } }
            /// <summary>
            /// Hands the preload a new list filled with Loaded's entries, so a test must fill
            /// Loaded before it calls Preload.
            /// </summary>
            protected override CYVIVEXClassList<ContentClass> PreloadBaseChildrenCollection(ViewCacheState state)
            {
                var list = new CYVIVEXClassList<ContentClass>();
                list.AddRange(Loaded);
                return list;
            }
            /// <summary>
            /// Exposes the protected AddToCache so tests can fill the cache without a preload.
            /// </summary>
            public void Cache(Guid owner, ContentClass item) { AddToCache(owner, item); }
        }

        static ParentView NewParentView(KernelEnvironment kernel)
        {
            return new ParentView { Nodes = kernel.DefineClass("NODE", () => new Document(), ("PARENT", PropertyTypes.Reference)) };
        }

        [Fact]
        public void AChildRemovedAfterThePreloadIsNoLongerAmongTheCachedChildren()
        {
            var kernel = new KernelEnvironment();
            var view = NewParentView(kernel);
            var owner = (ContentClass)view.Nodes.CreateTemporaryInstance();
            var child = (ContentClass)view.Nodes.CreateTemporaryInstance();
            // Attaching must succeed before the preload, which then reads the same child from
            // Loaded.
            Assert.True(view.AddElement(owner, child));
            view.Loaded.Add(child);
            view.Preload(null);
            Assert.Equal(new[] { child }, view.Children(owner, true, null));

            Assert.True(view.RemoveElement(owner, child));

            Assert.Empty(view.Children(owner, true, null));
        }

        [Fact]
        public void ItemsCachedForOneOwnerOnSeveralThreadsAtOnceAreAllKept()
        {
            var kernel = new KernelEnvironment();
            var view = NewParentView(kernel);
            var owner = Guid.NewGuid();
            var child = kernel.NewThing("x");

            // Eight workers each cache the same child 50000 times for one owner, and every call
            // adds an entry: 8 × 50000 = 400000 entries are expected, so duplicates are not merged
            // and no addition may be lost.
            Parallel.For(0, 8, new ParallelOptions { MaxDegreeOfParallelism = 8 }, _ =>
            {
                for (int i = 0; i < 50000; i++)
                    view.Cache(owner, child);
            });

            Assert.Equal(8 * 50000, view.CacheSize());
        }

        [Fact]
        public void AGeoSearchKeepsNegativeCoordinates()
        {
            var kernel = new KernelEnvironment();
            var places = kernel.DefineClass("PLACE", () => new Document(), ("POSITION", PropertyTypes.GeoInformation));
            var query = Query.CreateTemporaryInstance(kernel.Environment, places);
            query.AddSearchCriterion("POSITION", -1, new GeoInformation(-33.45, -70.67, 570), QuerySearchItemOperator.Equals);

            // PropertySearchDescritors is non-public and is fetched by that exact name; its
            // elements are cast to IBasePropertyDescriptor.
            var criteria = ((IEnumerable)typeof(Query).GetMethod("PropertySearchDescritors", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(query, null))
                .Cast<IBasePropertyDescriptor>();

            // One position criterion yields three descriptors in the order latitude, longitude,
            // altitude, and each keeps its sign.
            Assert.Equal(new object[] { -33.45, -70.67, 570.0 }, criteria.Select(c => c.Value));
        }
    }
}
