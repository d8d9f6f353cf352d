/*
 * Manages the scopes of an access-control context: how content and meta classes are presented,
 * serialized, created and deleted. ContextItems merges scopes inherited along the Inheritance
 * chain with the context's own scope relation and caches the result. FindSuitableScope ranks those
 * scopes against a content object or meta class. AbstractContent, SerializeContent, the creation
 * checks and the deletion checks all go through that lookup. Serialization first tries released
 * meta definitions deserialized from MetaDefinitionsXML and otherwise evaluates a content
 * abstract, while a static group-rights evaluator is shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

using CYVIVEX.Injection;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Kernel.Classes.Format;
using CYVIVEX.Kernel.SSO;
using CYVIVEX.Utility.Inheritance;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V240;
using CYVIVEX.Kernel.Classes;

namespace CYVIVEX.Content.ACM
{
    public class Context : ContentClass, IContext, IInherit<Context>
    {
        #region LightWeight Noserializable
        //Lightweight(Noserializable) Cacheobjekte...
        //Verhindern das Objekte nach Falschem Login neu evaluiert werden müssen.

        private System.Object m_scopeLock = new System.Object();
        /// <summary>
        /// Merged scope list built by ContextItems; null means it has to be rebuilt. Both
        /// ContextItems and ReloadTemporaryData take m_scopeLock before touching it.
        /// </summary>
        private List<IContextScope> m_scopes;

        /// <summary>
        /// Cache um ACM-Serialisieren zu beschleunigen, wird von EvaluateTempACM gesetzt
        /// </summary>
        private CYVIVEX.Service.MetaDefinitionSerializedItem m_metaDefinitionsCache;

        /// <summary>
        /// Dieser Cache wird nur für den AusführungsPfad mit FrameWorkConfigName == ReleasedACM gesetzt...
        /// Bedeutet das Client Applikationen ein Set von seriellen MetaDefitions deserialisiert an die Applikation ausliefern
        /// Die damit arbeiten kann
        /// </summary> 
        private CYVIVEX.Kernel.MetaDefinitionSerializedItem m_cachedReleasedACM = null;

        /// <summary>
        /// Wenn die Deserialisierung einmal fehlschlägt, soll sie nicht wieder versucht werden.
        /// </summary>
        private bool m_desirializeACMFailedOnce = false;

        /// <summary>
        /// Guards m_creationAllowed; SetCreationAllowed and CacheCreationAllowedIfNecessary both
        /// lock it, and the nesting works because C# monitors are reentrant.
        /// </summary>
        private System.Object creationAllowedLock = new System.Object();
        /// <summary>
        /// UIDs of scopes whose creation flag evaluated true, here or in an ancestor context. It
        /// stays null until the first creation check; after that SetCreationAllowed adds and
        /// removes entries instead of rebuilding the list.
        /// </summary>
        private List<Guid> m_creationAllowed;
        #endregion

        /// <summary>
        /// Acts only on a saved object: it drops the temporary meta-definition cache and then the
        /// scope cache through ReloadTemporaryData. The released-ACM cache is left in place.
        /// </summary>
        public void Reload()
        {
            if (IsSaved())
            {
                m_metaDefinitionsCache = null;

                ReloadTemporaryData();
            }
        }

        protected override void ReloadTemporaryData()
        {
            // Base data is reloaded first, so any relation data the scopes come from is fresh
            // before the scope cache is discarded.
            base.ReloadTemporaryData();

            lock (m_scopeLock)
            {
                // ContextItems hands out this same list instance, so clearing it also empties any
                // list a caller is still holding. Setting it to null forces the next ContextItems
                // call to rebuild.
                m_scopes?.Clear();
                m_scopes = null;
            }
        }

        #region Properties

        /// <summary>
        /// Behaviour matches the base member; the override exists to carry the ACM property-scope
        /// attribute, as Description does below.
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeACM)]
        public override string Name
        {
            get => base.Name;
            set => base.Name = value;
        }

        [PropertyScope(PropertyScopes.ScopeACM)]
        public override string Description
        {
            get => base.Description;
            set => base.Description = value;
        }
        #endregion

        #region NoneMetaData

        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            // Returns null when no environment is given.
            return environment?.GetSystemMetaClass(SystemObjects.CONTEXT);
        }

        public virtual Context Inheritance
        {
            get => GetLinkedObject(SystemStrings.INHERIT) as Context;
            set
            {
                // If the validator rejects the hierarchy, for example because the link would
                // create a cycle, the setter silently leaves the current parent unchanged.
                var valide = new InheritanceValidator<Context, Context>();
                if (valide.IsInheritanceHierarchyValid(this, value))
                    SetLinkedObject(SystemStrings.INHERIT, value);
            }
        }

        public virtual void EnvironmentTerminated()
        {
        }


        #endregion

        #region Inherit
        public override BaseClass InheritOwner
        {
            // A linked parent context takes precedence over the owner the base class would report.
            get
            {
                if (Inheritance != null)
                    return Inheritance;
                return base.InheritOwner;
            }
        }

        /// <summary>
        /// Returns the shared cached list, not a copy. Scopes from the parent chain go in first,
        /// and the context's own scopes then replace any entry with the same ScopeID. Example: the
        /// parent has A (ScopeID 1) and B (ScopeID 2), and this context has C (ScopeID 2); the
        /// result is A and C.
        /// </summary>
        public virtual List<IContextScope> ContextItems()
        {
            lock (m_scopeLock)
            {
                // While metadata editing is enabled, the list is rebuilt on every call so that
                // edits to scopes or inheritance show up at once.
                if (m_scopes == null || Environment.MetaDataEditingEnabled())
                {
                    Dictionary<Guid, IContextScope> keyS = new Dictionary<Guid, IContextScope>();

                    if (Inheritance != null)
                    {
                        // Recurses up the chain; each ancestor answers from its own cache and
                        // lock.
                        List<IContextScope> inheritedScopes = Inheritance.ContextItems();
                        if (inheritedScopes != null)
                            foreach (IContextScope scope in inheritedScopes)
                                if (!keyS.ContainsKey(scope.ScopeID))
                                    keyS.Add(scope.ScopeID, scope);
                    }

                    //Die Imnmo relation liefert immer ein aktuelles Objekt,
                    //aber die Keys die zurück kommen können alt sein,(da im if(m_scopes==null) oben gecachet)
                    //Deshalb muss man den kompletten Weg hinter die ObjectID legen um den richtigen Pfad zu bekommen.
                    foreach (IContextScope scope in RelatesTo(SystemObjects.RELATION_CONTEXT_SCOPE).OfType<IContextScope>())
                    {
                        // Removing before adding lets a local scope override an inherited one
                        // without Add throwing on a duplicate key.
                        if (keyS.ContainsKey(scope.ScopeID))
                            keyS.Remove(scope.ScopeID);
                        keyS.Add(scope.ScopeID, scope);
                    }


                    // A new list is built instead of refilling the old one, so callers holding the
                    // previous list keep a stable snapshot.
                    m_scopes = new List<IContextScope>();
                    m_scopes.AddRange(keyS.Values);

                }
            }

            // Read after the lock is released, so a concurrent ReloadTemporaryData can null or
            // clear the field in between.
            return m_scopes;
        }

        /// <summary>
        /// Collects the target meta class of every MetaClassScope in the merged scope list. Other
        /// scope kinds, and meta-class scopes without a target, are skipped.
        /// </summary>
        public virtual CYVIVEXClassList<MetaClass> MetaClasses()
        {
            CYVIVEXClassList<MetaClass> lst = new CYVIVEXClassList<MetaClass>();
            foreach (IContextScope scope in ContextItems())
            {
                if (scope is MetaClassScope)
                {
                    MetaClassScope mScope = (MetaClassScope)scope;
                    if (mScope.TargetMetaClass != null)
                        lst.Add(mScope.TargetMetaClass);
                }
            }
            return lst;
        }

        #endregion

        #region ACM-DATA

        /// <summary>
        /// in dieser View muss eine Property mit dem SystemString System.VIEW vorhanden sein, die 
        /// auf ein Objekt vom Typ View verweist!
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeACM)]
        public virtual IView View
        {
            get
            {
                // Returns null when nothing is linked or when the linked object is not an IView.
                BaseClass classView = GetLinkedObject(SystemStrings.VIEW);
                if (classView != null && classView is IView)
                    return (IView)classView;
                return null;
            }
            set
            {
                // A value that is not a BaseClass, including null, is ignored, so this setter
                // cannot clear the view link.
                if (value is BaseClass)
                {
                    SetLinkedObject(SystemStrings.VIEW, value as BaseClass);
                }
            }
        }

        /// <summary>
        /// Order: inherited infrastructure, then directly related content, then the results of
        /// related queries, with duplicates suppressed. The session's login is appended at the end,
        /// and only when a session is passed.
        /// </summary>
        public virtual CYVIVEXClassList<ContentClass> Infrastructure(CYVIVEXSession session = null)
        {
            CYVIVEXClassList<ContentClass> lst = new CYVIVEXClassList<ContentClass>();

            if (Inheritance != null)
            {
                // The parent is called without the session, so the login is added only once, at
                // the outermost level.
                var cLst = Inheritance.Infrastructure();
                if (cLst != null)
                    lst.AddRangeUnique(cLst);
            }

            foreach (RelationalObject cnt in RelatesTo(SystemObjects.RELATION_CONTEXT_INFRASTRUCTURE))
            {
                if (cnt is ContentClass infrastructure)
                    lst.AddUnique(infrastructure);
            }

            foreach (RelationalObject rel in RelatesTo(SystemObjects.RELATION_CONTEXT_INFRASTRUCTUREQUERIES))
            {
                if (rel is IQuery qry)
                {
                    // Each related query is evaluated on every call; nothing here caches the
                    // results.
                    var qryInfrastructures = qry.Evaluate().Cast<ContentClass>();
                    lst.AddRangeUnique(qryInfrastructures);
                }
            }

            if (session != null &&
                session.Login != null)
                lst.Add(session.Login);

            return lst;
        }

        public virtual CYVIVEXClassList<ContentClass> RootObjects()
        {
            // Without a view there are no roots, and an empty list is returned instead of null.
            if (View != null)
                return View.RootObjects();

            return new CYVIVEXClassList<ContentClass>();
        }

        /// <summary>
        /// The root objects of the context's view with their place in the view.
        /// </summary>
        public virtual List<ViewSortInformation> SortedRootObjects()
        {
            // The View property re-resolves the linked object on each access, so the check and the
            // call each perform a lookup.
            return View != null ? View.SortedRootObjects() : new List<ViewSortInformation>();
        }

        /// <summary>
        /// The children of the owner in the context's view with their place in the view.
        /// </summary>
        public virtual List<ViewSortInformation> NextContentLevelSorted(IACMCyvivexContent owner)
        {
            return View != null && owner != null ? View.SortedChildren(owner) : new List<ViewSortInformation>();
        }

        /// <summary>
        /// Needs both an owner and a view. When either is missing, an assertion is raised, and if
        /// ThrowAssertion returns, the result is null.
        /// </summary>
        public virtual CYVIVEXClassList<ContentClass> NextContentLevel(IACMCyvivexContent owner, IExtendedViewInformation viewInformation, bool isFullBranchSync = false)
        {
            if (owner == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 13011, this); 
                return null;
            }

            if (View == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 13013, this);
                return null;
            }


            // The branch-sync flag only decides which of the view's child queries is used.
            if (isFullBranchSync)
                return View.ChildrenForBranchSync(owner, viewInformation);
            else
                return View.Children(owner, viewInformation);            

        }

        /// <summary>
        /// Mirrors NextContentLevel in the upward direction: it asks the view for the parents of
        /// the child, with the same assertion-then-null handling.
        /// </summary>
        public virtual CYVIVEXClassList<ContentClass> PreviousContentLevel(IACMCyvivexContent child, IExtendedViewInformation viewInfo)
        {
            if (child == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 13019, this);
                return null;
            }

            if (View == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 13020, this);
                return null;
            }


            return View.Parents(child, viewInfo);
        }

        /// <summary>
        /// Ranks every merged scope against the content. A rank of 0 is an exact match and returns
        /// immediately. Among positive ranks, the lowest wins, and negative ranks are never chosen.
        /// Example: ranks 3, -1 and 2 select the third scope, unless a later scope returns 0.
        /// </summary>
        private IContextScope InternalFindSuitableScope(IBaseClass content)
        {
            if (content == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 13015, this);
                return null;
            }

            IContextScope suitableScope = null;
            //Höchsten Wert verwenden
            int lastrank = int.MaxValue;

            foreach (IContextScope scope in ContextItems())
            {
                int rank = 0;
                if (content is IContentClass)
                {
                    rank = scope.DefinedForContent((IContentClass)content);
                }
                else if (content is IMetaClass)
                {
                    rank = scope.DefinedForMetaClass((IMetaClass)content);
                }
                
                //Wenn der Rang 0 ist ist das genau der Richtige!
                if (rank == 0)
                    return scope;

                //Wenn der rank ist positiv und niedriger
                if (rank > 0 && rank < lastrank)
                {
                    lastrank = rank;
                    suitableScope = scope;
                }
            }
            //Ansonsten nehme den Niedrigsten Wert...
            return suitableScope;
        }

        /// <summary>
        /// Both public overloads share the ranking in InternalFindSuitableScope; the meta-class
        /// overload passes the meta class as an IBaseClass so the DefinedForMetaClass branch runs.
        /// </summary>
        public virtual IContextScope FindSuitableScope(IContentClass content)
        {
            return InternalFindSuitableScope(content);
        }

        public virtual IContextScope FindSuitableScope(IMetaClass mc)
        {
            return InternalFindSuitableScope(mc as IBaseClass);
        }

        public virtual string FormatString(PropertyTypes pType)
        {
            // Only date-time properties have a context-level format; every other type gets an
            // empty string.
            if (pType == PropertyTypes.TYPE_DATETIME)
                return DateTimeFormatString;
            return "";
        }

        [PropertyScope(PropertyScopes.ScopeACM)]
        public virtual string DateTimeFormatString
        {
            get
            {
                BaseProperty prop;
                // If the system property does not exist, the getter yields an empty string and the
                // setter has no effect.
                if (TryGetSystemProperty(SystemStrings.DATETIMEFORMAT, typeof(Property<string>), out prop))
                    return ((Property<string>)prop).Value;

                return "";
            }
            set
            {
                BaseProperty prop;
                if (TryGetSystemProperty(SystemStrings.DATETIMEFORMAT, typeof(Property<string>), out prop))
                    ((Property<string>)prop).Value = value;
            }
        }

        /// <summary>
        /// Content verfügbar machen, gemäß der ihr zugeordneten MetaClass und anderen
        /// Anreicherungen über den Context
        /// </summary>
        /// <param name="content">
        /// Zu reichernder Content
        /// </param>
        /// <returns>
        /// Content im Rahmen des ACM-Scopes bzw. null im Fehlerfall
        /// </returns>
        public virtual ScopedContentAbstract AbstractContent(ContentClass content)
        {
            if (content == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 13016, this);
                return null;
            }

            // A failing scope lookup or abstract creation is logged with code 3004 and turned into
            // a null result. That includes a scope that returns something other than a
            // ScopedContentAbstract, because the cast would throw.
            try
            {
                IContextScope scope = FindSuitableScope(content);

                if (scope != null)
                    return (ScopedContentAbstract)scope.CreateContentAbstract(content, this);
            }
            catch (Exception ue)
            {
                CYVIVEXKernel.LogException(3004, this, ue);
            }
            return null;
        }

        /// <summary>
        /// Tries the released, pre-serialized meta definitions first and falls back to evaluating a
        /// content abstract when they give nothing. It then attaches the origin content and any
        /// autonomous properties of a ContextScope. An exception is logged with code 3006, and
        /// whatever dto was built up to that point is still returned.
        /// </summary>
        public virtual CYVIVEX.Service.CyvivexContent SerializeContent(IContentClass contentClass, ServiceVersions version, bool noBranchSync = true, CYVIVEXSession session = null, bool avoidRecursion = false)
        {
            CYVIVEX.Service.CyvivexContent dto = null;
            if (contentClass == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 13018, this);
                return null;
            }
           
            try
            {
                IContextScope scope = FindSuitableScope(contentClass);
                if (scope != null)
                {
                    // Query scopes are kept off the released-definition path even when they are
                    // MetaClassScope instances.
                    if (scope is MetaClassScope metaClassScope && !(scope is MetaQueryScope))
                        dto = SerializeByUsingSerializedMetaDefs(metaClassScope, contentClass, version, session);

                    if (dto == null)
                    {
                        //Wenn das ACM nicht deserialisiert werden kann, müssen Objekte vor dem Senden an den Client immer evaluiert werden
                        IScopedContentAbstract abstractContent = scope.CreateContentAbstract(contentClass, this);
                        if (abstractContent != null)
                            dto = CYVIVEXContentSerializer.SerializeExt(abstractContent, version, session != null ? session.OSType : CYVIVEX.Service.DTO.V220.OSTypes.Unkown);

                        if (scope is MetaQueryScope)
                            dto.MetaClassID = contentClass.MetaClass.UID;
                    }

                    if (dto != null && contentClass is IACMCyvivexContent)
                        dto.OriginContent = (IACMCyvivexContent)contentClass;

                    if (scope is ContextScope cScope)
                    {
                        // Autonomous properties are added as extra DTO properties first. Their
                        // values are filled in only when the DTO is the V240 type.
                        var props = cScope.AutonomousMetaProperties();
                        if (props != null && props.Count > 0)
                            CYVIVEXContentSerializer.AddAdditionalProperties(dto, props.ToList<IMetaProperty>(), version);

                        if (dto is CYVIVEX.Service.DTO.V240.CyvivexContent cyvivexContentOut)
                            cScope.SetAdditionalPropertyValues(cyvivexContentOut, this, !noBranchSync, session, avoidRecursion);
                    }
                }
            }
            catch (Exception se)
            {
                CYVIVEXKernel.LogException(3006, this, se);
            }
            

            return dto;
        }

        /// <summary>
        /// Maps the scope UID through AdminInfoTag.ScopeTag to a meta-definition ID, then searches
        /// the definitions linearly for the first one with that ID. Any missing piece returns null,
        /// which sends SerializeContent down the evaluation path.
        /// </summary>
        private CYVIVEX.Service.CyvivexContent SerializeByUsingSerializedMetaDefs(MetaClassScope scope, IContentClass contentClass, ServiceVersions version, CYVIVEXSession session)
        {
            var metaDefSet = GetReleasedACM();

            if (metaDefSet != null && metaDefSet.MetaDefinitions != null &&
                metaDefSet.AdminInfoTag != null &&
                metaDefSet.AdminInfoTag.ScopeTag != null &&
                metaDefSet.AdminInfoTag.ScopeTag.TryGetValue(scope.UID, out var metaDefID))
            {
                foreach (var metaDef in metaDefSet.MetaDefinitions)
                    if (metaDef.ID.Equals(metaDefID))
                        return CYVIVEXContentSerializer.SerializeExt(contentClass, metaDef,
                                metaDefSet.AdminInfoTag.ValidityBorderItems,
                                metaDefSet.AdminInfoTag.HashIncludedPropertyNames,
                                version, session != null ? session.OSType : CYVIVEX.Service.DTO.V220.OSTypes.Unkown);
            }

            return null;
        }

        /// <summary>
        /// Fills the additional property values of an already serialized V240 DTO, using the scope
        /// found for its origin content. It runs without branch sync, without a session and without
        /// recursion avoidance.
        /// </summary>
        public virtual void SetAdditionalInformation(CYVIVEX.Service.DTO.V240.CyvivexContent content, IEnumerable<ContentClass> children)
        {
            if (content != null && content.OriginContent != null && content.OriginContent is IContentClass)
            {
                IContextScope scope = FindSuitableScope((IContentClass)content.OriginContent);
                if (scope != null && scope is ContextScope cScope)
                    cScope.SetAdditionalPropertyValues(content, this, false, null, false);
            }
        }

        /// <summary>
        /// Writes the creation flag on the relation between this context and the scope. The cache
        /// is touched only after the owning object saved successfully, so a failed save leaves the
        /// cache matching the stored state. Scopes that are not MetaClassScope are ignored.
        /// </summary>
        public virtual void SetCreationAllowed(IContextScope scope, MetaClass owner, bool creationAllowed)
        {
            if (scope is MetaClassScope metaScope)
            {
                Relationship rel = Environment.GetSystemRelation(SystemObjects.RELATION_CONTEXT_SCOPE);
                string creationEnabled = "";
                if (rel != null && Environment.TryGetSystemString(SystemStrings.CREATIONENABLED, out creationEnabled))
                {
                    BaseProperty p = GetRelationalProperty(rel, metaScope, creationEnabled, false);
                    if (p != null && p is Property<bool> cProp)
                    {
                        cProp.SetValue(creationAllowed);
                        if (cProp.Owner != null && cProp.Owner.SaveAllowed() && cProp.Owner.Save())
                        {
                            lock (creationAllowedLock)
                            {
                                // If no cache exists yet, it is built from storage, which already
                                // includes the value that was just saved.
                                if (m_creationAllowed == null)
                                {
                                    CacheCreationAllowedIfNecessary();
                                }
                                else if (creationAllowed)
                                {
                                    if (!m_creationAllowed.Contains(scope.UID))
                                        m_creationAllowed.Add(scope.UID);
                                }
                                else if (m_creationAllowed.Contains(scope.UID))
                                    m_creationAllowed.Remove(scope.UID);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the creation cache once, by checking every merged scope through
        /// GetCreationAllowed. It can be called while SetCreationAllowed already holds the same
        /// lock.
        /// </summary>
        private bool CacheCreationAllowedIfNecessary()
        {
            lock (creationAllowedLock)
            {
                if (m_creationAllowed == null)
                {
                    m_creationAllowed = new List<Guid>();
                    foreach (IContextScope scope in ContextItems())
                    {
                        // Because of GetInheritedCreationAllowed, a scope counts as allowed when
                        // its flag is true in this context or in any ancestor.
                        if (GetCreationAllowed(scope))
                            m_creationAllowed.Add(scope.UID);
                    }
                }
            }

            return m_creationAllowed != null;
        }

        /// <summary>
        /// Delegates to the scope-only overload, so the owner meta class does not affect the
        /// answer.
        /// </summary>
        public virtual bool IsCreationAllowed(IContextScope scope, MetaClass ownerMetaClass)
        {
            return IsCreationAllowed(scope);
        }

        public virtual bool IsCreationAllowed(IContextScope scope)
        {
            // A null scope is never allowed. Otherwise the answer comes from the cached UID list.
            if (scope != null)
            {
                if (CacheCreationAllowedIfNecessary())
                    return m_creationAllowed.Contains(scope.UID);
                else
                    return GetCreationAllowed(scope);
            }
            return false;
        }


        /// <summary>
        /// The flag is read from this context's relation to the scope. If that property is missing
        /// here, ancestors are not consulted either. Example: own flag false and parent flag true
        /// gives true; no own property gives false.
        /// </summary>
        private bool GetCreationAllowed(IContextScope scope)
        {
            if (scope is MetaClassScope mScope)
            {
                Relationship rel = Environment.GetSystemRelation(SystemObjects.RELATION_CONTEXT_SCOPE);
                if (rel != null && Environment.TryGetSystemString(SystemStrings.CREATIONENABLED, out string creationEnabled))
                {
                    BaseProperty p = GetRelationalProperty(rel, mScope, creationEnabled, true);
                    if (p != null && p is Property<bool> cProp)
                    {
                        if  (cProp.Value || GetInheritedCreationAllowed(mScope, creationEnabled, rel))
                            return true;
                    }
                }
            }
            return false;
        }

        private bool GetInheritedCreationAllowed(MetaClassScope scope, string propertyName, Relationship relation)
        {
            // Walks the whole Inheritance chain; the first ancestor with a true flag ends the
            // search.
            for (Context iContext = Inheritance; iContext != null; iContext = iContext.Inheritance)
            {
                BaseProperty p = iContext.GetRelationalProperty(relation, scope, propertyName, true);
                if (p != null && p is Property<bool> cProp && cProp.Value)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Only the first merged scope that targets the child meta class decides the result; later
        /// matching scopes are not looked at. The out parameter is set only when creation is
        /// allowed.
        /// </summary>
        public virtual bool CreationAllowed(MetaClass ownerMetaClass, MetaClass childMetaClass, out MetaClass childTargetMetaClass)
        {
            childTargetMetaClass = null;

            if (childMetaClass != null && Environment != null)
            {
                foreach (IContextScope scope in ContextItems())
                {
                    if (scope is MetaClassScope cmcScope &&
                        cmcScope.TargetMetaClass != null &&
                        cmcScope.TargetMetaClass.Equals(childMetaClass))
                    {
                        var creationAllowed = IsCreationAllowed(cmcScope);
                        if (creationAllowed)
                            childTargetMetaClass = cmcScope.TargetMetaClass;
                        return creationAllowed;
                    }
                }
            }

            return false;
        }


        public virtual bool DeletionAllowed(ContentClass content, out ACMDeleteConfiguration deleteConfig)
        {
            // Defaults to NotDeleteable, so content without a meta class, with no matching scope,
            // or with a scope that is not a ContextScope cannot be deleted.
            deleteConfig = ACMDeleteConfiguration.NotDeleteable;

            if (content != null && content.MetaClass != null)
            {
                IContextScope scope = FindSuitableScope(content);
                if (scope != null && scope is ContextScope cScope)
                    deleteConfig = cScope.DeleteConfiguration;
            }

            return deleteConfig != ACMDeleteConfiguration.NotDeleteable;
        }

        /// <summary>
        /// Same scope resolution as DeletionAllowed, but returns the configuration itself for a
        /// meta class.
        /// </summary>
        public virtual ACMDeleteConfiguration IsDeletionAllowed(MetaClass mc)
        {
            if (mc != null)
            {
                var scope = FindSuitableScope(mc);
                if (scope != null && scope is ContextScope cScope)
                    return cScope.DeleteConfiguration;
            }

            return ACMDeleteConfiguration.NotDeleteable;
        }

        public virtual void SetDeletionAllowed(MetaClass mc, ACMDeleteConfiguration conf)
        {
            if (mc != null)
            {
                // The matched scope may be inherited from a parent context, in which case the
                // parent's scope object is changed.
                var scope = FindSuitableScope(mc);
                if (scope != null && scope is ContextScope cScope)
                {
                    cScope.DeleteConfiguration = conf;
                    // When saving is not allowed, the new configuration stays only on the
                    // in-memory scope.
                    if (cScope.SaveAllowed())
                        cScope.Save();
                }
            }
        }

        [PropertyScope(PropertyScopes.ScopeACM)]
        [TypeConverter(typeof(ServiceMetaDefinitionsXMLConverter))]
        public virtual string MetaDefinitionsXML
        {
            get
            {
                // Returns null when the property does not exist.
                if (this.TryGetPropertyValue<string>(SystemStrings.METADEFINITION, out string xml))
                    return xml;
                return null;
            }
            set
            {
                TrySetPropertyValue(SystemStrings.METADEFINITION, value);
                // Dropping the cached released definitions makes the next GetReleasedACM call
                // deserialize the new XML.
                m_cachedReleasedACM = null;
            }
        }

        [PropertyScope(PropertyScopes.ScopeACM)]
        public virtual bool AutoPersistMetaDefinitions
        {
            get
            {
                // A missing property reads as false.
                if (this.TryGetPropertyValue<bool>(SystemStrings.PERSISTENTMETADEFS, out bool persist))
                    return persist;
                return false;
            }
            set => TrySetPropertyValue(SystemStrings.PERSISTENTMETADEFS, value);
        }

        /// <summary>
        /// Evaluates the meta definitions against the highest ServiceVersions value, wraps them as
        /// a kernel item, and stores the result in the temporary cache exposed by MetaDefinitions.
        /// A null evaluation result clears that cache.
        /// </summary>
        public virtual void EvaluateTempACM()
        {
            CYVIVEX.Service.MetaDefinitionSerializedItem tempACMTransferItem = null;
            CYVIVEX.Kernel.MetaDefinitionSerializedItem tempACMItem = null;

            // Max over the enum values compares their underlying numbers, so the newest version is
            // the one with the largest value.
            ServiceVersions maxVersion = Enum.GetValues(typeof(ServiceVersions)).Cast<ServiceVersions>().Max();

            tempACMTransferItem = DataEvaluator.EvaluateMetaDefinitions(this, maxVersion);

            tempACMItem = tempACMTransferItem != null ? new CYVIVEX.Kernel.MetaDefinitionSerializedItem(Environment, tempACMTransferItem.MetaDefinitions, tempACMTransferItem.SelectiveLists, tempACMTransferItem.AdminInfoTag) : null;

            m_metaDefinitionsCache = tempACMItem;
        }

        public virtual CYVIVEX.Kernel.MetaDefinitionSerializedItem GetReleasedACM()
        {
            CYVIVEX.Service.MetaDefinitionSerializedItem tempACM = null;
            // Deserialization is attempted lazily and at most until it fails once. An empty or
            // missing XML leaves both fields unchanged, so the check repeats on later calls.
            if (m_cachedReleasedACM == null && m_desirializeACMFailedOnce == false)
            {
                string xml = MetaDefinitionsXML;
                if (!string.IsNullOrEmpty(xml))
                {
                    tempACM = CYVIVEXSerializer.DeSerializeMetaDefinitionXMLItem(xml);
                    if (tempACM != null)
                    {
                        m_cachedReleasedACM = new CYVIVEX.Kernel.MetaDefinitionSerializedItem(Environment, tempACM.MetaDefinitions, tempACM.SelectiveLists, tempACM.AdminInfoTag);
                    }
                    else
                    {
                        // After a null deserialization result, no later call tries again on this
                        // instance.
                        m_desirializeACMFailedOnce = true;
                    }
                }
            }

            return m_cachedReleasedACM;
        }

        public virtual void ClearTemporaryACM()
        {
            // Only the temporary evaluated definitions are dropped; the released definitions
            // remain cached.
            m_metaDefinitionsCache = null;
        }

        [TypeConverter(typeof(ServiceMetaDefinitionSerializedItemConverter))]
        [PropertyScope(PropertyScopes.ScopeACM)]
        public virtual CYVIVEX.Service.MetaDefinitionSerializedItem MetaDefinitions => m_metaDefinitionsCache;

        public virtual void Preload()
        {
            // Only ContextScope items have a Preload step; other scope kinds are skipped.
            foreach (IContextScope scope in ContextItems())
            {
                if (scope is ContextScope cmcScope)
                    cmcScope.Preload();
            }
        }

        #endregion ACM-DATA

        #region Events

        public override void Updated()
        {
            // Any update discards the deserialized released definitions, so they are rebuilt from
            // the current XML when next needed.
            m_cachedReleasedACM = null;
        }

        #endregion Events

        #region Extensions

        /// <summary>
        /// Methode um eine spezifische Implementierung des SSOProcessors beim Context 
        /// bereitzustellen. Das heißt, abhängig vom Token und vom Vertrag aus der ACM, welcher SSOProzessor
        /// soll für den Login verwendet werden
        /// </summary>
        /// <param name="token">Token aus dem Cookies zur Identifizierung</param>
        /// <returns>Der bereitgestellte SSOProzessor</returns>
        [MethodCustomizing(true)]
        public virtual ISSOProcessor GetSSOProcessor(string token)
        {
            // Default returns null, meaning no SSO processor; customizing code is expected to
            // override it.
            return null;
        }

        /// <summary>
        /// Methode zum Recyceln der zugeordneten ApplicationPools.
        /// </summary>
        /// <returns>Returns true if the pool was recycled otherwise false</returns>
        public virtual bool RecycleApplicationPools()
        {
            Relationship appContextsRelation = Environment.GetSystemRelation(SystemObjects.RELATION_APPLICATION_CONTEXTS);
            // Recycles the pool of every application context that relates to this context. With no
            // related objects the result is false, and any single failure makes the overall result
            // false.
            var relations = RelatesFrom(appContextsRelation);

            bool success = relations.Count > 0;

            foreach (RelationalObject cnt in relations)
            {
                if (cnt is ApplicationContext appCtx)
                {
                    bool appPoolSuccess = appCtx.RecycleApplicationPool();
                    // The loop keeps going after a failure, so every pool is still recycled.
                    // Example: two contexts where the second fails return false, but both were
                    // recycled.
                    success &= appPoolSuccess;
                }
            }
            return success;
        }


        /// <summary>
        /// Methode zum Abfragen ob das Recyceln der zugeordneten ApplicationPools aktiviert ist.
        /// </summary>
        /// <returns>Returns true if the recyceling is enabled</returns>
        public virtual bool RecycleApplicationPoolsEnabled()
        {
            Relationship appContextsRelation = Environment.GetSystemRelation(SystemObjects.RELATION_APPLICATION_CONTEXTS);

            // True as soon as one related application context has recycling enabled.
            foreach (RelationalObject cnt in RelatesFrom(appContextsRelation))
            {
                if (cnt is ApplicationContext appCtx && appCtx.RecycleApplicationPoolEnabled())
                    return true;
            }

            return false;
        }

        internal virtual void InternalSerialized(IObjectUpdateInformation updateInformation, List<ISerializedEventItem> items)
        {
            try
            {
                // The event arguments carry the updating application, the session and the
                // serialized items. The global event manager is notified before the overridable
                // hook.
                var args = new SerializedEventArgs()
                {
                    Application = updateInformation.Application,
                    CurrentSession = updateInformation.UpdateSession,
                };
                args.SetItems(items);

                Environment.GetEventManager().OnSerialized(this, args);
                OnSerialized(args);
            }
            catch (Exception e)
            {
                // Failures in either handler are logged with code 5213 and not rethrown, so
                // persistence continues.
                CYVIVEXKernel.LogException(5213, this, e);
            }
        }

        /// <summary>
        /// Wird ausgeführt, wenn das Objekt persistiert wurde.
        /// </summary>
        [EventCustomizing(true)]
        protected virtual void OnSerialized(SerializedEventArgs args)
        {
        }

        /// <summary>
        /// Methode zur Verwendung des GroupRightsEvaluators mit der eine evtl. ausprogrammierte
        /// Allgorithmik zur Lösung einer vom Kunden so verwendeten Gruppentechnik vorgenommen werden kann.
        /// </summary>
        /// <returns>BenutzerRechte-Evaluator</returns>
        [MethodCustomizing(true)]
        public virtual GroupRightsEvaluator GetGroupRightsEvaluator()
        {
            // One evaluator is shared by all contexts and created lazily under the static lock. An
            // unset update interval becomes -1.
            lock (lockObj)
            {
                if (m_rightsEvaluator == null)
                    m_rightsEvaluator = new GroupRightsEvaluator(Environment, m_groupRightUpdateIntervall.HasValue ? m_groupRightUpdateIntervall.Value : -1);
            }


            // Returned after the lock is released, so a concurrent Terminate can null the field
            // without affecting the reference the caller already has.
            return m_rightsEvaluator;
        }

        /// <summary>
        /// Setter für das Aktuliserungsintervall der Auskunftsergebnisse des BenutzerRechte-Evaluators. 
        /// Wird dieser Setter nicht benutzt oder auf null gesetzt, so gilt der Wert  des Attributes
        /// -1, was heißt das Aktuallisierung nur bei änderung der BenutzerRechte vorgenommen wird und wenn ansonsten keine Ergebnisse 
        /// gefunden wurden.
        /// Der Setter setzt also die zwischenzuspeichernden Millisekunden für 
        /// - gefundene Rechte (Allow)
        /// - nicht gefundene Rechte
        /// eines BenutzerRechte-Evaluators, der von GroupRightsEvaluatorEvaluator erzeugt wird.
        /// </summary>
        public static int? GroupRightsUpdateIntervall
        {
            get => m_groupRightUpdateIntervall;
            // The new interval is stored first and then pushed to an existing evaluator. An
            // evaluator created later reads the stored value.
            set
            {
                m_groupRightUpdateIntervall = value;
                lock (lockObj)
                {
                    if (m_rightsEvaluator != null)
                        m_rightsEvaluator.SetUpdateIntervall(m_groupRightUpdateIntervall.HasValue ? m_groupRightUpdateIntervall.Value : -1);
                }
            }
        }

        public static void Terminate()
        {
            // Stops and discards the shared evaluator; the next GetGroupRightsEvaluator call
            // creates a fresh one.
            lock (lockObj)
            {
                if (m_rightsEvaluator != null)
                {
                    m_rightsEvaluator.Terminate();
                    m_rightsEvaluator = null;
                }
            }
        }
        #endregion Extensions

        #region private

        /// <summary>
        /// Static lock shared by all instances; it guards only the evaluator field, not the
        /// interval value.
        /// </summary>
        private static readonly object lockObj = new object();
        private static GroupRightsEvaluator m_rightsEvaluator = null;
        private static int? m_groupRightUpdateIntervall = null;
        #endregion private
    }
}
