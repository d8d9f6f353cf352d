/*
 * Base class for content objects. A content object is initialized from the environment's BASECLASS
 * system meta class, and its meta class supplies fallback display data and extra documents.
 * Deletion reaches related objects only through relations marked for cascade delete. The property
 * named by the SYSOBJECTUID system string bypasses the base accessors. Registered children are
 * kept in a lock-guarded list. Exclusive access is handled here: Save checks out a newly created
 * object inside the update session, and CheckOutAllowed and ReleaseAllowed run a chain of hooks
 * that can veto the request.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using CYVIVEX.Content.ACM;
using CYVIVEX.Display;
using CYVIVEX.Document;
using static CYVIVEX.Format.TypeConverters;
using CYVIVEX.Injection;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Kernel.ExclusiveAccess;
using CYVIVEX.Kernel.Geography;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V240;
using CYVIVEX.Utility;

namespace CYVIVEX.Content
{
    using static CYVIVEX.Kernel._c;
    
    public class ContentClass : RelationalObject, IACMCyvivexContent, IContentClass
    {
        #region "public event definitions"
        public delegate void CheckOutHandler(BaseClass sender, CheckOutEventArgs e);
        public event CheckOutHandler BeforeCheckOut;
        public event CheckOutHandler BeforeRelease;
        #endregion

        #region "constructor"
        /// <summary>
        /// slipped creation without database operation
        /// </summary>
        public ContentClass()
        {
        }

        /// <summary>
        /// With a null environment, or when no system meta class is found, the object stays
        /// uninitialized, just as with the parameterless constructor.
        /// </summary>
        public ContentClass(CYVIVEXEnvironment environment)
        {
            MetaClass meta_class = SystemMetaClass(environment);
            if (meta_class != null)
            {
                meta_class.InitializeNewInstance(this);
            }
        }
        #endregion

        #region "System Meta Class"
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
            {
                return environment.GetSystemMetaClass(SystemObjects.BASECLASS);
            }
            return null;
        }
        #endregion

        #region "IsSystemObject"
        /// <summary>
        /// returns always false
        /// </summary>
        public override bool IsSystemObject
        {
            get { return false; }
        }
        #endregion

        #region "Destroyable functionality"
        /// <summary>
        /// Adds the base children, then every object reached through a relation whose DeleteCascade
        /// flag is set; relations without that flag do not contribute.
        /// </summary>
        public override CYVIVEXClassList<BaseClass> AllChilds()
        {
            var childs = new CYVIVEXClassList<BaseClass>();
            childs.AddRange(base.AllChilds());
            foreach (Relationship rel in Relations)
            {
                // Delete all relations which are entitled for deletion
                if (rel.DeleteCascade == true)
                {
                    childs.AddRange(RelatesTo(rel));
                }
            }
            return childs;
        }

        public virtual bool AutoDeletionAllowed()
        {
            return true;
        }
        #endregion

        #region "IACMCyvivexContent"
        /// <summary>
        /// Guid.Empty signals that no meta class is attached.
        /// </summary>
        public virtual Guid MetaClassID
        {
            get
            {
                if (MetaClass != null)
                    return MetaClass.UID;
                return Guid.Empty;
            }
        }

        public virtual IACMPropertyValue[] GetPropertyValues()
        {
            return null;
        }

        /// <summary>
        /// origin content object out of which a proxy object was created
        /// </summary>        
        public virtual IACMCyvivexContent OriginContent
        {
            get
            {
                return this;
            }
        }
        #endregion

        #region "virtual override of display properties"
        /// <summary>
        /// Builds "MetaNamespace.MetaName.Namespace" and leaves out empty parts. For example,
        /// namespace "Sales", name "Order" and own namespace "EU" give "Sales.Order.EU". MetaClass
        /// must not be null here, because it is dereferenced without a check.
        /// </summary>
        public override string FullNamespace
        {
            get
            {
                string ns = MetaClass.Name;
                if (MetaClass.Namespace.Length > 0)
                    ns = String.Format("{0}.{1}", MetaClass.Namespace, ns);
                if (Namespace.Length > 0)
                    ns = String.Format("{0}.{1}", ns, Namespace);
                return ns;
            }
        }

        #region "display data"
        /// <summary>
        /// Own display data takes precedence; only when none is set is the meta class's display
        /// data returned. The setter always writes the object's own data.
        /// </summary>
        public override DisplayData DisplayData
        {
            get
            {
                DisplayData data = OwnDisplayData;
                if (data == null && MetaClass != null)
                {
                    data = MetaClass.DisplayData;
                }
                return data;
            }
            set
            {
                base.DisplayData = value;
            }
        }
        #endregion

        [TypeConverter(typeof(DocumentListConverter))]
        public override CYVIVEXClassList<DocumentClass> AllDocuments
        {
            // Builds a new list on each access: the object's own documents first, then those of
            // its meta class.
            get
            {
                CYVIVEXClassList<DocumentClass> docs = new CYVIVEXClassList<DocumentClass>();
                docs.AddRange(base.AllDocuments);
                MetaClass mc = MetaClass;
                if (mc != null)
                {
                    docs.AddRange(mc.AllDocuments);
                }
                return docs;
            }
        }
        #endregion

        #region "IContentClass"
        /// <summary>
        /// Returns false either when the property does not exist or when it cannot be converted to
        /// the contract form; in both cases property is null.
        /// </summary>
        public virtual bool TryGetBaseProperty(string propertyName, out IBaseProperty property)
        {
            property = null;
            BaseProperty prop;
            if (this.TryGetProperty(propertyName, out prop))
            {
                property = prop.ConvertToPropertyValueContract();
                return property != null;
            }

            return false;
        }

        /// <summary>
        /// Returns null when the object has no environment; otherwise the data factory's result is
        /// returned as it is.
        /// </summary>
        IContentClass IContentClass.LoadContentObject(Guid uid)
        {
            ContentClass cc = null;
            if (Environment != null)
            {
                cc = Environment.CYVIVEXDataFactory().ContentObject(uid);
            }

            return cc;
        }
        #endregion

        #region "virtual hash code"
        /// <summary>
        /// returns a hash code for all property names given (using all modified database values)
        /// </summary>
        /// <param name="propertyNames"></param>
        /// <returns></returns>
        public virtual int GetHashCode(string[] propertyNames)
        {
            // A null name array is turned into an empty list before hashing.
            List<string> properties = new List<string>();
            if (propertyNames != null)
            {
                properties.AddRange(propertyNames);
            }

            return ValueCompareUtility.GetPropertyHash(this, properties);
        }
        #endregion

        #region "get and set property"
        /// <summary>
        /// The property whose name equals the SYSOBJECTUID system string is written directly
        /// through TrySetPropertyValue and skips base.TrySetValue. Environment must be set, because
        /// it is used without a check.
        /// </summary>
        public override bool TrySetValue<T>(string propertyName, T value)
        {
            String sys_pv_name;
            if (Environment.TryGetSystemString(SystemStrings.SYSOBJECTUID, out sys_pv_name))
            {
                if (sys_pv_name != null && sys_pv_name.Equals(propertyName))
                {
                    return TrySetPropertyValue<T>(sys_pv_name, value);
                }
            }
            return base.TrySetValue<T>(propertyName, value);
        }

        /// <summary>
        /// For the system UID property, a direct read is tried first; if it fails, the base lookup
        /// is still tried.
        /// </summary>
        public override bool TryGetValue<T>(string propertyName, out T value)
        {
            String sys_pv_name;
            if (Environment.TryGetSystemString(SystemStrings.SYSOBJECTUID, out sys_pv_name))
            {
                if (sys_pv_name != null && sys_pv_name.Equals(propertyName))
                {
                    if (TryGetPropertyValue<T>(propertyName, out value))
                    {
                        return true;
                    }
                }
            }
            return base.TryGetValue<T>(propertyName, out value);
        }
        #endregion

        #region custom right settings
        /// <summary>
        /// Returns null here; overrides receive the default rights to work from.
        /// </summary>
        [MethodCustomizing(true)]
        public virtual IEnumerable<GroupRight> CustomGroupRights(IEnumerable<GroupRight> defaultRights)
        {
            return null;
        }

        [MethodCustomizing(true)]
        public virtual IEnumerable<GroupRight> CustomPropertyGroupRights(string metaPropertyName, IEnumerable<GroupRight> defaultRights)
        {
            return null;
        }
        #endregion

        #region "children"
        /// <summary>
        /// Guards m_registeredChildren in the registration, snapshot and clear methods below.
        /// </summary>
        private Object childLock = new Object();

        private CYVIVEXClassList<ContentClass> m_registeredChildren = new CYVIVEXClassList<ContentClass>();

        internal void RegisterAsChild(ContentClass child)
        {
            lock (this.childLock)
            {
                // AddUnique keeps a child from being registered twice.
                this.m_registeredChildren.AddUnique(child);
            }
        }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can iterate it without holding the lock
        /// while other threads register children.
        /// </summary>
        internal CYVIVEXClassList<ContentClass> RegisteredChildren()
        {
            CYVIVEXClassList<ContentClass> c = new CYVIVEXClassList<ContentClass>();
            lock (this.childLock)
            {
                c.AddRangeUnique(this.m_registeredChildren);
            }
            return c;
        }

        internal void ClearRegisteredChildren()
        {
            lock (this.childLock)
            {
                this.m_registeredChildren.Clear();
            }
        }
        #endregion

        #region exclusive access
        public override Boolean Save(IObjectUpdateInformation updateInformation)
        {
            // Read before the save, so the check below reflects whether the object was new when
            // Save was called.
            Boolean newInstance = this.IsNewInstance;

            Boolean result = base.Save(updateInformation);

            // bulletproof, session based checkout for new created objects
            if (newInstance == true
               && this is IExclusiveAccessItem
               && updateInformation != null
               && updateInformation.UpdateSession != null)
            {
                CheckOutStatus status;
                Environment.GetCheckOutManager().TryToCheckOut(this as IExclusiveAccessItem, updateInformation, out status);
            }

            return result;
        }
        
        public bool CheckOutAllowed(IExclusiveAccessInformation info)
        {
            return this.InternalCheckOutAllowed(info);
        }

        /// <summary>
        /// Vetoes are checked in a fixed order: the environment's event manager, then
        /// BeforeCheckOut subscribers, then the OnBeforeCheckOut override. Once one step sets
        /// Cancel, the later steps are skipped. All steps share one args object. The method returns
        /// true only if no step cancelled.
        /// </summary>
        protected virtual bool InternalCheckOutAllowed(IExclusiveAccessInformation info)
        {
            CheckOutEventArgs args = this.ConvertToCheckOutEventArgs(info);

            this.Environment.GetEventManager().OnCheckOutAllowed(this, args);
            bool cancel = args.Cancel;

            if (!cancel)
            {
                if (this.BeforeCheckOut != null)
                {
                    this.BeforeCheckOut(this, args);
                    cancel = args.Cancel;
                }

                if (!cancel)
                {
                    this.OnBeforeCheckOut(args);
                    cancel = args.Cancel;
                }
            }

            return !cancel;
        }

        [EventCustomizing(true)]
        protected virtual void OnBeforeCheckOut(CheckOutEventArgs args)
        {
        }

        public bool ReleaseAllowed(IExclusiveAccessInformation info)
        {
            return this.InternalReleaseAllowed(info);
        }

        /// <summary>
        /// Follows the same veto order as InternalCheckOutAllowed, using the release hooks.
        /// </summary>
        protected virtual bool InternalReleaseAllowed(IExclusiveAccessInformation info)
        {
            CheckOutEventArgs args = this.ConvertToCheckOutEventArgs(info);

            this.Environment.GetEventManager().OnReleaseAllowed(this, args);
            bool cancel = args.Cancel;

            if (!cancel)
            {
                if (this.BeforeRelease != null)
                {
                    this.BeforeRelease(this, args);
                    cancel = args.Cancel;
                }

                if (!cancel)
                {
                    this.OnBeforeRelease(args);
                    cancel = args.Cancel;
                }
            }

            return !cancel;
        }

        [EventCustomizing(true)]
        protected virtual void OnBeforeRelease(CheckOutEventArgs args)
        {
        }

        /// <summary>
        /// A null info produces args with Application set to Undefined, so the hooks always receive
        /// an args object.
        /// </summary>
        private CheckOutEventArgs ConvertToCheckOutEventArgs(IExclusiveAccessInformation info)
        {
            if (info != null)
            {
                return new CheckOutEventArgs() { Application = info.Application };
            }

            return new CheckOutEventArgs() { Application = TargetApplication.Undefined };
        }

        #endregion
    }
}
