/*
 * Tests the access control model (ACM) on a started kernel with a mocked data factory. Contexts,
 * meta class scopes and the property rules between them are linked through system relations whose
 * relation data carries visibility, lock status and delete settings. The tests check the meta
 * definitions a context sends to clients, how the delete configuration is resolved along the class
 * hierarchy and between a parent and child context, and how a linked live value gets the user's
 * right on its link target. Initialisation order matters: relations are registered before contexts
 * and scopes are created, and EvaluateTempACM runs before the definitions are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Interface.LiveValues;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Content.Data.Classes;
using CYVIVEX.Kernel.Content.Service;
using Xunit;
using V213 = CYVIVEX.Service.DTO.V213;
using V240 = CYVIVEX.Service.DTO.V240;
using V250 = CYVIVEX.Service.DTO.V250;
using V260 = CYVIVEX.Service.DTO.V260;
using V262 = CYVIVEX.Service.DTO.V262;

namespace CYVIVEX.Tests.Kernel
{
    public class AcmTests
    {
        // Contexts and meta class scopes with the system relations between them, as the data layer
        // defines them; the ACM is built as the administration builds it.
        class Acm
        {
            /// <summary>
            /// Started before any relation is set up, so the objects created later read their
            /// relations.
            /// </summary>
            public readonly KernelEnvironment Kernel = new KernelEnvironment().Started();
            readonly MetaClass contexts, scopes;
            readonly Relationship contextScopes, scopeProperties;

            public Acm()
            {
                // Each relationship records its owner class and its relation data class through
                // these two reference properties.
                MetaClass relations = Kernel.DefineClass("RELATION", () => new Relationship(), ("TARGETTYPELEFT", PropertyTypes.Reference), ("RELATIONDATAMETACLASS", PropertyTypes.Reference));
                contexts = Kernel.DefineClass("CONTEXT", () => new Context(), ("INHERIT", PropertyTypes.Reference));
                scopes = Kernel.DefineClass("METACLASSSCOPE", () => new MetaClassScope(), ("METACLASS", PropertyTypes.Reference), ("ACM_DELETE_CONFIGURATION", PropertyTypes.Int));
                // Builds one system relation: a relationship owned by the given class, with a
                // relation data class named after the key that carries the given data properties
                // plus the left and right UIDs. The relation is registered under the key, and the
                // factory is set up so it is the only relation it returns for that owner.
                Relationship Relation(SystemObjects key, MetaClass owner, params (string, PropertyTypes)[] data)
                {
                    var relation = (Relationship)relations.CreateNewInstance();
                    relation.SetLinkedObject(SystemStrings.TARGETTYPELEFT, owner);
                    relation.SetLinkedObject(SystemStrings.RELATIONDATAMETACLASS, Kernel.DefineClass(key.ToString(), () => new RelationData(),
                        data.Concat(new[] { ("RELLEFTUID", PropertyTypes.Reference), ("RELRIGHTUID", PropertyTypes.Reference) }).ToArray()));
                    Kernel.Environment.AddSystemObject(key, relation);
                    Kernel.Factory.Setup(f => f.RelationsByMetaClass(owner)).Returns(new CYVIVEXClassList<Relationship> { relation });
                    return relation;
                }
                // The context-to-scope relation carries no data beyond the two UIDs.
                contextScopes = Relation(SystemObjects.RELATION_CONTEXT_SCOPE, contexts);
                // The scope-to-property relation's data holds the per-property visibility and lock
                // status that AddProperty writes.
                scopeProperties = Relation(SystemObjects.RELATION_SCOPE_METAPROPERTIES, scopes, ("ACM_VISIBILITY", PropertyTypes.Int), ("LOCKSTATUS", PropertyTypes.Int));
            }

            public Context NewContext(Context inherits = null)
            {
                var context = (Context)contexts.CreateNewInstance();
                // A null parent leaves the context without inheritance.
                context.Inheritance = inherits;
                return context;
            }

            public MetaClassScope AddScope(Context context, MetaClass target, int deleteConfiguration)
            {
                var scope = (MetaClassScope)scopes.CreateNewInstance();
                scope.TargetMetaClass = target;
                scope.DELETE_CONFIG = deleteConfiguration;
                // The scope reaches the context only through this relation, so the context
                // relation must exist before any scope is added.
                context.AddRelation(contextScopes, scope);
                return scope;
            }

            public void AddProperty(MetaClassScope scope, string name, ACMVisibility visibility, LockStatus lockStatus)
            {
                // The property is looked up by name on the scope's target class, so the name must
                // be one of that class's properties.
                MetaProperty property = scope.TargetMetaClass.GetMetaProperty(name);
                scope.AddRelation(scopeProperties, property);
                // The rule lives on the relation data object of this scope-property pair, and the
                // enums are stored as ints.
                RelationData rule = scope.GetRelationDataObject(scopeProperties, property);
                rule.TrySetValue("ACM_VISIBILITY", (int)visibility);
                rule.TrySetValue("LOCKSTATUS", (int)lockStatus);
            }

            public MetaClass ContentClass(string name, MetaClass inherits)
            {
                // Built as a Document, so every content class here has the exclusive-access
                // classification. Its parent is set after definition.
                SystemDesignMetaClass metaClass = Kernel.DefineClass(name, () => new Document());
                metaClass.Inheritance = inherits;
                return metaClass;
            }
        }

        [Fact]
        public void ClientsReceiveTheScopedPropertiesWithTheirVisibilityLockAndDeleteRule()
        {
            var acm = new Acm();
            Context context = acm.NewContext();
            MetaClassScope scope = acm.AddScope(context, acm.Kernel.Thing, (int)ACMDeleteConfiguration.RemoveFromOwner);
            acm.AddProperty(scope, "LABEL", ACMVisibility.Visible, LockStatus.Setable);
            acm.AddProperty(scope, "COUNT", ACMVisibility.Hidden, LockStatus.NotLocked);

            // Builds the context's meta definitions, so it has to run before MetaDefinitions is
            // read.
            context.EvaluateTempACM();
            // One scope gives exactly one definition. The casts to the V250, V213 and V262 shapes
            // reach the delete info, the visibility and the nullable lock status.
            var definition = (V250.MetaDefinition)Assert.Single(context.MetaDefinitions.MetaDefinitions);
            Assert.Equal(acm.Kernel.Thing.UID, definition.ID);
            Assert.Equal((int)ACMDeleteConfiguration.RemoveFromOwner, definition.DeleteInfo);
            // Properties come back in the order they were added to the scope.
            Assert.Equal(new[] { "LABEL", "COUNT" }, definition.MetaProperties.Select(p => p.Name));
            Assert.Equal(new[] { (int)ACMVisibility.Visible, (int)ACMVisibility.Hidden }, definition.MetaProperties.Cast<V213.MetaProperty>().Select(p => p.Visibility));
            Assert.Equal(new int?[] { (int)LockStatus.Setable, (int)LockStatus.NotLocked }, definition.MetaProperties.Cast<V262.MetaProperty>().Select(p => p.LockStatus));

            ScopedContentAbstract content = context.AbstractContent(acm.Kernel.NewThing("x", 3));
            Assert.Equal(new[] { "LABEL", "COUNT" }, content.Properties.Select(p => p.Name));
            // The test expects the visible, Setable property to take a value and the hidden,
            // NotLocked one to refuse it.
            Assert.True(content.TrySetPropertyValue("LABEL", "y", null, null));
            Assert.False(content.TrySetPropertyValue("COUNT", 4, null, null));
        }

        [Fact]
        public void DeletionFollowsTheClosestScopeOfTheContentsClass()
        {
            var acm = new Acm();
            // Builds PART under THING and BOLT under PART. OTHER and LOOSE have no parent.
            MetaClass thing = acm.Kernel.Thing, part = acm.ContentClass("PART", thing), bolt = acm.ContentClass("BOLT", part), other = acm.ContentClass("OTHER", null), loose = acm.ContentClass("LOOSE", null);
            Context context = acm.NewContext();
            // PART's scope is added before THING's, so the result cannot depend on the order in
            // which scopes were added.
            acm.AddScope(context, part, (int)ACMDeleteConfiguration.RemoveFromOwner);
            acm.AddScope(context, thing, (int)ACMDeleteConfiguration.Deleteable);
            acm.AddScope(context, other, 7);

            // BOLT has no scope of its own and takes PART's, its nearest scoped ancestor. LOOSE
            // has no scope on itself or any ancestor and comes out NotDeleteable. OTHER, scoped
            // with the raw value 7, is expected to be NotDeleteable too.
            foreach (var (metaClass, expected) in new[] { (thing, ACMDeleteConfiguration.Deleteable), (part, ACMDeleteConfiguration.RemoveFromOwner),
                (bolt, ACMDeleteConfiguration.RemoveFromOwner), (other, ACMDeleteConfiguration.NotDeleteable), (loose, ACMDeleteConfiguration.NotDeleteable) })
            {
                // DeletionAllowed is true exactly when the resolved configuration is not
                // NotDeleteable. The class-level IsDeletionAllowed must give the same
                // configuration.
                Assert.Equal(expected != ACMDeleteConfiguration.NotDeleteable, context.DeletionAllowed((ContentClass)metaClass.CreateTemporaryInstance(), out ACMDeleteConfiguration configuration));
                Assert.Equal(expected, configuration);
                Assert.Equal(expected, context.IsDeletionAllowed(metaClass));
            }
        }

        [Fact]
        public void AnInheritingContextReceivesTheParentsScopesUnlessItHasItsOwn()
        {
            var acm = new Acm();
            MetaClass thing = acm.Kernel.Thing, part = acm.ContentClass("PART", null);
            Context parent = acm.NewContext();
            acm.AddScope(parent, thing, (int)ACMDeleteConfiguration.Deleteable);
            acm.AddScope(parent, part, (int)ACMDeleteConfiguration.Deleteable);
            Context child = acm.NewContext(parent);
            acm.AddScope(child, part, (int)ACMDeleteConfiguration.NotDeleteable);

            // The child lists the parent's THING scope followed by its own PART scope, and PART
            // appears once.
            Assert.Equal(new[] { thing, part }, child.MetaClasses());
            Assert.Equal(ACMDeleteConfiguration.Deleteable, child.IsDeletionAllowed(thing));
            Assert.Equal(ACMDeleteConfiguration.NotDeleteable, child.IsDeletionAllowed(part));
            // The child's own scope does not change the parent's answer for the same class.
            Assert.Equal(ACMDeleteConfiguration.Deleteable, parent.IsDeletionAllowed(part));
        }

        // The user groups and their logins as the rights evaluator reads them from the database.
        class Groups : GroupRightsEvaluator
        {
            /// <summary>
            /// Maps each group id to its member logins. Here there is one group with one member.
            /// </summary>
            readonly Dictionary<Guid, List<Login>> members;
            public Groups(CYVIVEXEnvironment environment, Guid group, Login member) : base(environment) { members = new Dictionary<Guid, List<Login>> { [group] = new List<Login> { member } }; }
            /// <summary>
            /// Left empty so the evaluator does no class scanning.
            /// </summary>
            protected override void ScanForAllRelatedMetaClasses() { }
            /// <summary>
            /// Supplies no user group objects, only the membership the rights lookup needs.
            /// </summary>
            protected override void EvaluateGroupsAndLogins() { SetGroupAndLoginData(new Dictionary<Guid, UserGroup>(), members); }
        }

        class Guarded : Document
        {
            public V240.GroupRight[] Rights;
            /// <summary>
            /// The fixed rights replace whatever default rights are passed in.
            /// </summary>
            public override IEnumerable<V240.GroupRight> CustomGroupRights(IEnumerable<V240.GroupRight> defaultRights) => Rights;
        }

        class Linking : Document
        {
            public BaseClass Target;
            /// <summary>
            /// Every reference ID resolves to the same target, whatever ID is asked for.
            /// </summary>
            public override BaseClass GetLinkedObject(string referenceID) => Target;
        }

        class UserSession : CYVIVEXSession
        {
            public Login User;
            public override Login Login => User;
        }

        [Fact]
        public void ALinkedLiveValueGetsTheUsersRightOnTheLinkTarget()
        {
            var user = new Login();
            Guid readers = Guid.NewGuid();
            // Only the readers group gets a right on the target, and the user is its only member.
            var target = new Guarded { Rights = new[] { new V240.GroupRight { GroupID = readers, Right = (int)UserRights.Read } } };
            var value = new CYVIVEX.Service.PropertyValue { MetaPropertyTag = new LiveValueMetaProperty() };
            var content = new V260.CyvivexContent { OriginContent = new Linking { Target = target }, PropertyValues = new[] { value } };

            // EvaluateUserRights is static and non-public, so it is called through reflection with
            // the content, the user's session and the group evaluator. It writes the right into
            // each live value.
            typeof(ViewProvider).GetMethod("EvaluateUserRights", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { content, new UserSession { User = user }, new Groups(KernelEnvironment.Create(), readers, user) });
            // The live value takes the Read right from the link target's group rights through the
            // user's group membership.
            Assert.Equal((int)UserRights.Read, value.GroupRight);
        }
    }
}
