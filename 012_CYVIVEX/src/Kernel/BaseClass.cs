#region Imports

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Serilog;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Kernel.Classes.Comparer;
using static CYVIVEX.Format.TypeConverters;
using CYVIVEX.Content;
using CYVIVEX.Interface;
using CYVIVEX.Kernel.Classes;
using CYVIVEX.Kernel.Interfaces;
using CYVIVEX.Kernel.Transactions;

#endregion

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// BaseClass is the basic class of the CYVIVEX framework. It defines the behaviour of an CYVIVEX object. 
    /// </summary>
    [TypeConverter(typeof(BaseClassConverter))]
    public abstract class BaseClass : IUBIKObject, IComparable, IEquatable<BaseClass>, IUniqueIdentifiable, IBaseClass
    {
        #region Delegates (7)

        public delegate void AttributeAddedHandler(BaseClass sender, BaseAttribute attribute);

        public delegate void AttributeChangedHandler(BaseClass sender, BaseAttribute attribute , ValueChangedArgs e);

        public delegate void AttributeValueValidatingHandler(BaseAttribute sender , ValueCancelArgs e);

        public delegate void BaseClassEventHandler(BaseClass sender);

        public delegate void BeforeDeleteHandler(BaseClass sender , System.ComponentModel.CancelEventArgs e);

        public delegate void BeforeSaveHandler(BaseClass sender , System.ComponentModel.CancelEventArgs e);

        public delegate void PrepareObjectForSaveHandler(BaseClass sender , ObjectUpdatedEventArgs e);

        public delegate void PropertyIdxValueChangedHandler(BaseClass sender , BaseProperty property , ValueChangedIdxArgs e);

        public delegate void PropertyIdxValueValidatingHandler(BaseClass sender , BaseProperty property , ValueIdxCancelArgs e);

        public delegate void PropertyValueChangedHandler(BaseClass sender , BaseProperty property , ValueChangedArgs e);

        public delegate void PropertyValueValidatingHandler(BaseClass sender , BaseProperty property , ValueCancelArgs e);

        public delegate void ReferencedHandler(BaseClass sender , ReferenceChangedArgs e);

        #endregion Delegates

        #region Events (28)

        #region Basic

        /// <summary>
        /// Event fired when the OINS object has been changed.
        /// </summary>
        public event BaseClassEventHandler ObjectChanged;

        /// <summary>
        /// Event fired when the OINS object has been created.
        /// </summary>
        public event BaseClassEventHandler Created;

        /// <summary>
        /// Event fired when the OINS object has been disposed.
        /// </summary>
        public event BaseClassEventHandler Disposed;

        /// <summary>
        /// Event fired when the OINS object content has been invalidated.
        /// </summary>
        public event BaseClassEventHandler ContentInvalidated;

        /// <summary>
        /// Event fired when the OINS object initialization was completed.
        /// </summary>
        public event BaseClassEventHandler InitializeCompleted;

        /// <summary>
        /// Event fired when the OINS object initialization has failed.
        /// </summary>
        public event BaseClassEventHandler InitializeFailed;

        /// <summary>
        /// Event fired when the OINS object has been saved.
        /// </summary>
        public event BaseClassEventHandler Saved;

        /// <summary>
        /// Event fired when the OINS object has been deleted.
        /// </summary>
        public event BaseClassEventHandler Deleted;

        /// <summary>
        /// Event indicating that an instance may be updated.
        /// </summary>
        public event BaseClassEventHandler BeforeUpdateByChangeNotification;

        /// <summary>
        /// Event indicating that an instance has been updated.
        /// </summary>
        public event BaseClassEventHandler AfterUpdateByChangeNotification;

        #endregion Basic

        #region Changed

        /// <summary>
        /// Event fired when the a property (indexed) of the OINS object has been changed.
        /// </summary>
        public event PropertyValueChangedHandler PropertyValueChanged;

        /// <summary>
        /// Event fired when the a property (indexed) of the OINS object has been updated.
        /// </summary>
        public event PropertyValueChangedHandler PropertyValueUpdated;

        /// <summary>
        /// Event fired when the a property of the OINS object has been changed.
        /// </summary>
        public event PropertyIdxValueChangedHandler PropertyIndexValueChanged;

        /// <summary>
        /// Event fired when the a property of the OINS object has been updated.
        /// </summary>
        public event PropertyIdxValueChangedHandler PropertyIndexValueUpdated;

        /// <summary>
        /// Event fired when the a reference property (indexed) of the OINS object has been changed.
        /// </summary>
        public event PropertyValueChangedHandler ReferenceChanged;

        /// <summary>
        /// Event fired when the a attribute the OINS object has been changed.
        /// </summary>
        public event AttributeChangedHandler AttributeChanged;

        /// <summary>
        /// Event fired when a attribute has been added to the OINS object.
        /// </summary>
        public event AttributeAddedHandler AttributeAdded;

        /// <summary>
        /// Event fired when a property has been referenced by another object.
        /// </summary>
        public event ReferencedHandler ReferencedBy;

        /// <summary>
        /// Event fired when a property holds no longer a reference to a object.
        /// </summary>
        public event ReferencedHandler NotLongerReferencedBy;


        #endregion Changed

        #region Validating

        /// <summary>
        /// Event fired when a property of the OINS object is being validated.
        /// </summary>
        public event PropertyValueValidatingHandler PropertyValueValidating;

        /// <summary>
        /// Event fired when a property of the OINS object is being validated.
        /// </summary>
        public event PropertyIdxValueValidatingHandler PropertyIdxValueValidating;

        /// <summary>
        /// Event fired when a attribute of the OINS object is being validated.
        /// </summary>
        public event AttributeValueValidatingHandler AttributeValueValidating;

        /// <summary>
        /// Event fired before the object will be deleted.
        /// </summary>
        public event BeforeDeleteHandler BeforeDelete;

        /// <summary>
        /// Event fired before the object will be saved.
        /// </summary>
        public event BeforeSaveHandler BeforeSave;

        /// <summary>
        /// Event fired whenever the object should preparing itself for save
        /// </summary>
        public event PrepareObjectForSaveHandler PrepareForSave;

        /// <summary>
        /// Event fired whenever the object changed but the changes where not saved
        /// </summary>
        public event PrepareObjectForSaveHandler BeforeRevertUnsavedChanges;

        /// <summary>
        /// Event fired whenever the object reloaded the origin values after one or more unsaved change
        /// </summary>
        public event PrepareObjectForSaveHandler AfterRevertUnsavedChanges;
        #endregion Validating

        #endregion Events

        #region Fields (12)

        /// <summary>
        /// Static reflection cache shared by every derived type. The key pairs a property name with
        /// the concrete runtime type, so two subclasses exposing the same name get separate
        /// entries. All access goes through propInfoCacheLock.
        /// </summary>
        private static Dictionary<PropertyInfoKey , PropertyInfo> m_propertyInfoCache = new Dictionary<PropertyInfoKey , PropertyInfo>(new PropertyInfoKeyEqualityComparer());

        private static object propInfoCacheLock = new object();
        private object attributeLock = new object();
        private MetaClass m_metaClass;

        private Guid? m_metaClassId;

        private CYVIVEXEnvironment m_environment;
        private Guid m_id = Guid.Empty;
        private object itemsToSaveLock = new object();

        /// <summary>
        /// Extra objects that must be saved along with this one in its next successful save.
        /// ChildItemsToUpdateOnSave reads the list and SavingCompleted clears it. Guarded by
        /// itemsToSaveLock.
        /// </summary>
        private CYVIVEXClassList<BaseClass> m_itemsToSaveOnce = new CYVIVEXClassList<BaseClass>();
        /// <summary>
        /// Null means the attributes are not loaded yet. Accessors load the dictionary lazily from
        /// LoadAttributes. Setting it back to null, as RemoveAttributes and ReloadTemporaryData do,
        /// forces a reload on the next access.
        /// </summary>
        private Dictionary<string, CYVIVEXAttribute> m_attributes;
        private bool m_writeProtected;

        private bool m_bNewInstance;
        /// <summary>
        /// Snapshot of the children taken when Delete or ShallowDelete succeeds.
        /// ChildItemsToUpdateOnSave uses it for a deleted object, so the same children get saved
        /// even after the live child lists change.
        /// </summary>
        private CYVIVEXClassList<BaseClass> m_deletedChildCollection;

        /// <summary>
        /// Keyed by the integer key from BaseProperty.CreatePropertyKey, not by name. System
        /// properties are looked up by the integer value of the SystemStrings member, so both kinds
        /// of key share one dictionary.
        /// </summary>
        private Dictionary<int , BaseProperty> m_properties = new Dictionary<int , BaseProperty>();
        private object propertyLock = new object();
        private bool m_invalidContent;
        private object saveLock = new object();

        #endregion Fields

        #region Consts (3)

        /// <summary>
        /// Priority indices used by DisplayStringItem: 0 returns Description and 1 returns Name.
        /// NUMBER_OF_DISPLAYSTRINGS must match the number of cases there, because DisplayStrings
        /// sizes its array from it.
        /// </summary>
        private const int DISPLAYSTRING_PRIO_HIGH = 0;
        private const int DISPLAYSTRING_PRIO_LOW = 1;
        private const int NUMBER_OF_DISPLAYSTRINGS = 2;
        /// <summary>
        /// Default name prefix for display data objects created by GetOrCreateOwnDisplayData. The
        /// new object's name is this prefix followed by the owner's Name.
        /// </summary>
        private const string DISPLAY_DATA_PREFIX = "DDO_";
        #endregion Consts
        #region Constructors (1)

        /// <summary>
        /// Creates a instance of the BaseClass object
        /// </summary>
        protected BaseClass()
        {
        }

        #endregion Constructors

        #region Properties (88)

        #region Abstracts

        /// <summary>
        /// If the object is a system object this value is true.
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public abstract bool IsSystemObject { get; }

        /// <summary>
        /// Loads the attributes of the object.
        /// </summary>
        protected abstract CYVIVEXClassList<CYVIVEXAttribute> LoadAttributes();

        /// <summary>
        /// Creates an attribute instance for the given meta property.
        /// </summary>
        internal abstract CYVIVEXAttribute CreateAttributeInstance(MetaProperty metaProperty, int key);

        #endregion Abstracts

        #region PropertyGuidFilter

        #region Delete

        /// <summary>
        /// Integer form of DeleteStatus.NotDeleted, as stored in the DELSTATUS system property.
        /// </summary>
        public static int NotDeletedInfo
        {
            get
            {
                return Convert.ToInt32(DeleteStatus.NotDeleted);
            }
        }

        /// <summary>
        /// This method returns true if the object is deleted.
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual bool IsDeleted
        {
            get
            {
                return DeleteStatus != DeleteStatus.NotDeleted;
            }
        }

        private bool temporaryInstance;

        /// <summary>
        /// If the object was flagged as temporaryInstance then it will not registered to the pool manager.
        /// </summary>
        internal virtual bool TemporaryInstance
        {
            get { return temporaryInstance; }
            set { temporaryInstance = value; }
        }

        /// <summary>
        /// Returns the delete status. If is NotDeleted, the object will be saved regulalry. If it is
        /// MarkedForDeletion the system tries to delete all related objects. MarkedForShallowDeletion
        /// means that the objects property references are deleted too, not the primary childs
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual DeleteStatus DeleteStatus
        {
            get
            {
                BaseProperty prop;
                // Reads the raw int in the DELSTATUS property. Any value that is not a defined
                // DeleteStatus member, and a missing property, both read as NotDeleted.
                if (TryGetSystemProperty(SystemStrings.DELSTATUS , typeof(Property<int>) , out prop))
                {
                    int status = ((Property<int>)prop).Value;
                    if (Enum.IsDefined(typeof(DeleteStatus) , status))
                    {
                        return (DeleteStatus)status;
                    }
                }

                return DeleteStatus.NotDeleted;
            }

            set
            {
                BaseProperty prop = null;
                // When the DELSTATUS property is missing, the assignment is silently ignored.
                if (TryGetSystemProperty(SystemStrings.DELSTATUS , typeof(Property<int>) , out prop))
                {
                    ((Property<int>)prop).Value = Convert.ToInt32(value);
                }
            }
        }

        /// <summary>
        /// Indicated if the object may be deleted.
        /// </summary>
        protected virtual bool ObjectDeleteAllowed()
        {
            // A locked object can never be deleted. InternalDeleteAllowed runs only when the
            // object is unlocked, so the BeforeDelete handlers are not raised for locked objects.
            return !Locked && InternalDeleteAllowed();
        }

        /// <summary>
        /// Indicated if the object and all childs may be deleted.
        /// </summary>
        protected virtual bool ObjectDeleteAllowed(CYVIVEXClassList<BaseClass> childs)
        {
            // Any single child that refuses deletion vetoes the whole operation. Nothing is marked
            // until every check has passed.
            if (ObjectDeleteAllowed())
            {
                foreach (BaseClass bc in childs)
                {
                    if (!bc.ObjectDeleteAllowed())
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Indicates that the object and all preimary childs may be deleted
        /// </summary>
        /// <returns></returns>
        public virtual bool DeleteAllowed()
        {
            // Deep delete checks every child from AllChilds. Shallow delete checks only the
            // primary childs.
            return ObjectDeleteAllowed(RecursiveAllChilds());
        }

        /// <summary>
        /// Indicates that the object may be shallow deleted
        /// </summary>
        /// <returns></returns>
        public virtual bool ShallowDeleteAllowed()
        {
            return ObjectDeleteAllowed(RecursiveAllPrimaryChilds());
        }

        #endregion Delete

        #region Childs

        /// <summary>
        /// Returns the primary childs of an object as a CYVIVEXClassList
        /// </summary>
        public virtual CYVIVEXClassList<BaseClass> PrimaryChilds()
        {
            CYVIVEXClassList<BaseClass> primChilds = new CYVIVEXClassList<BaseClass>();
            // Calling Attributes loads the attributes if they are not loaded yet, so this call can
            // hit storage.
            CYVIVEXClassList<CYVIVEXAttribute> attribs = Attributes();
            if (attribs != null)
            {
                primChilds.AddRange(attribs);
            }

            return primChilds;
        }

        /// <summary>
        /// Returns the primary childs of an object as a CYVIVEXClassList
        /// </summary>
        public virtual CYVIVEXClassList<BaseClass> CurrentlyLoadedPrimaryChilds()
        {
            CYVIVEXClassList<BaseClass> primChilds = new CYVIVEXClassList<BaseClass>();
            // Does not trigger loading. It returns an empty list when the attributes were never
            // initialized.
            primChilds.AddRange(CurrentlyLoadedAttributes());
            return primChilds;
        }

        /// <summary>
        /// Only loaded attributes that still have unsaved changes. Used to decide which children
        /// must join a save.
        /// </summary>
        public virtual CYVIVEXClassList<BaseClass> UnsavedPrimaryChilds()
        {
            CYVIVEXClassList<BaseClass> primChilds = new CYVIVEXClassList<BaseClass>();
            primChilds.AddRange(CurrentlyLoadedAttributes().UnsavedItems());
            return primChilds;
        }

        /// <summary>
        /// Returns all childs of an objectas a CYVIVEXClassList. In that case the method is a synonym of PrimaryChilds. Overrinding will let
        /// be different.
        /// </summary>
        public virtual CYVIVEXClassList<BaseClass> AllChilds()
        {
            return PrimaryChilds();
        }

        /// <summary>
        /// Returns all primary childs recursive.
        /// </summary>
        protected virtual CYVIVEXClassList<BaseClass> RecursiveAllPrimaryChilds()
        {
            CYVIVEXClassList<BaseClass> result = new CYVIVEXClassList<BaseClass>();
            // Despite the name, this goes only two levels deep: each child plus that child's own
            // primary childs. Grandchildren of children are not included.
            foreach (BaseClass child in PrimaryChilds())
            {
                result.Add(child);
                result.AddRange(child.PrimaryChilds());
            }

            return result;
        }

        /// <summary>
        /// Returns all childs and childs childs recursive.
        /// </summary>
        protected virtual CYVIVEXClassList<BaseClass> RecursiveAllChilds()
        {
            CYVIVEXClassList<BaseClass> result = new CYVIVEXClassList<BaseClass>();
            // Same two-level depth as RecursiveAllPrimaryChilds, built from AllChilds, which
            // subclasses may widen beyond the attributes.
            foreach (BaseClass child in AllChilds())
            {
                result.Add(child);
                result.AddRange(child.AllChilds());
            }
            return result;
        }

        protected virtual CYVIVEXClassList<BaseClass> RecursiveCurrentlyLoadedChilds()
        {
            CYVIVEXClassList<BaseClass> result = new CYVIVEXClassList<BaseClass>();
            foreach (BaseClass child in CurrentlyLoadedPrimaryChilds())
            {
                result.Add(child);
                result.AddRange(child.CurrentlyLoadedPrimaryChilds());
            }
            return result;
        }

        protected virtual CYVIVEXClassList<BaseClass> RecursiveUnsavedChilds()
        {
            CYVIVEXClassList<BaseClass> result = new CYVIVEXClassList<BaseClass>();
            foreach (BaseClass child in UnsavedPrimaryChilds())
            {
                result.Add(child);
                result.AddRange(child.UnsavedPrimaryChilds());
            }
            return result;
        }

        #endregion Childs

        #region Delete
        /// <summary>
        /// Triggers instance delete (actual: deep delete)
        /// </summary>
        /// <returns>deletion possible</returns>
        public virtual bool Delete()
        {
            // Deleting twice raises an assertion and returns false, so the status never moves back
            // to a Marked state.
            if (IsDeleted)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10045 , this);
                return false;
            }

            // Types that support shallow delete always go the shallow way, even when Delete is
            // called.
            if (SupportShallowDelete())
            {
                return ShallowDelete();
            }

            try
            {
                // save collection
                m_deletedChildCollection = RecursiveAllChilds();
                // The snapshot must be taken before anything is marked. Every child is checked
                // first, then the object and all children are marked. The snapshot stays in place
                // so the following save can pick up the same children.
                if (ObjectDeleteAllowed(m_deletedChildCollection))
                {
                    // mark for deletion
                    DeleteObject();

                    // recursively delete
                    foreach (BaseClass child in m_deletedChildCollection)
                    {
                        child.DeleteObject();
                    }

                    return true;
                }
                else
                {
                    // A refused delete clears the snapshot, so a later save of this object does
                    // not treat those children as deleted.
                    m_deletedChildCollection = null;
                }

                return false;
            }
            catch (Exception e)
            {
                // Any exception during the check or marking is logged and reported as false.
                // Objects that were already marked stay marked.
                CYVIVEXKernel.LogException(6 , this , e);
                return false;
            }
        }


        /// <summary>
        /// Deletes the object shallow
        /// </summary>
        /// <returns>true if delition was possible</returns>
        public virtual bool ShallowDelete()
        {
            if (IsDeleted)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10044 , this);
                return false;
            }

            try
            {
                // save collection
                m_deletedChildCollection = RecursiveAllPrimaryChilds();
                // Same flow as Delete, but only the primary childs are checked and marked, and the
                // status is MarkedForShallowDeletion.
                if (ObjectDeleteAllowed(m_deletedChildCollection))
                {
                    // mark for deletion
                    DeleteObject(true);

                    // recursively delete
                    foreach (BaseClass child in m_deletedChildCollection)
                    {
                        child.DeleteObject(true);
                    }

                    return true;
                }
                else
                {
                    m_deletedChildCollection = null;
                }

                return false;
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(7 , this , e);
                return false;
            }
        }


        /// <summary>
        /// sets the delete flag to the object ( no update/insert)
        /// </summary>
        protected virtual void DeleteObject(bool shallow = false)
        {
            // This only sets the status and raises the Deleted notifications. Nothing is written
            // until the object is saved.
            if (IsDeleted)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10046 , this);
                return;
            }

            if (shallow)
            {
                DeleteStatus = DeleteStatus.MarkedForShallowDeletion;
            }
            else
            {
                DeleteStatus = DeleteStatus.MarkedForDeletion;
            }

            // record event
            InternalOnDeleted();
        }
        #endregion
        /// <summary>
        /// Returnst the indicator if the object implemens a specific shallow delete
        /// </summary>
        /// <returns></returns>
        [MethodCustomizing(true)]
        public virtual bool SupportShallowDelete()
        {
            return false;
        }

        #endregion Delete

        #region ID

        /// <summary>
        /// Returns the unique id of an object
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual Guid UID
        {
            get { return m_id; }
            // Changing the UID re-keys the object in the data factory pool: it is deregistered
            // under the old id and then added again under the new one. Temporary instances are
            // only deregistered and never added back.
            internal set
            {
                if (Environment != null && Environment.CYVIVEXDataFactory() != null)
                {
                    Environment.CYVIVEXDataFactory().DeRegisterInstance(this , true);
                }

                m_id = value;
                if (!TemporaryInstance)
                {
                    if (Environment != null && Environment.CYVIVEXDataFactory() != null)
                    {
                        Environment.CYVIVEXDataFactory().AddItemToPool(this);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the unique id of an object as a string.
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual string ID
        {
            get
            {
                return UID.ToString();
            }
        }

        /// <summary>
        /// returns a reference of the object.
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual BaseClass Self
        {
            get { return this; }
        }

        /// <summary>
        /// Sets the ID of the object.
        /// </summary>
        internal virtual void CreateNewID()
        {
            // Never overwrites an existing id, so calling this more than once keeps the first
            // generated Guid.
            if (m_id == Guid.Empty)
            {
                m_id = System.Guid.NewGuid();
            }
        }

        /// <summary>
        /// Force the setting of the ID. This should only used while initialize. 
        /// </summary>
        /// <param name="newID">The new ID to be set.</param>
        internal virtual void SetUID(Guid newID)
        {
            // Unlike the UID setter, this bypasses pool registration entirely.
            m_id = newID;
        }

        #endregion ID

        #region Initialized

        /// <summary>
        /// Indicates if the object was initialized.
        /// </summary>
        public virtual bool Initialized { get; private set; }

        #endregion Initialized

        #region MetaClass

        /// <summary>
        /// Sets the meta class of an object.
        /// </summary>
        /// <param name="mc">The meta class to set.</param>
        protected void SetMetaClass(MetaClass mc)
        {
            m_metaClass = mc;
        }

        /// <summary>
        /// Sets the meta class id of an object.
        /// </summary>
        /// <param name="mcId">The id of the new meta class.</param>
        protected void SetMetaClassId(Guid? mcId)
        {
            m_metaClassId = mcId;
        }

        /// <summary>
        /// Returns the meta class id.
        /// </summary>
        /// <returns>The meta class id.</returns>
        protected virtual Guid? GetMetaClassId()
        {
            return m_metaClassId;
        }

        /// <summary>
        /// Returnd to meta class of an object
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual MetaClass MetaClass
        {
            get
            {
                // Lazily resolved through the data factory from the stored class id and cached
                // afterwards. If there is no id and nothing was set, the result stays null.
                if (m_metaClass == null)
                {
                    Guid? metaClassId = GetMetaClassId();
                    if (metaClassId.HasValue)
                    {
                        m_metaClass = Environment.CYVIVEXDataFactory().MetaClass(metaClassId.Value);
                    }
                }

                return m_metaClass;
            }
        }

        IMetaClass IBaseClass.MetaClass
        {
            get
            {
                if (MetaClass != null && MetaClass is IMetaClass)
                {
                    return MetaClass;
                }

                return null;
            }
        }
        #endregion MetaClass

        /// <summary>
        /// Returns the object to inherit from
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual BaseClass InheritOwner
        {
            get
            {
                return MetaClass;
            }
        }

        #region Maintenance

        /// <summary>
        /// Returns the maintenance property as a IntProperty value. This property indicates the object's  maintenance state.
        /// </summary>
        internal virtual int? SytemMaintenanceInfo
        {
            get
            {
                // Returns null when the maintenance property is missing or has an incompatible
                // type.
                if (TryGetPropertyValue(SystemStrings.SYSTEM_MAINTENANCE , out int value))
                {
                    return value;
                }
                return null;
            }
            // Assignments to this property are discarded.
            set
            {
            }
        }
        #endregion
        #region Version

        /// <summary>
        /// Returns the object's version.
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual Int32 Version
        {
            get
            {
                // A missing VERSION property throws KeyNotFoundException instead of returning a
                // default. Code reached during save, such as the CreateSession getter, depends on
                // the property being there.
                if (TryGetPropertyValue(SystemStrings.VERSION , out int value))
                {
                    return value;
                }
                else
                {
                    throw new KeyNotFoundException();
                }
            }
            internal set
            {
                // set only if version has changed
                if (value != Version)
                {
                    if (Locked)
                    {
                        throw new InvalidOperationException();
                    }

                    if (TryGetSystemProperty(SystemStrings.VERSION , typeof(Property<int>) , out Property<int> prop))
                    {
                        prop.Value = value;
                    }
                }
            }
        }

        public virtual Int32 OriginVersion
        {
            get
            {
                // Returns the version as last loaded or saved, not the edited value. -1 means the
                // property is missing or has no origin value.
                if (TryGetSystemProperty(SystemStrings.VERSION , typeof(Property<int>) , out Property<int> prop))
                {
                    return ((int?)prop.GetOriginValue()) ?? -1;
                }
                return -1;
            }
        }
        #endregion Version

        #region Timestamps

        /// <summary>
        /// Returns the creation TimeStamp of an object.
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual DateTime CreationTimeStamp
        {
            get
            {
                BaseProperty prop = null;

                if (TryGetSystemProperty(SystemStrings.CTS , typeof(Property<DateTime>) , out prop))
                {
                    return ((Property<DateTime>)prop).Value;
                }
                else
                {
                    throw new KeyNotFoundException();
                }
            }
        }

        /// <summary>
        /// Resets the creation TimeStamps of an object to the current time.
        /// </summary>
        public virtual DateTime StampCreationTime()
        {
            // A non-zero creation stamp is never replaced. The assertion fires and the existing
            // stamp is returned. A missing CTS property throws KeyNotFoundException here.
            if (!CreationTimeStamp.Equals(new DateTime(0)))
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10026 , this);
                return CreationTimeStamp;
            }

            if (Locked)
            {
                throw new InvalidOperationException();
            }

            BaseProperty prop = null;

            if (TryGetSystemProperty(SystemStrings.CTS , typeof(Property<DateTime>) , out prop))
            {
                ((Property<DateTime>)prop).Value = DateTime.Now;
            }

            return CreationTimeStamp;
        }

        /// <summary>
        /// Returns the Update TimeStamps of an object.
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual DateTime UpdateTimeStamp
        {
            get
            {
                BaseProperty prop = null;

                if (TryGetSystemProperty(SystemStrings.UTS , typeof(Property<DateTime>) , out prop))
                {
                    // if not modyfied, return creation time
                    if (((Property<DateTime>)prop).Value.Equals(new DateTime(0)))
                    {
                        return CreationTimeStamp;
                    }
                    else
                    {
                        return ((Property<DateTime>)prop).Value;
                    }
                }
                else
                {
                    throw new KeyNotFoundException();
                }
            }
        }

        /// <summary>
        /// Resets the Update TimeStamps of an object to the current time.
        /// </summary>
        public virtual DateTime StampUpdateTime()
        {
            BaseProperty prop = null;

            if (Locked)
            {
                throw new InvalidOperationException();
            }

            if (TryGetSystemProperty(SystemStrings.UTS , typeof(Property<DateTime>) , out prop))
            {
                ((Property<DateTime>)prop).Value = DateTime.Now;
            }

            return UpdateTimeStamp;
        }
        #endregion Timestamps

        #region Session

        /// <summary>
        /// Sets the update session of the object.
        /// </summary>
        internal virtual void SetExternalUpdateSession(CYVIVEXSession updateSession)
        {
            ExternalUpdateSession = updateSession;
        }

        /// <summary>
        /// Returns a session object from external (for example if the object was created/changed by execution of an external storage script
        /// </summary>
        protected virtual CYVIVEXSession ExternalUpdateSession { get; set; }

        /// <summary>
        /// Sets the update session of the object.
        /// </summary>
        protected virtual void StampUpdateSession()
        {
            // An external session, for example one handed in through IObjectUpdateInformation by
            // PrepareObjectForSave, takes priority over the environment's current session.
            CYVIVEXSession session = ExternalUpdateSession;
            if (session == null && Environment != null)
            {
                session = Environment.CurrentSession();
            }

            if (session != null)
            {
                SetLinkedObject(SystemStrings.UPDATESESSION , session);
            }
        }

        /// <summary>
        /// Sets the create session of the object.
        /// </summary>
        protected virtual void StampCreateSession()
        {
            // Prefers the session already recorded as the update session. This way the create and
            // update sessions of a new object match.
            CYVIVEXSession session = UpdateSession ?? ExternalUpdateSession;
            if (session == null && Environment != null)
            {
                session = Environment.CurrentSession();
            }

            // Unlike StampUpdateSession, this writes even a null session, as long as an
            // environment exists.
            if (Environment != null)
            {
                SetLinkedObject(SystemStrings.CREATESESSION , session);
            }
        }

        /// <summary>
        /// Returns the object's UpdateSession.
        /// </summary>
        public virtual CYVIVEXSession UpdateSession
        {
            get
            {
                BaseClass obj = GetLinkedObject(SystemStrings.UPDATESESSION);

                if ((obj != null) && (obj is CYVIVEXSession))
                {
                    return (CYVIVEXSession)obj;
                }

                return null;
            }
        }

        /// <summary>
        /// Returns the object's CreateSession.
        /// </summary>
        public virtual CYVIVEXSession CreateSession
        {
            get
            {
                BaseClass obj = GetLinkedObject(SystemStrings.CREATESESSION);
                if ((obj != null) && (obj is CYVIVEXSession))
                {
                    return (CYVIVEXSession)obj;
                }
                else if (Version == 0)
                {
                    return UpdateSession;
                }
                else
                {
                    if (Environment != null)
                    {
                        return CYVIVEXSession.GetUnknownSession(Environment);
                    }
                }

                return null;
            }
        }

        public virtual CYVIVEXSession CREATESESSION
        {
            get
            {
                return CreateSession;
            }
        }
        #endregion Session

        #region Name

        /// <summary>
        /// Sets or returns the name the object.
        /// </summary>
        public virtual string Name
        {
            get
            {
                BaseProperty prop = null;

                if (TryGetSystemProperty(SystemStrings.NAME , typeof(Property<string>) , out prop))
                {
                    return ((Property<string>)prop).Value;
                }
                return "";
            }

            set
            {
                if (Locked)
                {
                    throw new InvalidOperationException();
                }

                BaseProperty prop = null;

                if (TryGetSystemProperty(SystemStrings.NAME , typeof(Property<string>) , out prop))
                {
                    ((Property<string>)prop).Value = value;
                    return;
                }

                throw new KeyNotFoundException();
            }
        }

        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual string Namespace
        {
            get
            {
                BaseProperty prop = null;
                if (TryGetSystemProperty(SystemStrings.NAMESPACE , typeof(Property<string>) , out prop))
                {
                    if (prop.IsNull())
                    {
                        return "";
                    }

                    return ((Property<string>)prop).Value;
                }

                return "";
            }

            set
            {
                BaseProperty prop = null;
                if (TryGetSystemProperty(SystemStrings.NAMESPACE , typeof(Property<string>) , out prop))
                {
                    // A blank namespace is written only when the stored value is non-blank, so
                    // empty-to-empty assignments never mark the property as changed.
                    if (!string.IsNullOrWhiteSpace(value) || !string.IsNullOrWhiteSpace(((Property<string>)prop).Value))
                    {
                        ((Property<string>)prop).Value = value;
                    }
                }
                else
                {
                    CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod() , 20043 , this , "Property 'Namespace' not found");
                    throw new KeyNotFoundException();
                }
            }
        }

        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual string FullNamespace
        {
            get
            {
                return Namespace;
            }
        }

        public virtual bool IsOrganizationalSystemObject()
        {
            // Matching is case-insensitive and by prefix. For example, "System.Core" and
            // "systemfoo" both count as organizational system namespaces.
            return Namespace.ToLower().StartsWith("system");
        }

        #endregion Name

        #region Description

        /// <summary>
        /// Sets or returns the description of the object.
        /// </summary>
        public virtual string Description
        {
            get
            {
                BaseProperty prop = null;

                string des = "";

                if (TryGetSystemProperty(SystemStrings.DESCRIPTION , typeof(Property<string>) , out prop))
                {
                    des = ((Property<string>)prop).Value;
                }
                return des;
            }

            set
            {
                if (Locked)
                {
                    throw new InvalidOperationException();
                }
                BaseProperty prop = null;

                if (TryGetSystemProperty(SystemStrings.DESCRIPTION , typeof(Property<string>) , out prop))
                {
                    ((Property<string>)prop).Value = value;
                    return;
                }
                throw new KeyNotFoundException();
            }
        }

        /// <summary>
        /// The international descriptions of the object.
        /// </summary>
        public virtual string[] InternationalDescriptions
        {
            get
            {
                if ((Environment != null) && (Environment.GetLanguageCount() > 0))
                {
                    string[] descriptions = new string[Environment.GetLanguageCount()];

                    // The result holds one entry per environment language, with index i passed as
                    // the language id. It is null when there is no environment or the environment
                    // has zero languages.
                    for (int i = 0; i < Environment.GetLanguageCount(); i++)
                    {
                        descriptions[i] = InternationalDescription(i);
                    }

                    return descriptions;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the description indexed by the national language code.
        /// </summary>
        /// <param name="languageID">The language code of the description.</param>
        /// <returns>Returns international description as a string.</returns>
        public virtual string InternationalDescription(int languageID)
        {
            BaseProperty prop = null;
            if (TryGetSystemProperty(SystemStrings.DESCRIPTION , typeof(MultiLanguageProperty<string>) , out prop))
            {
                return ((MultiLanguageProperty<string>)prop).GetIndexValue(languageID);
            }
            else
            {
                throw new KeyNotFoundException();
            }
        }

        /// <summary>
        /// Sets the international descriptions of the object.
        /// </summary>
        /// <param name="languageID">The language code of the description.</param>
        /// <param name="description">The description to set.</param>
        public virtual void SetInternationalDescription(int languageID , string description)
        {
            // When the object is locked, the call returns silently instead of throwing like the
            // Description setter does.
            if (!Locked)
            {
                BaseProperty prop = null;

                if (TryGetSystemProperty(SystemStrings.DESCRIPTION , typeof(MultiLanguageProperty<string>) , out prop))
                {
                    ((MultiLanguageProperty<string>)prop).SetIndexValue(languageID , description);
                    return;
                }
                throw new KeyNotFoundException();
            }
        }
        #endregion Description

        #region Save
        /// <summary>
        /// Initiate object save
        /// </summary>
        /// <returns>success</returns>
        public virtual bool ShallowSave()
        {
            // The base class has no separate shallow save, so this is a plain Save.
            return Save();
        }

        /// <summary>
        /// Initiate object save
        /// </summary>
        /// <returns>success</returns>
        public virtual bool Save()
        {
            return Save(new ObjectUpdateInformation());
        }

        /// <summary>
        /// Called up before the object is changed into a defined state
        /// </summary>
        /// <param name="updateInformation">information about the change</param>
        internal void PrepareObjectForSave(IObjectUpdateInformation updateInformation)
        {
            InternalPrepareForSave(updateInformation);

            // This runs after the PrepareForSave handlers, so the session passed in becomes the
            // external session that StampUpdateSession uses later.
            if (updateInformation != null && updateInformation.UpdateSession != null)
            {
                SetExternalUpdateSession(updateInformation.UpdateSession);
            }
        }

        /// <summary>
        /// Initiate object save
        /// </summary>
        /// <param name="updateInformation">interface execution</param>
        /// <returns>success</returns>
        public virtual bool Save(IObjectUpdateInformation updateInformation)
        {
            // Serializes saves of one instance. The transaction manager registers this object and
            // runs the whole update inside the lock. A null manager, or SaveAllowed returning
            // false, produces false.
            lock (saveLock)
            {
                if (SaveAllowed())
                {
                    ITransactionManager manager = Environment.CreateTransactionManager();
                    if (manager != null)
                    {
                        manager.RegisterForUpdate(this , updateInformation);
                        return manager.ExecuteUpdate();
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Items to update because the object should be updated
        /// </summary>
        /// <returns></returns>
        internal virtual CYVIVEXClassList<BaseClass> OwnerItemsToUpdateOnSave()
        {
            return new CYVIVEXClassList<BaseClass>();
        }

        /// <summary>
        /// Items to update because the object is updated
        /// </summary>
        /// <returns></returns>
        internal virtual CYVIVEXClassList<BaseClass> ChildItemsToUpdateOnSave()
        {
            CYVIVEXClassList<BaseClass> result = new CYVIVEXClassList<BaseClass>();

            // recursive save for child objects
            if (IsDeleted)
            {
                // for deleted objects, use the list saved with the object delete logic
                if (m_deletedChildCollection != null)
                {
                    result.AddRange(m_deletedChildCollection);
                }
            }
            else
            {
                result.AddRange(RecursiveUnsavedChilds());
            }

            // save additional dependend objects
            lock (itemsToSaveLock)
            {
                // The unique add keeps a save-once item that is also an unsaved child from being
                // registered twice. Save-once items that are already saved are skipped.
                result.AddRangeUnique(m_itemsToSaveOnce.UnsavedItems());
            }

            return result;
        }

        /// <summary>
        /// Add item to be saved once
        /// </summary>
        /// <param name="item">item</param>
        /// <returns>success</returns>
        public virtual bool AddToUnsavedChildren(BaseClass item)
        {
            // Returns false when the item is already queued. Items are compared by UID through
            // Equals.
            if (item == null)
            {
                throw new ArgumentNullException("Item must not be null!");
            }

            lock (itemsToSaveLock)
            {
                // add only if not yet contained in save once list
                if (!m_itemsToSaveOnce.Contains(item))
                {
                    m_itemsToSaveOnce.Add(item);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Remove item from list of additional items to save
        /// </summary>
        /// <param name="item">item</param>
        /// <returns>success</returns>
        public virtual bool RemoveFromUnsavedChildren(BaseClass item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("Item must not be null!");
            }

            lock (itemsToSaveLock)
            {
                // remove only if contained in save once list
                if (m_itemsToSaveOnce.Contains(item))
                {
                    m_itemsToSaveOnce.Remove(item);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// to test if the object is allowed to be sved
        /// </summary>
        /// <returns>true if allowed, false if not allowed</returns>
        public virtual bool SaveAllowed()
        {
            // A deletion only needs the object to be non-system, non-temporary and unlocked.
            // Validation, rules and BeforeSave are skipped for deletions.
            if (DeleteStatus == DeleteStatus.MarkedForDeletion
                || DeleteStatus == DeleteStatus.MarkedForShallowDeletion)
            {
                return !IsSystemObject && !TemporaryInstance && !Locked;
            }
            else
            {
                // The checks short-circuit in this order. The system rules and the BeforeSave
                // handlers run only when the object is unlocked and actually has unsaved changes.
                // Invalid content is checked last.
                return !TemporaryInstance
                    && !Locked
                    && !IsSaved()
                    && IsSystemValid()
                    && InternalSaveAllowed()
                    && ValidContent;
            }
        }

        /// <summary>
        /// returns true, if the object instance contains no unsaved changes
        /// </summary>
        public virtual bool IsSaved()
        {
            if (IsNewInstance)
            {
                // a new object isn't save no matter what the states of all properties are
                return false;
            }

            // Only children that are already loaded are considered, so attributes that were never
            // loaded cannot make the object look dirty.
            bool saved = Properties.AllSaved();

            if (saved)
            {
                saved = CurrentlyLoadedPrimaryChilds().AllSaved();
            }

            if (saved)
            {
                // marked for deletion -> not saved
                saved = (DeleteStatus != DeleteStatus.MarkedForDeletion);
            }
            return saved;
        }

        /// <summary>
        /// Indicates if the object is a new instance and no member of the pool!
        /// </summary>
        public virtual bool IsNewInstance
        {
            get { return m_bNewInstance; }
            internal set { m_bNewInstance = value; }
        }

        /// <summary>
        /// Called up before the object is changed into a defined state for saving
        /// </summary>
        internal virtual void StampSessionAndVersionBeforeSaving()
        {
            // Version 0 marks a never-saved object, which gets its create session stamped once.
            if (Version == 0)
            {
                StampCreateSession();
            }

            StampUpdateSession();

            // Increment version for existing objects      
            if (!IsNewInstance)
            {
                int value = Version;
                Version = ++value;
                StampUpdateTime();

                // Do not change update session for deleted objects
                if (IsDeleted)
                {
                    DeleteStatus = DeleteStatus.Deleted;
                }
            }
        }

        /// <summary>
        /// Stuff to do when saving is completed
        /// </summary>
        internal virtual void SavingCompleted(bool success)
        {
            if (success)
            {
                // reset "new instance" status
                if (IsNewInstance)
                {
                    IsNewInstance = false;
                }

                // set delete state and unregister
                if (IsDeleted)
                {
                    DeleteStatus = DeleteStatus.Deleted;
                    // A deleted object is removed from the pool after its save completes.
                    Environment.CYVIVEXDataFactory().DeRegisterInstance(this , true);
                }
                ExternalUpdateSession = null;

                //set all properties to saved state
                Properties.SetSavedStatus();

                // Reload RT attributes and RT fields
                ReloadTemporaryData();

                // record event
                InternalOnSaved();

                // reset staged values
                lock (itemsToSaveLock)
                {
                    m_itemsToSaveOnce.Clear();
                }

                StagedProcessing = false;
            }
            else
            {
                // A failed save rolls a deleted object back to MarkedForDeletion, even if it was
                // shallow-marked, so the next save retries the delete.
                if (IsDeleted)
                {
                    DeleteStatus = DeleteStatus.MarkedForDeletion;
                }
            }
        }

        /// <summary>
        /// Reverts unsaved changes.
        /// </summary>
        public void RevertUnsavedChanges(IObjectUpdateInformation updateInformation = null)
        {
            // A new instance has nothing stored to go back to, so reverting it marks it for
            // deletion instead of reloading it.
            if (IsNewInstance)
            {
                Delete();
            }
            else
            {
                InternalBeforeRevertUnsavedChanges(updateInformation);

                Environment.CYVIVEXDataFactory().ReloadRecord(this, false);

                InternalAfterRevertUnsavedChanges(updateInformation);
            }

            // now implicitly call RevertUnsavedChanges for all childs == Attributes
            foreach (BaseClass child in PrimaryChilds())
            {
                child.RevertUnsavedChanges(updateInformation);
            }

            // remove all attributes
            RemoveAttributes();
        }

        internal bool StagedProcessing { get; set; }


        #endregion Save

        #region IComparable
        /// <summary>
        /// Fulfills the requirements of IComparable
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            BaseClass bco = obj as BaseClass;
            NameComparer nc = new NameComparer();

            // Null is treated as equal (0) after the assertion. Everything else is ordered by
            // NameComparer. A non-BaseClass argument is passed on as null.
            if (obj == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10001 , this);
                return 0;
            }
            else
            {
                return nc.Compare(this , bco);
            }
        }
        #endregion IComparable

        #region IEquatable
        /// <summary>
        /// Identity is the UID alone. Two distinct instances that share a UID, such as a clone and
        /// its source, are equal and hash the same. This matters for every list and pool lookup.
        /// </summary>
        public override bool Equals(object other)
        {
            return (other == null || !(other is BaseClass) || !Equals((BaseClass)other)) ? false : true;
        }

        public bool Equals(BaseClass other)
        {
            if (other != null)
            {
                return UID.Equals(other.UID);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return UID.GetHashCode();
        }
        #endregion IEquatable

        #region ToString
        [MethodCustomizing(true)]
        public override string ToString()
        {
            string str = "";
            try
            {
                str = Name;
                // An empty or null name shows as "?". For example, a nameless object with
                // description "Pump" prints "? Pump". Trailing whitespace is trimmed when the
                // description is empty.
                if ((str == null) || (str.Length == 0)) str = "?";
                str = string.Format("{0} {1}" , str , Description);
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(4 , this , e);
            }

            if (str.Length > 0) return str.TrimEnd(new char[0]);
            return base.ToString();
        }

        /// <summary>
        /// Returns the type of an object.
        /// </summary>
        public virtual string TypeString
        {
            get
            {
                return GetType().ToString();
            }
        }

        #endregion ToString

        #region Property/Value access

        #region System

        /// <summary>
        /// Creates the property key for a property name
        /// </summary>
        private int PropertyKey(string propertyName)
        {
            // Keys depend on the environment, so calling this before Initialize sets the
            // environment may produce a different key.
            return BaseProperty.CreatePropertyKey(propertyName, Environment);
        }

        /// <summary>
        /// Retrieves a systemproperty by the inherited system name
        /// </summary>
        /// <param name="stringID">key of system property</param>
        /// <returns>the system name</returns>
        protected virtual string GetSystemName(SystemStrings stringID)
        {
            string name = "";
            if (Environment != null)
            {
                Environment.TryGetSystemString(stringID , out name);
                return name;
            }
            return name;
        }

        /// <summary>
        /// Private method used to retrieve a BaseProperty by its key
        /// </summary>
        /// <param name="id">key</param>
        /// <returns>BaseProperty or Null if the key isn't found</returns>
        protected virtual bool TryGetPropertyByID(int id , out BaseProperty property)
        {
            property = null;
            lock (propertyLock)
            {
                if (m_properties.TryGetValue(id , out property))
                {
                    // A property still in init mode triggers a bulk load of all unloaded
                    // properties. The load runs while propertyLock is held.
                    if (property?.InitModeActive == true)
                    {
                        FillUnloadedProperties();
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        private bool InternalTryGetPropertyValue<T>(string propertyName, int index, out T value)
        {
            value = default(T);
            if (TryGetProperty(propertyName, typeof(T), out BaseProperty prop))
            {
                object result;
                // An index below 0 means the whole value. An index above MaxIndex fails instead of
                // throwing.
                if (index < 0)
                {
                    result = prop.GetValue();
                }
                else
                {
                    if (prop.MaxIndex < index)
                    {
                        return false;
                    }

                    result = prop.GetValue(index);
                }

                return ValidateResult<T>(result, prop.PropertyType, out value);
            }

            return false;
        }

        private bool InternalTrySetPropertyValue<T>(string propertyName, int index, T value)
        {
            if (TryGetProperty(propertyName, typeof(T), out BaseProperty property))
            {
                if (index < 0)
                {
                    property.SetValue(value);
                }
                else
                {
                    if (property.MaxIndex < index)
                    {
                        return false;
                    }

                    property.SetValue(index, value);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Try to get a BaseProperty with a certain type
        /// </summary>
        /// <param name="key">key of BaseProperty which must be found</param>
        /// <param name="property">out BaseProperty</param>
        /// <returns>success</returns>
        public virtual bool TryGetSystemProperty(SystemStrings key , out BaseProperty property)
        {
            property = null;
            return TryGetPropertyByID(Convert.ToInt32(key) , out property);
        }

        /// <summary>
        /// Try to get a BaseProperty with a certain type
        /// </summary>
        /// <typeparam name="T">Type the property must have</typeparam>
        /// <param name="key">key of BaseProperty which must be found</param>
        /// <param name="property">out BaseProperty</param>
        /// <returns>success</returns>
        public virtual bool TryGetSystemProperty<T>(SystemStrings key , out T property) where T : BaseProperty
        {
            property = null;

            BaseProperty tmp;
            if (TryGetSystemProperty(key , out tmp))
            {
                if (tmp is T)
                {
                    property = (T)tmp;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Try to get a BaseProperty with a certain type
        /// </summary>
        /// <param name="key">key of BaseProperty which must be found</param>
        /// <param name="targetType">Type the device must have</param>
        /// <param name="property">out BaseProperty</param>
        /// <returns>success</returns>
        protected virtual bool TryGetSystemProperty(SystemStrings key , Type targetType , out BaseProperty property)
        {
            property = null;

            if (Environment == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10011 , this);
                return false;
            }

            if (TryGetSystemProperty(key , out property))
            {
                // The check is on the runtime type of the property object, for example
                // Property<int>, not on the value type. A mismatch logs a warning and returns
                // false with a null out value.
                if (targetType.IsAssignableFrom(property.GetType()))
                {
                    return true;
                }
                else
                {
                    string m = string.Format("Type comparison failed:'{0}' {1} vs {2}'" , key.ToString() , property.GetType().ToString() , targetType.ToString());
                    CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod() , 20012 , this , m);
                    property = null;
                }
            }
            return false;
        }

        /// <summary>
        /// Try to get a BaseProperty with a certain type
        /// </summary>
        /// <param name="key">key of BaseProperty which must be found</param>
        /// <param name="targetType">Type the device must have</param>
        /// <param name="property">out BaseProperty</param>
        /// <returns>success</returns>
        protected virtual bool TryGetSystemProperty<T>(SystemStrings key , Type targetType , out T property) where T : BaseProperty
        {
            BaseProperty temporaryBaseProperty;
            if (TryGetSystemProperty(key , targetType , out temporaryBaseProperty))
            {
                if (temporaryBaseProperty is T)
                {
                    property = (T)temporaryBaseProperty;
                    return true;
                }
            }

            property = default(T);

            return false;
        }

        #endregion System

        #region By Name

        /// <summary>
        /// Get the BaseProperty indexed by name
        /// </summary>
        public virtual BaseProperty this[string propertyName]
        {
            get
            {
                BaseProperty prop = null;
                if (TryGetProperty(propertyName , out prop))
                {
                    return prop;
                }

                return null;
            }
        }

        /// <summary>
        /// Get the BaseProperty indexed by propertyid
        /// </summary>
        public virtual BaseProperty this[SystemStrings propertyid]
        {
            get
            {
                BaseProperty prop = null;
                if (TryGetSystemProperty(propertyid , out prop))
                {
                    return prop;
                }

                return null;
            }
        }

        /// <summary>
        /// Try to get a BaseProperty with a certain type
        /// </summary>
        /// <param name="name">name of BaseProperty which must be found</param>
        /// <param name="property">out BaseProperty</param>
        /// <returns>success</returns>
        public virtual bool TryGetProperty(string name , out BaseProperty property)
        {
            property = null;

            if (string.IsNullOrEmpty(name))
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10020 , this);
                return false;
            }

            int propName = PropertyKey(name);
            return TryGetPropertyByID(propName , out property);
        }

        /// <summary>
        /// Try to get a BaseProperty with a certain type
        /// </summary>
        /// <param name="name">name of BaseProperty which must be found</param>
        /// <param name="targetType">Type the device must have</param>
        /// <param name="property">out BaseProperty</param>
        /// <returns>success</returns>
        protected virtual bool TryGetProperty(string name , Type targetType , out BaseProperty property)
        {
            property = null;

            // Throws NullReferenceException for a null name. The public TryGetProperty overload
            // checks with IsNullOrEmpty instead.
            if (name.Length <= 0)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10020 , this);
                return false;
            }

            bool suc = false;
            if (TryGetProperty(name , out property))
            {
                // requested type BaseObject or ModelBaseObject or subclasses -> link property required
                if (targetType.Equals(typeof(BaseClass)) || targetType.IsSubclassOf(typeof(BaseClass)))
                {
                    suc = (property is GuidProperty);
                }
                else if (targetType.Equals(typeof(object)))
                {
                    suc = true;
                }
                else
                {
                    // The check runs from the property's value type to the requested type, so
                    // asking for a derived type of the stored type passes.
                    suc = property.InternalType().IsAssignableFrom(targetType);
                }

                if (!suc)
                {
                    string m = string.Format("Type comparison failed:'{0}' {1} vs {2}'" , name , property.GetType().ToString() , targetType.ToString());
                    CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod() , 20013 , this , m);
                    property = null;
                }
            }
            return suc;
        }

        /// <summary>
        /// Tests if a Property with the given Name exists.
        /// </summary>
        /// <param name="name">Name of the Property</param>
        public virtual bool ContainsProperty(string name)
        {
            BaseProperty prop = null;
            return TryGetProperty(name , out prop);
        }
        #endregion By Name

        #endregion Property/Value access

        #region Properties

        /// <summary>
        /// Returnes all properties of an object as a CYVIVEXPropertyList
        /// </summary>
        [TypeConverter(typeof(PropertyListConverter))]
        public virtual CYVIVEXPropertyList<BaseProperty> Properties
        {
            get
            {
                CYVIVEXPropertyList<BaseProperty> props = new CYVIVEXPropertyList<BaseProperty>();
                lock (propertyLock)
                {
                    if (m_properties != null && m_properties.Count > 0)
                    {
                        props.AddRange(m_properties.Values.ToList());
                    }
                }

                return props;
            }
        }

        protected Dictionary<int , BaseProperty> PropertyDictionary
        {
            get
            {
                return m_properties;
            }
        }


        #region CachedInfos

        private class PropertyInfoKey
        {
            public string Name { get; set; }
            public Type Type { get; set; }
        }

        private class PropertyInfoKeyEqualityComparer : IEqualityComparer<PropertyInfoKey>
        {
            #region IEqualityComparer<PropertyInfoKey> Members

            public bool Equals(PropertyInfoKey x , PropertyInfoKey y)
            {
                // Null and empty names are treated as equal here. GetHashCode must agree, so the
                // two should not end up in different buckets.
                if (string.IsNullOrEmpty(x.Name))
                {
                    if (!string.IsNullOrEmpty(y.Name))
                    {
                        return false;
                    }
                }
                else
                {
                    if (!x.Name.Equals(y.Name))
                    {
                        return false;
                    }
                }

                if (x.Type == null)
                {
                    if (y.Type != null)
                    {
                        return false;
                    }
                }
                else
                {
                    if (!x.Type.Equals(y.Type))
                    {
                        return false;
                    }
                }

                return true;
            }

            public int GetHashCode(PropertyInfoKey obj)
            {
                // Throws on a null Type or Name. This is fine because GetPropertyInfo always sets
                // both.
                return (obj.Type.GetHashCode().ToString() + obj.Name).GetHashCode();
            }

            #endregion IEqualityComparer<PropertyInfoKey> Members
        }

        private bool GetPropertyInfo(string propertyName , out PropertyInfo propertyInfo)
        {
            lock (propInfoCacheLock)
            {
                Type myType = GetType();
                PropertyInfoKey key = new PropertyInfoKey()
                {
                    Name = propertyName,
                    Type = myType
                };

                if (!m_propertyInfoCache.TryGetValue(key , out propertyInfo))
                {
                    try
                    {
                        // Misses are cached as null too, so later lookups of unknown names skip
                        // reflection and fall through to the property dictionary.
                        propertyInfo = myType.GetProperty(propertyName);
                        m_propertyInfoCache.Add(key , propertyInfo);
                    }
                    catch (Exception e)
                    {
                        CYVIVEXKernel.LogException(96 , this ,e);
                        propertyInfo = null;
                    }
                }
            }

            return propertyInfo != null;
        }

        private bool GetMethodInfo(string propertyName , bool getter , out MethodInfo methodInfo)
        {
            // type of clr class deriving from this class
            Type myType = GetType();

            // method name of method to find
            String method;
            if (getter)
            {
                // Indexed values are read and written through public methods named GET_<name> and
                // SET_<name>, for example GET_Tags(int). These are looked up on every call and are
                // not cached.
                method = "GET_";
            }
            else
            {
                method = "SET_";
            }

            string tmp = string.Format("{0}{1}" , method , propertyName);

            // try to obtain method from derivate class
            try
            {
                methodInfo = myType.GetMethod(tmp);
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(97 , this , e);
                methodInfo = null;
            }

            return methodInfo != null;
        }

        #endregion CachedInfos

        #region PredefinedValues

        /// <summary>
        /// Validate a result to return. This method returns false if the validation of one object fails.
        /// </summary>
        /// <typeparam name="T">The target type to return</typeparam>
        /// <param name="resultToValidate">The object to validate.</param>
        /// <param name="propertyType">The propertytype to validate against</param>
        /// <param name="validatedResult">The output object.</param>
        private bool ValidateResult<T>(object resultToValidate, PropertyTypes propertyType , out T validatedResult)
        {
            // default case: null is set, return default value for property type
            if (resultToValidate == null)
            {
                // Null reference or Guid values count as a successful read with default(T).
                if ((propertyType == PropertyTypes.Reference)
                    || (propertyType == PropertyTypes.Guid))
                {
                    // special case: internal "TrySetValue<xxx>:Return UID" was used confusedly
                    validatedResult = default(T);
                    return true;
                }

                // default value for propertytype
                object defaultedResult = MetaProperty.DefaultValueForPropertyType(propertyType);
                // Null is accepted only when the property type's default is also null. For
                // example, a null int property with default 0 fails the read.
                if (defaultedResult == null)
                {
                    validatedResult = default(T);
                    return true;
                }
            }
            else
            {
                // type is fine, just return value
                if (resultToValidate is T)
                {
                    validatedResult = (T)resultToValidate;
                    return true;
                }

                // special case guid or nullable guid
                if ((typeof(T).IsAssignableFrom(typeof(Guid?))) || (typeof(T).IsAssignableFrom(typeof(Guid))))
                {
                    // result is guid, convert
                    if (resultToValidate is BaseClass)
                    {
                        object resultUID = ((BaseClass)resultToValidate).UID;
                        validatedResult = (T)resultUID;
                        return true;
                    }
                }
            }

            validatedResult = default(T);
            return false;

        }

        /// <summary>
        /// Tries to get the value of the given system string
        /// </summary>
        /// <typeparam name="T">The target type the result must be compatible to</typeparam>
        /// <param name="key">The property key</param>
        /// <param name="value">Out value</param>
        /// <returns>Wether the value was found and compatible</returns>
        protected virtual bool TryGetPropertyValue<T>(SystemStrings key , out T value)
        {
            return TryGetPropertyValue<T>(key, -1, out value);
        }

        /// <summary>
        /// Tries to get the value of the given system string
        /// </summary>
        /// <typeparam name="T">The target type the result must be compatible to</typeparam>
        /// <param name="key">The property key</param>
        /// <param name="index">The index of a multi property</param>
        /// <param name="value">Out value</param>
        /// <returns>Wether the value was found and compatible</returns>
        protected virtual bool TryGetPropertyValue<T>(SystemStrings key, int index, out T value)
        {
            string propertyName;
            if (Environment.TryGetSystemString(key, out propertyName))
            {
                return InternalTryGetPropertyValue<T>(propertyName, index, out value);
            }
            else
            {
                value = default(T);
                return false;
            }
        }

        /// <summary>
        /// Tries to get the value of the given property
        /// </summary>
        /// <typeparam name="T">The target type the result must be compatible to</typeparam>
        /// <param name="propertyName">The property name</param>
        /// <param name="value">Out value</param>
        /// <returns>Wether the value was found and compatible</returns>
        protected virtual bool TryGetPropertyValue<T>(string propertyName , out T value)
        {
            return InternalTryGetPropertyValue<T>(propertyName, -1, out value);
        }

        /// <summary>
        /// Tries to get the value of the given property
        /// </summary>
        /// <typeparam name="T">The target type the result must be compatible to</typeparam>
        /// <param name="propertyName">The property name</param>
        /// <param name="index">The index of a multi property</param>
        /// <param name="value">Out value</param>
        /// <returns>Wether the value was found and compatible</returns>
        protected virtual bool TryGetPropertyValue<T>(string propertyName, int index, out T value)
        {
            return InternalTryGetPropertyValue<T>(propertyName, index, out value);
        }

        /// <summary>
        /// Tries to set the value of the given system string
        /// </summary>
        /// <param name="key">The property key</param>
        /// <param name="value">value</param>
        /// <returns>Wether the value was set. If value could not be found or is not compatible the return value is false</returns>
        protected virtual bool TrySetPropertyValue<T>(SystemStrings key , T value)
        {
            return TrySetPropertyValue<T>(key, -1, value);
        }

        /// <summary>
        /// Tries to set the value at the given index of the given system string
        /// </summary>
        /// <typeparam name="T">The target type the result must be compatible to</typeparam>
        /// <param name="key">The property key</param>
        /// <param name="value">The value to set</param>
        /// <param name="index">The index to set the value to</param>
        /// <returns>Wether the value was set. If value could not be found or is not compatible the return value is false</returns>
        protected virtual bool TrySetPropertyValue<T>(SystemStrings key, int index, T value)
        {
            string propertyName;
            if (Environment.TryGetSystemString(key, out propertyName))
            {
                return InternalTrySetPropertyValue<T>(propertyName, index, value);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Tries to set the value at the given index of the given property
        /// </summary>
        /// <typeparam name="T">The target type the result must be compatible to</typeparam>
        /// <param name="propertyName">The property name</param>
        /// <param name="value">The value to set</param>
        /// <returns>Wether the value was set. If value could not be found or is not compatible the return value is false</returns>
        protected virtual bool TrySetPropertyValue<T>(string propertyName , T value)
        {
            return InternalTrySetPropertyValue<T>(propertyName, -1, value);
        }

        /// <summary>
        /// Tries to set the value at the given index of the given property
        /// </summary>
        /// <typeparam name="T">The target type the result must be compatible to</typeparam>
        /// <param name="propertyName">The property name</param>
        /// <param name="value">The value to set</param>
        /// <param name="index">The index to set the value to</param>
        /// <returns>Wether the value was set. If value could not be found or is not compatible the return value is false</returns>
        protected virtual bool TrySetPropertyValue<T>(string propertyName, int index, T value)
        {
            return InternalTrySetPropertyValue<T>(propertyName, index, value);
        }

        #endregion

        #region By Name

        /// <summary>
        /// Try to return the value of a property without knowing the type
        /// </summary>
        /// <typeparam name="T">Type of the value the method should return</typeparam>
        /// <param name="propertyName">Property name</param>
        /// <param name="value">Value of the property if exists, other none</param>
        /// <returns>true if property exists and it is possible to cast the value to the defined generic expression, otherwise false</returns>
        public virtual bool TryGetValue<T>(string propertyName , out T value)
        {
            // special handling for "NAME" - return current value instead of orginal one.
            if (typeof(T) == typeof(String) || typeof(T) == typeof(Object))
            {
                // The name comes from the Name property even when a subclass or the reflection
                // path would resolve "NAME" differently.
                if (!string.IsNullOrEmpty(propertyName) && propertyName.Equals("NAME"))
                {
                    object name = Name;
                    value = (T)name; 
                    return true;
                }
            }

            PropertyInfo pi = null;
            if (GetPropertyInfo(propertyName , out pi))
            {
                try
                {
                    // The CLR getter is used unless it is a Guid or object-reference getter that
                    // returned null. In that case, and when the getter throws, the lookup falls
                    // back to the stored property value.
                    bool isObjectReference = (pi.PropertyType.IsAssignableFrom(typeof(Guid)) || pi.PropertyType.IsAssignableFrom(typeof(BaseClass)));

                    object result = pi.GetValue(this, null);
                    if (!isObjectReference || result != null)
                    {
                        return ValidateResult(result, PropertyTypes.Undefined, out value);
                    }
                }
                catch (Exception e)
                {
                    CYVIVEXKernel.LogException(301 , this , e);
                }

                return TryGetPropertyValue<T>(propertyName , out value);
            }
            else
            {
                return TryGetPropertyValue<T>(propertyName , out value);
            }
        }

        /// <summary>
        /// Try to return the value of a property without knowing the type
        /// </summary>
        /// <typeparam name="T">Type of the value the method should return</typeparam>
        /// <param name="propertyName">Property name</param>
        /// <param name="index">Index in the property list</param>
        /// <param name="value">Value of the property if exists, other none</param>
        /// <returns>true if property exists and it is possible to cast the value to the defined generic expression, otherwise false</returns>
        public virtual bool TryGetValue<T>(string propertyName , int index , out T value)
        {
            // An index of -1 means the whole value, not an element.
            if (index == -1)
            {
                return TryGetValue<T>(propertyName , out value);
            }

            MethodInfo mi = null;

            // guid values are not read via the getter method
            bool isGuid = (typeof(T).IsAssignableFrom(typeof(Guid)));

            if (GetMethodInfo(propertyName , true , out mi) && !isGuid)
            {
                try
                {
                    object result = mi.Invoke(this , new Object[] { index });
                    return ValidateResult(result, PropertyTypes.Undefined, out value  );
                }
                catch (Exception e)
                {
                    CYVIVEXKernel.LogException(304 , this , e);
                    value = default(T);
                    return false;
                }
            }

            return TryGetPropertyValue<T>(propertyName , index , out value);
        }

        /// <summary>
        /// Try to return the value of a property without knowing the type
        /// </summary>
        /// <typeparam name="T">Type of the value the method should return</typeparam>
        /// <param name="propertyName">Property name</param>
        /// <param name="key">Key in the property list</param>
        /// <param name="value">Value of the property if exists, other none</param>
        /// <returns>true if property exists and it is possible to cast the value to the defined generic expression, otherwise false</returns>
        public virtual bool TryGetValue<T>(string propertyName , string key , out T value)
        {
            value = default(T);
            if (TryGetProperty(propertyName, out BaseProperty prop)
                && (prop.MetaProperty != null))
            {
                // Maps a named key to an element index through the meta property. An unknown key,
                // with index below 0, fails without throwing.
                int index = prop.MetaProperty.KeyIndex(key);
                if (index >= 0)
                {
                    return TryGetValue<T>(propertyName , index , out value);
                }
            }
            return false;
        }

        /// <summary>
        /// Return the value of a property without knowing the type
        /// </summary>
        /// <typeparam name="T">Type of the value the method should return</typeparam>
        /// <param name="propertyName">Property name</param>
        /// <returns>the property value</returns>
        public virtual T GetValue<T>(string propertyName)
        {
            T temp;
            if (TryGetValue<T>(propertyName , out temp))
            {
                return temp;
            }
            else
            {
                throw new KeyNotFoundException(propertyName);
            }
        }

        /// <summary>
        /// Return the value at the given index of a property without knowing the type
        /// </summary>
        /// <typeparam name="T">Type of the value the method should return</typeparam>
        /// <param name="propertyName">Property name</param>
        /// <returns>the property value</returns>
        public virtual T GetValue<T>(string propertyName , int index)
        {
            T tmp = default(T);
            if (TryGetValue(propertyName , index , out tmp))
            {
                return tmp;
            }
            else
            {
                throw new KeyNotFoundException(propertyName);
            }
        }

        /// <summary>
        /// Return the value of a property without knowing the type
        /// </summary>
        /// <typeparam name="T">Type of the value the method should return</typeparam>
        /// <param name="propertyName">Property name</param>
        /// <param name="key">Key in the property list</param>
        /// <returns>the property value</returns>
        public virtual T GetValue<T>(string propertyName , string key)
        {
            T temp;
            if (TryGetValue<T>(propertyName , key , out temp))
            {
                return temp;
            }
            else
            {
                throw new KeyNotFoundException(propertyName);
            }
        }

        /// <summary>
        /// Try to set a value for a property without knowing the type
        /// </summary>
        /// <typeparam name="T">Type of the value the method should set</typeparam>
        /// <param name="propertyName">Property name</param>
        /// <param name="value">Value to set</param>
        /// <returns>true if it was possible to set the property value</returns>
        public virtual bool TrySetValue<T>(string propertyName , T value)
        {
            bool done = false;

            // special handling for "NAME" - return current value instead of orginal one.
            if (typeof(T) == typeof(String) || typeof(T) == typeof(Object))
            {
                if (!string.IsNullOrEmpty(propertyName) && propertyName.Equals("NAME"))
                {
                    Name = value == null? null: value.ToString();
                    return true;
                }
            }

            PropertyInfo pi = null;

            if (GetPropertyInfo(propertyName , out pi))
            {
                try
                {
                    // A read-only CLR property is reported as set without being written. Callers
                    // get true even though nothing changed.
                    if (pi.CanWrite)
                    {
                        pi.SetValue(this , value , null);
                    }
                    done = true;
                }
                catch (Exception e)
                {
                    // maybe it was setting by namespaced name?
                    if (e is ArgumentException)
                    {
                        if ((value is Guid?) || (value is Guid))
                        {
                            done = TrySetPropertyValue<T>(propertyName , value);
                        }
                    }

                    if (!done)
                    {
                        CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod() , 302 , this , "TrySetValue  for objct(" + ID + "), property: " + propertyName + ": " + e.Message);
                        CYVIVEXKernel.LogException(302 , this , e);
                    }
                }
            }
            else
            {
                done = TrySetPropertyValue<T>(propertyName , value);
            }

            return done;
        }

        /// <summary>
        /// Try to set a value for a property without knowing the type
        /// </summary>
        /// <typeparam name="T">Type of the value the method should set</typeparam>
        /// <param name="propertyName">Property name</param>
        /// <param name="index">Index in the property list</param>
        /// <param name="value">Value to set</param>
        /// <returns>true if it was possible to set the property value</returns>
        public virtual bool TrySetValue<T>(string propertyName , int index , T value)
        {
            // is array property requested
            if (index == -1)
            {
                return TrySetValue<T>(propertyName , value);
            }

            bool done = false;
            MethodInfo mi = null;
            if (GetMethodInfo(propertyName , false , out mi))
            {
                try
                {
                    mi.Invoke(this , new Object[] { index, value });
                    done = true;
                }
                catch (Exception e)
                {
                    if (e is ArgumentException)
                    {
                        if ((value is Guid?) || (value is Guid))
                        {
                            done = TrySetPropertyValue<T>(propertyName , index , value);
                        }
                    }

                    if (!done)
                    {
                        CYVIVEXKernel.LogException(303 , this , e);
                    }
                }
            }
            else
            {
                done = TrySetPropertyValue(propertyName , index , value);
            }

            return done;
        }

        /// <summary>
        /// Try to set a value for a property without knowing the type
        /// </summary>
        /// <typeparam name="T">Type of the value the method should set</typeparam>
        /// <param name="propertyName">Property name</param>
        /// <param name="key">Key in the property list</param>
        /// <param name="value">Value to set</param>
        /// <returns>true if it was possible to set the property value</returns>
        public virtual bool TrySetValue<T>(string propertyName , string key , T value)
        {
            BaseProperty prop;
            if (TryGetProperty(propertyName, out prop)
                && (prop.MetaProperty != null))
            {
                int index = prop.MetaProperty.KeyIndex(key);
                if (index >= 0)
                {
                    return TrySetValue(propertyName , index , value);
                }
            }
            return false;
        }

        /// <summary>
        /// Set a value for a property without knowing the type
        /// </summary>
        /// <typeparam name="T">Type of the value the method should set</typeparam>
        /// <param name="propertyName">Property name</param>
        /// <param name="value">Value to set</param>
        public virtual void SetValue<T>(string propertyName , T value)
        {
            if (!TrySetValue<T>(propertyName , value))
            {
                throw new KeyNotFoundException(propertyName);
            }
        }

        /// <summary>
        /// Set a value at the given index for a property without knowing the type
        /// </summary>
        /// <typeparam name="T">Type of the value the method should set</typeparam>
        /// <param name="propertyName">Property name</param>
        /// <param name="index">Index in the property list</param>
        /// <param name="value">Value to set</param>
        public virtual void SetValue<T>(string propertyName , int index , T value)
        {
            if (!TrySetValue(propertyName , index , value))
            {
                throw new KeyNotFoundException(propertyName);
            }
        }

        /// <summary>
        /// Set a value for a property without knowing the type
        /// </summary>
        /// <typeparam name="T">Type of the value the method should set</typeparam>
        /// <param name="propertyName">Property name</param>
        /// <param name="key">Key in the property list</param>
        /// <param name="value">Value to set</param>
        public virtual void SetValue<T>(string propertyName , string key , T value)
        {
            if (!TrySetValue(propertyName , key , value))
            {
                throw new KeyNotFoundException();
            }
        }
        #endregion By Name

        #region By SystemStrings

        /// <summary>
        /// Try to return the value of a system property without knowing the type
        /// </summary>
        /// <typeparam name="T">Type of the value the method should return</typeparam>
        /// <param name="propertyID">Property Id</param>
        /// <param name="value">Value of the property if exists, other none</param>
        /// <returns>true if property exists and it is possible to cast the value to the defined generic expression, otherwise false</returns>
        public virtual bool TryGetValue<T>(SystemStrings propertyID , out T value)
        {
            return TryGetValue<T>(propertyID, -1, out value);
        }

        /// <summary>
        /// Try to return the value of a system property without knowing the type
        /// </summary>
        /// <typeparam name="T">Type of the value the method should return</typeparam>
        /// <param name="propertyID">Property Id</param>
        /// <param name="index">Index in the property list</param>
        /// <param name="value">Value of the property if exists, other none</param>
        /// <returns>true if property exists and it is possible to cast the value to the defined generic expression, otherwise false</returns>
        public virtual bool TryGetValue<T>(SystemStrings propertyID, int index, out T value)
        {
            value = default(T);
            return Environment.TryGetSystemString(propertyID, out string propertyName) && TryGetValue<T>(propertyName, index, out value);
        }

        /// <summary>
        /// Try to set a system value for a property without knowing the type
        /// </summary>
        /// <typeparam name="T">Type of the value the method should set</typeparam>
        /// <param name="propertyid">Property id</param>
        /// <param name="value">Value to set</param>
        /// <returns>true if it was possible to set the property value</returns>
        public virtual bool TrySetValue<T>(SystemStrings propertyID, T value)
        {
            return TrySetValue<T>(propertyID, -1, value);
        }

        /// <summary>
        /// Try to set a system value for a property without knowing the type
        /// </summary>
        /// <typeparam name="T">Type of the value the method should set</typeparam>
        /// <param name="propertyid">Property id</param>
        /// <param name="index">Index in the property list</param>
        /// <param name="value">Value to set</param>
        /// <returns>true if it was possible to set the property value</returns>
        public virtual bool TrySetValue<T>(SystemStrings propertyID, int index, T value)
        {
            return Environment.TryGetSystemString(propertyID , out string propertyName) && TrySetValue<T>(propertyName, index, value);
        }

        #endregion

        #endregion Property/Value access

        #region DisplayStrings

        /// <summary>
        /// returns the Display String of the object.
        /// </summary>
        [PropertyCustomizing(true)]
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual string DisplayString
        {
            get
            {
                // The first two calls are wrapped in try so exceptions are swallowed. The final
                // format call is unguarded and still throws if either item throws.
                try { DisplayStringItem(DISPLAYSTRING_PRIO_HIGH); }
                catch (Exception) { }

                try { DisplayStringItem(DISPLAYSTRING_PRIO_LOW); } catch (Exception) { }

                // Gives "Description (Name)". For example, "Pump (P-101)". With both empty it
                // trims to "()".
                return string.Format("{0} ({1})" , DisplayStringItem(DISPLAYSTRING_PRIO_HIGH) , DisplayStringItem(DISPLAYSTRING_PRIO_LOW)).Trim();
            }
        }

        /// <summary>
        /// Return the number of display strings available
        /// </summary>
        [MethodCustomizing(true)]
        public virtual int NumberOfDisplayStrings()
        {
            return NUMBER_OF_DISPLAYSTRINGS;
        }

        /// <summary>
        /// return the display string at the index
        /// </summary>
        /// <param name="priorityIndex">the index</param>
        /// <returns>display string or ""</returns>
        [MethodCustomizing(true)]
        public virtual string DisplayStringItem(int priorityIndex)
        {
            switch (priorityIndex)
            {
                case DISPLAYSTRING_PRIO_HIGH: return Description;
                case DISPLAYSTRING_PRIO_LOW: return Name;
            }
            return "";
        }
        /// <summary>
        /// return the defined format string
        /// </summary>
        [PropertyCustomizing(true)]
        public virtual string[] DisplayStrings
        {
            get
            {
                string[] displayStrings = new string[NumberOfDisplayStrings()];

                for (int i = 0; i < displayStrings.Length; i++)
                {
                    displayStrings[i] = DisplayStringItem(i);
                }

                return displayStrings;
            }
        }
        #endregion DisplayStrings

        #region Links

        /// <summary>
        /// Returns the object assiociated with the reference.
        /// </summary>
        /// <param name="referenceID">The name of the reference property containing the object.</param>
        /// <returns>The assiociated object.</returns>
        public virtual BaseClass GetLinkedObject(SystemStrings referenceID)
        {
            if (Environment == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10047 , this);
                return null;
            }

            BaseProperty prop = null;
            if (TryGetSystemProperty(referenceID , out prop))
            {
                if (prop is GuidProperty)
                {
                    // The create session is resolved through the session meta class explicitly.
                    // Other system links use the property's own linked object.
                    if (referenceID.Equals(SystemStrings.CREATESESSION))
                    {
                        return ((GuidProperty)prop).GetLinkedObject(CYVIVEXSession.SystemMetaClass(Environment));
                    }
                    else
                    {
                        return ((GuidProperty)prop).LinkedObject;
                    }
                }
                else
                {
                    CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod() , 20039 , this , "referenceID=" + referenceID.ToString());
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the object assiociated with the reference.
        /// </summary>
        /// <param name="referenceID">The name of the reference property containing the object.</param>
        /// <returns>The assiociated object.</returns>
        public virtual BaseClass GetLinkedObject(string referenceID)
        {
            if (string.IsNullOrEmpty(referenceID))
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10012 , this);
                return null;
            }

            // is valid?
            PropertyInfo pi = null;
            if (GetPropertyInfo(referenceID , out pi))
            {
                try
                {
                    // A CLR property with this name takes priority over the stored link. Its value
                    // is cast with as, so a non-BaseClass value gives null with no fallback.
                    BaseClass p = pi.GetValue(this , null) as BaseClass;
                    return p;
                }
                catch (Exception e)
                {
                    CYVIVEXKernel.LogException(5220 , this , e);
                }
            }

            // prop hart verdrahtet?
            BaseClass bhvObj;
            if(TryGetLinkedObject(referenceID, out bhvObj))
            {
                return bhvObj;
            }

            // else nix da!
            return null;
        }

        protected bool TryGetLinkedObject<T>(string propertyName, out T linkedObject)
            where T : BaseClass
        {
            linkedObject = default(T);

            // prop hart verdrahtet?
            if (!string.IsNullOrEmpty(propertyName)
                && TryGetProperty(propertyName, out BaseProperty prop))
            {
                if (prop is GuidProperty)
                {
                    // prop hat eine StoredLib-ObjektReferenz
                    BaseClass bhvObj = ((GuidProperty)prop).LinkedObject;
                    if (bhvObj != null)
                    {
                        T bhvStoredLibObj = bhvObj as T;
                        if(bhvStoredLibObj != null)
                        {
                            linkedObject = bhvStoredLibObj;
                            return true;
                        }
                    }                    
                }
                else
                {
                    CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20039, this, "referenceID=" + propertyName);
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the assiociated object for the reference.
        /// </summary>
        /// <param name="referenceID">The name of the reference property containing the object.</param>
        /// <param name="refObject">The object to set.</param>
        public virtual void SetLinkedObject(SystemStrings referenceID , BaseClass refObject)
        {
            if (Environment == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10048 , this);
                return;
            }

            BaseProperty prop = null;
            if (TryGetSystemProperty(referenceID , out prop))
            {
                if (prop is ReferenceProperty)
                {
                    ((ReferenceProperty)prop).LinkedObject = refObject;
                }
                else if (prop is GuidProperty)
                {
                    ((GuidProperty)prop).LinkedObject = refObject;
                }
                else
                {
                    CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10052 , this);
                }
            }
        }

        /// <summary>
        /// Sets the assiociated object for the reference.
        /// </summary>
        /// <param name="referenceID">The name of the reference property containing the object.</param>
        /// <param name="refObject">The object to set.</param>
        public virtual void SetLinkedObject(string referenceID , BaseClass refObject)
        {
            if (string.IsNullOrEmpty(referenceID))
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10013 , this);
                return;
            }

            PropertyInfo pi = null;
            if (GetPropertyInfo(referenceID , out pi))
            {
                try
                {
                    pi.SetValue(this , refObject);
                }
                catch (Exception e)
                {
                    CYVIVEXKernel.LogException(5221 , this , e);
                }
            }
            else TrySetLinkedObject(referenceID, refObject);
        }

        protected bool TrySetLinkedObject<T>(string propertyName, T linkedObject)
            where T : BaseClass
        {
            // write protected check?
            if (Locked)
            {
                throw new InvalidOperationException();
            }

            // prop hart verdrahtet?
            if (TryGetProperty(propertyName, out BaseProperty prop))
            {
                if (prop is ReferenceProperty)
                {
                    // prop hat eine unspezifische Referenz
                    ((ReferenceProperty)prop).LinkedObject = linkedObject;
                    return true;
                }
                else if (prop is GuidProperty)
                {
                    // prop hat eine StoredLib-ObjektReferenz
                    ((GuidProperty)prop).LinkedObject = linkedObject;
                    return true;
                }
                else
                {
                    CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10040, this);
                }
            }

            // else nix da!
            return false;
        }

        #endregion Links

        #region ReferencedBy
        /// <summary>
        /// Return all all referenced by objects based on a meta class and a referenceProperty key
        /// </summary>
        /// <param name="mClass">The meta class to search for.</param>
        /// <returns>Detected objects</returns>
        public virtual CYVIVEXClassList<BaseClass> ReferencedByObjects(MetaClass mClass)
        {
            if (mClass == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10042 , this);
                return null;
            }
            CYVIVEXClassList<MetaProperty> mpList = mClass.AllMetaProperties;

            List<String> refPropKeys = new List<string>();
            foreach (MetaProperty mp in mpList)
            {
                // Address all object references, but exclude the creation session, as any CreateSession that references the current object can not be the current object :-)
                if (mp.PropertyType == Kernel.PropertyTypes.Reference && mp.Name != "CREATESESSION")
                {
                    // Anyways, only check if the referencing metaClass' references are of interest
                    if ((mp.MetaReference == null) || (MetaClass == null) || (MetaClass.IsDerivateOf(mp.MetaReference.TargetMetaClass)))
                    {
                        refPropKeys.Add(mp.Name);
                    }
                }
            }

            if (refPropKeys.Count > 0)
            {
                // Returns null when the class has no matching reference properties. The other
                // overload returns an empty list in the same case.
                return ReferencedByObjects(mClass, refPropKeys.ToArray());
            }
            return null;
        }

        /// <summary>
        /// Return all all referenced by objects based on a meta class and a list of referenceProperty keys
        /// </summary>
        /// <param name="mClass">The meta class to search for.</param>
        /// <param name="refPropertyNames">a list of reference properties to search</param>
        /// <returns>Detected objects</returns>
        public virtual CYVIVEXClassList<BaseClass> ReferencedByObjects(MetaClass mClass, String[] refPropertyNames)
        {
            if (mClass != null && refPropertyNames != null)
            {
                MetaClass queryClass = Query.SystemMetaClass(Environment);
                if (queryClass != null)
                {
                    Query query = (Query)queryClass.CreateTemporaryInstance();
                    if (query != null)
                    {
                        query.FilterClass = mClass;

                        foreach (string propName in refPropertyNames)
                        {
                            // One filter per property name. Whether the filters combine with AND
                            // or OR is decided by the Query, not here.
                            query.AddPropertyFilter(false, propName, UID, false, "=", false);
                        }
                        if (query.SearchCriteria().Count > 0)
                        {
                            return query.Evaluate();
                        }
                    }
                }
            }

            return new CYVIVEXClassList<BaseClass>();
        }

        #endregion ReferencedBy

        #region Attributes

        /// <summary>
        /// Tests if the Attribute dictionary was initalized.
        /// </summary>
        /// <returns>The result of the test.</returns>
        protected virtual bool AttributesInitialized()
        {
            return m_attributes != null;
        }

        /// <summary>
        /// Initalizes the Attribute dictionary.
        /// </summary>
        protected virtual void InitializeAttributes()
        {
            m_attributes = new Dictionary<String, CYVIVEXAttribute>();

            // now poll, let's see ...
            InitializeAttributes(LoadAttributes());
        }

        internal virtual void RemoveAttributes()
        {
            lock (attributeLock)
            { 
                m_attributes = null;
            }
        }

        /// <summary>
        /// Initalizes the Attribute dictionary.
        /// </summary>
        /// <param name="attribs">The Attribute list for initalization.</param>
        internal virtual void InitializeAttributes(CYVIVEXClassList<CYVIVEXAttribute> attribs)
        {
            lock (attributeLock)
            {
                if (m_attributes == null)
                {
                    m_attributes = new Dictionary<String, CYVIVEXAttribute>();
                }

                if (attribs != null)
                {
                    // Attribute in das Dictionary eintragen
                    foreach (CYVIVEXAttribute attrib in attribs)
                    {
                        // Nameless attributes are dropped. For duplicate names the first one wins.
                        if (!string.IsNullOrEmpty(attrib.Name) && !m_attributes.ContainsKey(attrib.Name))
                        {
                            m_attributes.Add(attrib.Name, attrib);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Creates an single uncoupled instance of an attribute
        /// </summary>
        /// <param name="propertyName">The name of the attribute</param>
        /// <returns>CYVIVEXAttribute or null</returns>
        internal virtual CYVIVEXAttribute CreateAttributeInstance(string propertyName)
        {
            CYVIVEXAttribute atr = null;

            BaseProperty prop;
            var key = PropertyKey(propertyName);
            if (TryGetPropertyByID(key, out prop))
            {
                // it's a coupled Attribut
                if ((prop.MetaProperty != null) && (prop.MetaProperty.MetaAttribute != null))
                {
                    atr = CreateAttributeInstance(prop.MetaProperty, key);
                }
            }
            else
            {
                // it may be an independent attribute
                atr = CreateIndependentAttrbute(propertyName, key);
            }

            if (atr != null)
            {
                // This writes to m_attributes without taking attributeLock. Only
                // TryGetOrCreateAttribute, which holds the lock and has already initialized the
                // dictionary, calls it. Any other caller could hit a null dictionary.
                m_attributes.Add(propertyName, atr);
            }

            return atr;
        }

        private CYVIVEXAttribute CreateIndependentAttrbute(string propertyName, int propertyKey)
        {
            // search for Metaproperty in the directory of MetaObjects
            BaseClass bc;
            string nameName;
            if (Environment.TryGetSystemObject(SystemObjects.METAPROPERTY, out bc) && (bc is MetaClass) && Environment.TryGetSystemString(SystemStrings.NAME, out nameName))
            {
                Query q = Query.CreateTemporaryInstance(Environment, (MetaClass)bc);
                q.AddSearchCriterion(nameName, -1, propertyName, QuerySearchItemOperator.Equals, true);
                CYVIVEXClassList<BaseClass> listMetaProp = q.Evaluate();

                if (listMetaProp != null)
                {
                    // Every meta property whose NAME matches is tried in query order. The first
                    // one that produces an attribute wins.
                    foreach (MetaProperty mp in listMetaProp.OfType<MetaProperty>())
                    {
                        // let any meta property create its attribute result
                        CYVIVEXAttribute atr = CreateAttributeInstance(mp, propertyKey);
                        if (atr != null)
                        {
                            return atr;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Tries to get an attribute instance with the given property name from the attribute list.If the attribute is not present in the list,
        /// it will be NOT created
        /// </summary>
        /// <param name="propertyName">The name of the attribute</param>
        /// <returns>out Attribute</returns>
        internal protected virtual bool TryGetAttribute(string propertyName, out CYVIVEXAttribute attribute, bool onlyLoaded = false)
        {
            attribute = null;

            lock (attributeLock)
            { 
                // With onlyLoaded, the lookup never triggers loading and fails when the attributes
                // are not loaded yet.
                if (!AttributesInitialized() && !onlyLoaded)
                {
                    InitializeAttributes();
                }

                if (m_attributes?.TryGetValue(propertyName, out attribute) == true)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tries to get an attribute instance with the given property name from the attribute list. If the attribute is not present in the list,
        /// it will be created
        /// </summary>
        /// <param name="propertyName">The name of the attribute</param>
        /// <returns>out Attribute</returns>
        internal protected virtual bool TryGetOrCreateAttribute(string propertyName, out CYVIVEXAttribute attribute)
        {
            attribute = null;

            lock (attributeLock)
            {
                if (!AttributesInitialized())
                {
                    InitializeAttributes();
                }

                // try to detect the attribute
                if (!m_attributes.TryGetValue(propertyName, out attribute))
                {
                    attribute = CreateAttributeInstance(propertyName);
                }
            }

            return attribute != null;
        }

        /// <summary>
        /// Returns the list of Attribute objects.
        /// </summary>
        /// <returns>The list of Attribute objects.</returns>
        internal virtual CYVIVEXClassList<CYVIVEXAttribute> Attributes()
        {
            // Not under attributeLock. A concurrent RemoveAttributes between the initialization
            // and the read can leave m_attributes null.
            if (!AttributesInitialized())
            {
                InitializeAttributes();
            }

            CYVIVEXClassList<CYVIVEXAttribute> attribs = new CYVIVEXClassList<CYVIVEXAttribute>();
            attribs.AddRange(m_attributes.Values);

            return attribs;
        }

        internal virtual CYVIVEXClassList<CYVIVEXAttribute> CurrentlyLoadedAttributes()
        {
            CYVIVEXClassList<CYVIVEXAttribute> attribs = new CYVIVEXClassList<CYVIVEXAttribute>();
            if (AttributesInitialized())
            {
                attribs.AddRange(m_attributes.Values);
            }

            return attribs;
        }
        #endregion Attributes

        #region Copy

        /// <summary>
        /// Creates a deep copy of an object. 
        /// Beware, you have to create this method for each class you derive from BaseClass !
        /// </summary>
        public virtual BaseClass Copy()
        {
            return Copy(false);
        }

        /// <summary>
        /// Creates a deep copy of an object. 
        /// Beware, you have to create this method for each class you derive from BaseClass !
        /// </summary>
        public virtual BaseClass Copy(bool writeProtected)
        {
            // The base class cannot copy itself and returns null. Each derived type must override
            // this to support Copy.
            return null;
        }

        /// <summary>
        /// Creates a shallow copy of an object. 
        /// Beware, you have to create this method for each class you derive from BaseClass !
        /// </summary>
        public virtual BaseClass ShallowCopy()
        {
            return ShallowCopy(false);
        }

        /// <summary>
        /// Creates a shallow copy of an object. 
        /// Beware, you have to create this method for each class you derive from BaseClass !
        /// </summary>
        public virtual BaseClass ShallowCopy(bool writeProtected)
        {
            return null;
        }
        #endregion Copy 

        #region NotDocumented

        /// <summary>
        /// Sets the object to be read-only
        /// </summary>
        [ReadOnly(true)]
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual bool Locked
        {
            get { return m_writeProtected; }
            set
            {
                // Locking is one-way. Unlocking a locked object raises an assertion and throws.
                // Assigning false to an unlocked object leaves it unlocked.
                if ((value == false) && (m_writeProtected == true))
                {
                    CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10014 , this);
                    throw new System.InvalidOperationException();
                }
                m_writeProtected = value;
            }
        }

        public virtual bool Enabled
        {
            get { return !Locked; }
        }

        /// <summary>
        /// Indicates if the content is valid. The content will be invalidated after a validation exception!
        /// </summary>
        public virtual bool ValidContent
        {
            get { return !m_invalidContent; }
        }

        /// <summary>
        /// Set content is not valid
        /// </summary>
        internal virtual void SetContentInvalid()
        {
            m_invalidContent = true;
            // Invalid content blocks every later save, through ValidContent in SaveAllowed. The
            // instance also leaves the pool so it is not handed out again.
            Environment.CYVIVEXDataFactory().DeRegisterInstance(this , false);
            InternalContentInvalidated();
        }

        /// <summary>
        /// Retrieves the clone source
        /// </summary>
        internal BaseClass CloneSource { get; private set; }

        /// <summary>
        /// Sets the clone source
        /// </summary>
        internal virtual void SetCloneSource(BaseClass cloneSource)
        {
            if (CloneSource != null)
            {
                throw new Exception("Clone Source is set already!");
            }

            // The source is locked permanently. The clone takes over its values, creation time,
            // version and create session, and becomes the pooled instance once it is saved, in
            // OnSaved.
            CloneSource = cloneSource ?? throw new ArgumentNullException("Clone Source must not be null");
            CloneSource.Locked = true;

            // copy all property values over to provide compat with hashing, etc.
            foreach (BaseProperty myProp in Properties)
            {
                if (CloneSource.TryGetProperty(myProp.Name, out BaseProperty sourceProp))
                {
                    // Copying by name means properties that exist only on the clone keep their own
                    // initial values.
                    sourceProp.CopyTo(myProp, false);
                }
            }

            // set createtimestamp of new object to match origin
            if (TryGetSystemProperty(SystemStrings.CTS , typeof(Property<DateTime>) , out BaseProperty prop))
            {
                ((Property<DateTime>)prop).Value = CloneSource.CreationTimeStamp;
            }

            // set version of origin
            Version = CloneSource.Version;

            // set create session of origin
            SetLinkedObject(SystemStrings.CREATESESSION , CloneSource.CreateSession);

            // not a new instance
            IsNewInstance = false;
        }

        #endregion NotDocumented

        #region Display

        /// <summary>
        /// Set default display metaclass instance. If OwnDisplayData exists, the instance will be returned
        /// </summary>
        /// <returns></returns>
        public CYVIVEX.Display.DisplayData GetOrCreateOwnDisplayData(string prefix = DISPLAY_DATA_PREFIX)
        {
            CYVIVEX.Display.DisplayData data = OwnDisplayData;

            // no instance attached, create new!
            if (data == null)
            {
                // system objects cannot be stored, as they are not in pool/datafactory
                BaseProperty prop = null;
                if (TryGetSystemProperty(SystemStrings.DISPLAYOBJECT, typeof(Property<Guid?>), out prop))
                {
                    MetaClass mc = null;

                    // derive from mc
                    if (this is MetaClass)
                    {
                        mc = ((MetaClass)this).DefaultDisplayObjectMetaClass;
                    }
                    else
                    {
                        // derive from mcInstance
                        mc = MetaClass.DefaultDisplayObjectMetaClass;
                    }

                    if (mc != null)
                    {
                        // create new instance for class
                        data = mc.CreateNewInstance(null, true) as CYVIVEX.Display.DisplayData;

                        // set name
                        data.Name = prefix + Name;

                        // inherit from owner, this is needed for rendering context
                        data.Namespace = this.Namespace;

                        // set new instance as dispalydata
                        OwnDisplayData = data;
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Gets or optional sets displaying information
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual CYVIVEX.Display.DisplayData OwnDisplayData
        {
            get
            {
                BaseProperty prop = null;
                if (TryGetSystemProperty(SystemStrings.DISPLAYOBJECT, typeof(Property<Guid?>), out prop))
                {
                    BaseClass instance = ((GuidProperty)prop).GetLinkedObject(CYVIVEX.Display.DisplayData.SystemMetaClass(Environment));
                    if ((instance != null) && (instance is CYVIVEX.Display.DisplayData))
                    {
                        return (CYVIVEX.Display.DisplayData)instance;
                    }
                }
                return null;
            }
            set
            {
                BaseProperty prop = null;
                if (TryGetSystemProperty(SystemStrings.DISPLAYOBJECT, typeof(Property<Guid?>), out prop))
                {
                    ((Property<Guid?>)prop).LinkedObject = value;
                }
            }
        }

        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual CYVIVEX.Display.DisplayData DisplayData
        {
            get
            {
                return OwnDisplayData;
            }
            set
            {
                OwnDisplayData = value;
            }
        }
        #endregion

        #region Rules

        protected virtual List<IRule> ActiveRules
        {
            get
            {
                List<IRule> activeRules = new List<IRule>();

                // add all non-meta rules
                if (MetaClass != null)
                {
                    foreach (IRule rule in MetaClass.AllRules)
                    {
                        if (rule != null && !rule.IsMetaRule)
                        {
                            activeRules.Add(rule);
                        }
                    }
                }

                return activeRules;
            }
        }

        protected virtual List<IRule> ActiveSystemRules
        {
            get
            {
                List<IRule> activeRules = new List<IRule>();

                //Add active rules set in MetaClass
                foreach (IRule rule in ActiveRules)
                {
                    if (rule != null && rule.IsSystemRule)
                    {
                        activeRules.Add(rule);
                    }
                }

                return activeRules;
            }
        }

        /// <summary>
        /// This method tests if the object content is valid. 
        /// </summary>
        /// <returns>The result of the test.</returns>
        public virtual bool IsValid()
        {
            CYVIVEXClassList<RuleItem> tmp = null;
            return IsValid(out tmp);
        }

        /// <summary>
        /// This method tests if the object content is valid. The RuleItems detect the invalid attributes.
        /// </summary>
        /// <param name="violations">Returns the RuleItems detect the invalid properties and attributes.</param>
        /// <returns>The result of the test.</returns>
        public virtual bool IsValid(out CYVIVEXClassList<RuleItem> violations)
        {
            return CheckValidity(ActiveRules , out violations);
        }

        protected virtual bool IsSystemValid()
        {
            // System objects and environments with system rule checks turned off always pass.
            if (!IsSystemObject && Environment.PerformSystemRuleChecks)
            {
                CYVIVEXClassList<RuleItem> temp = null;
                return IsSystemValid(out temp);
            }

            return true;
        }
        protected virtual bool IsSystemValid(out CYVIVEXClassList<RuleItem> violations)
        {
            return CheckValidity(ActiveSystemRules , out violations);
        }

        /// <summary>
        /// Checks the validity of all given rules
        /// </summary>
        /// <param name="rules">List of rules for validation</param>
        /// <returns>Result of validation</returns>
        protected virtual bool CheckValidity(List<IRule> rules , out CYVIVEXClassList<RuleItem> violations)
        {
            bool valid = true;

            violations = new CYVIVEXClassList<RuleItem>();

            try
            {
                // p is only created if performance tracking is active
                PerformanceTracker.PerformanceEntry p = null;
                if (PerformanceTracker.Instance.Track)
                {
                    p = PerformanceTracker.Instance.CreatePerformanceEntry("RuleCheck" , Name);
                    p.StartTracking();
                }

                // check validity, collect violations
                if (rules != null)
                {
                    // Every rule is evaluated, even after one has failed, so the caller gets the
                    // full list of violations.
                    foreach (IRule rule in rules)
                    {
                        CYVIVEXClassList<RuleItem> ruleViolations = null;
                        if (!rule.IsFullfilled(this , out ruleViolations))
                        {
                            valid = false;
                            violations.AddRange(ruleViolations);
                        }
                    }
                }

                if (p != null) p.FinishTracking();
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(8 , this , e);
                // A rule that throws makes the object invalid. Violations collected before the
                // exception are kept.
                valid = false;
            }

            return valid;
        }
        #endregion Rules

        #region Environment

        /// <summary>
        /// Reurns the part of the GUID indecating the MetaClass of the object
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual Guid ClassID
        {
            get
            {
                Guid? metaClassId = GetMetaClassId();

                // The stored class id takes priority, which avoids resolving the MetaClass when it
                // is not needed.
                if (metaClassId != null)
                {
                    return (Guid)metaClassId;
                }

                if (MetaClass == null)
                {
                    CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10041 , this);
                    return Guid.Empty;
                }

                return MetaClass.UID;
            }
        }

        protected void SetEnvironment(CYVIVEXEnvironment environment)
        {
            m_environment = environment;
        }

        /// <summary>
        /// Returns the environment of an object.
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual CYVIVEXEnvironment Environment
        {
            get
            {
                return m_environment;
            }
        }

        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual bool RecordUpdateAllowed
        {
            get { return Enabled; }
        }
        #endregion Environment

        #region Initialize

        /// <summary>
        /// Initializes the CYVIVEX object. The preserveChanges parameter indicates whether the method preserves changed Properties by examining
        /// the Changed/Unchanged flag or if all Properties will be replaced.
        /// </summary>
        /// <param name="environment">The CYVIVEX environment instance.</param>
        /// <param name="id">The instance id.</param>
        /// <param name="metaClass">The MetaClass instance.</param>
        /// <param name="properties">The property list.</param>
        /// <param name="preserveChanges">Indicates whether to preserve changed properties.</param>
        /// <returns>The result of the initialization.</returns>
        public virtual bool Initialize(CYVIVEXEnvironment environment , Guid id , MetaClass metaClass , CYVIVEXPropertyList<BaseProperty> properties , bool preserveChanges = true)
        {
            if (environment == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10009 , this);
                return false;
            }

            // neuer Check: Wenn einbObjekt existierende UID hat, darf id nicht empty sein und muss gleich  UID
            if (!UID.Equals(Guid.Empty))
            {
                if (!UID.Equals(id) && !id.Equals(Guid.Empty))
                {
                    CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10006 , this);
                    return false;
                }
            }

            // Check: Wenn UID empty sein identifier muss gültig sein.
            if (UID.Equals(Guid.Empty) && id.Equals(Guid.Empty))
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10007 , this);
                return false;
            }
            bool success = false;

            try
            {
                lock (propertyLock)
                {
                    m_environment = environment;

                    // Setzen wenn nicht Empty.
                    if (!id.Equals(Guid.Empty))
                    {
                        m_id = id;
                    }

                    // Setzen.
                    m_metaClass = metaClass;

                    // With preserveChanges, properties that were edited and are unsaved survive
                    // the reload. Only their origin values are updated.
                    if (!preserveChanges)
                    {
                        m_properties.Clear();
                    }

                    InitializeAndAddProperties(properties , preserveChanges);

                    Initialized = true;
                    success = true;

                }//end lock
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(0 , this , e);
            }

            if (success)
            {
                // New instances raise Created. Loaded ones raise InitializeCompleted. The events
                // fire outside propertyLock.
                if (!IsNewInstance)
                {
                    InternalOnInitializeCompleted();
                }
                else
                {
                    InternalOnCreated();
                }
            }
            else
            {
                InternalOnInitializeFailed();
            }

            return success;
        }

        /// <summary>
        /// Initializes the property dictionary from the property list. The preserveChanges parameter indicates whether the method preserves changed Properties by examining
        /// the Changed/Unchanged flag or if all Properties will be replaced.
        /// </summary>
        /// <param name="properties">The property list.</param>
        /// <param name="preserveChanges">Indicates whether to preserve changed properties.</param>
        protected void InitializeAndAddProperties(CYVIVEXPropertyList<BaseProperty> properties , bool preserveChanges)
        {
            // Hinzugefügte Properties neu setzen.
            if (properties != null)
            {
                foreach (BaseProperty property in properties)
                {
                    InitializeAndAddProperty(preserveChanges , property);
                }
            }
        }

        protected void InitializeAndAddProperty(bool preserveChanges , BaseProperty property)
        {
            if (property.InitModeActive)
            {
                property.CloseInitMode();
            }

            // Änderungen für vorhandene Properties mit Änderungsflags beachten.
            int n = PropertyKey(property.Name);

            // A property that already belongs to another object is refused. Properties cannot be
            // shared between instances.
            if (property.Owner == null)
            {
                // Vorhandene Property aus der Collection entfernen falls möglich.
                bool bDoInsert = true;
                BaseProperty currentProperty;
                if (m_properties.TryGetValue(n, out currentProperty))
                {
                    // Saved properties are replaced by the incoming one. Unsaved ones keep the
                    // user's edit and take in only the new origin value.
                    if (currentProperty.IsSaved() || !preserveChanges)
                    {
                        m_properties.Remove(n);
                    }
                    else
                    {
                        currentProperty.UpdateOriginValue(property);
                        bDoInsert = false;
                    }
                }

                // Owner setzen und Property ingorieren falls sie Änderungen enthält.
                if (bDoInsert)
                {
                    property.Owner = this;
                    m_properties.Add(n, property);
                }
            }
            else
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10008 , this);
            }
        }

        /// <summary>
        /// Initializes the property dictionary from the property list. The preserveChanges parameter indicates whether the method preserves changed Properties by examining
        /// the Changed/Unchanged flag or if all Properties will be replaced.
        /// </summary>
        /// <param name="environment">The CYVIVEX environment instance.</param>
        /// <param name="metaClass">The MetaClass instance.</param>
        /// <param name="properties">The property list.</param>
        /// <param name="preserveChanges">Indicates whether to preserve changed properties.</param>
        /// <returns>The result of the initialization.</returns>
        public virtual bool Initialize(CYVIVEXEnvironment environment , MetaClass metaClass , CYVIVEXPropertyList<BaseProperty> properties , bool preserveChanges = true)
        {
            return Initialize(environment , Guid.Empty , metaClass , properties , preserveChanges);
        }

        /// <summary>
        /// Initialize object according to a metaclass definition
        /// </summary>
        /// <param name="environment">cyvivex environment</param>
        /// <param name="mClass">meta class</param>
        /// <returns>success</returns>
        public virtual bool InitializeAsNew(CYVIVEXEnvironment environment , MetaClass mClass)
        {
            if (environment == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10315 , this);
                return false;
            }

            if (mClass == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10316 , this);
                return false;
            }

            CreateNewID();

            // add props -- do not initialize ready properties!
            CYVIVEXPropertyList<BaseProperty> properties = new CYVIVEXPropertyList<BaseProperty>();
            // The false flag leaves the properties in init mode, so their first access triggers
            // FillUnloadedProperties.
            properties.AddRange(mClass.CreateAllProperties(false));

            // Set before Initialize so that Initialize raises Created rather than
            // InitializeCompleted.
            IsNewInstance = true;

            if (Initialize(environment , mClass , properties))
            {
                return true;
            }

            return false;
        }

        #endregion Initialize

        #region Reload / Dispose
        /// <summary>
        /// Attempts to fills unloaded properties
        /// </summary>
        protected virtual void FillUnloadedProperties()
        {
            // Init mode is closed only after the data factory reports that the unloaded properties
            // were filled. Otherwise every later access would trigger the load again.
            if (Environment?.CYVIVEXDataFactory()?.InitializeUnloadedProperties(this) == true)
            {
                Properties?.NotInitializedProperties()?.CloseInitMode();
            }
        }

        
        /// <summary>
        /// Reloads the object.
        /// </summary>
        public void Reload(bool force = false)
        {
            if (force)
            {
                Environment.DataFactory.ReloadRecord(this, false);
            }
            else
            {
                // Without force, this just asks the data factory for the object by UID. Whether
                // that refreshes this instance is up to the data factory.
                Environment.CYVIVEXDataFactory().GetBaseObject(MetaClass, UID);
            }
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        public virtual void Dispose()
        {
            // Ereignis aufzeichnen.
            InternalOnDisposed();
        }
        #endregion Reload / Dispose

        #region Updated
        // Reset RT fields and RT attivbutes
        protected virtual void ReloadTemporaryData()
        {
            m_attributes = null;
        }

        /// <summary>
        /// Method to inform a object to be updated by the system and to e reset
        /// </summary>
        public virtual void Updated()
        {
            // Cached attributes are dropped only when there is nothing unsaved to lose.
            if (IsSaved())
            {
                ReloadTemporaryData();
            }
        }
        #endregion

        #region ChangeNotifications
        public void FireBeforeUpdateByChangeNotification()
        {
            InternalOnBeforeUpdateByChangeNotification();
        }
        public void FireAfterUpdateByChangeNotification()
        {
            InternalOnAfterUpdateByChangeNotification();
        }

        #endregion ChangeNotifications

        #region Event Invocation
        protected virtual void InternalOnObjectChanged()
        {
            if (ObjectChanged != null)
            {
                ObjectChanged(this);
            }

            OnObjectChanged();
        }

        protected virtual void InternalOnSaved()
        {
            if (Saved != null)
            {
                Saved(this);
            }

            // Environment informieren falls die Umgebung nicht aufgehoben wurde (Durch Dispose/Delete).
            Environment.GetEventManager().OnInstanceSaved(this);

            OnSaved();
        }

        protected ObjectUpdatedEventArgs GetObjectUpdatedEventArgs(IObjectUpdateInformation updateInformation)
        {
            CYVIVEXSession session = null;
            CYVIVEX.Interface.InterfaceExecution execution = null;

            // build list of dirty props
            List<string> dirtyProps = new List<string>();
            // Snapshot of the unsaved property names taken when the event args are built, before
            // the save or revert changes them.
            foreach (BaseProperty prop in Properties.UnsavedProperties())
            {
                dirtyProps.Add(prop.Name);
            }

            if (updateInformation != null)
            {
                session = updateInformation.UpdateSession;
                execution = updateInformation.InterfaceExecution;
            }

            return new ObjectUpdatedEventArgs()
            {
                ChangedProperties = dirtyProps.ToArray(),

                CurrentSession = (session != null) ? session : Environment.CurrentSession(),

                ValidationInformation = (updateInformation != null) ? updateInformation.ValidationInformation : null,

                Application = (updateInformation != null) ? updateInformation.Application : CYVIVEX.Injection.TargetApplication.Unknown,

                StagedProcessing = (updateInformation != null) ? updateInformation.StagedProcessing : false,

                InterfaceExecution = execution,
            };
        }

        protected virtual void InternalPrepareForSave(IObjectUpdateInformation updateInformation)
        {
            ObjectUpdatedEventArgs args = GetObjectUpdatedEventArgs(updateInformation);
            if (PrepareForSave != null)
            {
                PrepareForSave(this, args);
            }

            // inform environment instance, if environment is not disposed
            Environment.GetEventManager().OnPrepareForSave(this, args);

            OnPrepareForSave(args);
        }

        protected virtual void InternalBeforeRevertUnsavedChanges(IObjectUpdateInformation updateInformation)
        {
            ObjectUpdatedEventArgs args = GetObjectUpdatedEventArgs(updateInformation);
            if (BeforeRevertUnsavedChanges != null)
            {
                BeforeRevertUnsavedChanges(this, args);
            }

            // inform environment instance, if environment is not disposed
            Environment.GetEventManager().OnBeforeRevertUnsavedChanges(this, args);

            OnBeforeRevertUnsavedChanges(args);
        }

        protected virtual void InternalAfterRevertUnsavedChanges(IObjectUpdateInformation updateInformation)
        {
            ObjectUpdatedEventArgs args = GetObjectUpdatedEventArgs(updateInformation);
            if (AfterRevertUnsavedChanges != null)
            {
                AfterRevertUnsavedChanges(this, args);
            }

            // inform environment instance, if environment is not disposed
            Environment.GetEventManager().OnAfterRevertUnsavedChanges(this, args);

            OnAfterRevertUnsavedChanges(args);
        }

        protected virtual void InternalOnDisposed()
        {
            // Ereignis fuern Dispose aufzeichenn.
            if (Disposed != null)
            {
                Disposed(this);
            }

            OnDisposed();
        }

        protected virtual void InternalOnInitializeCompleted()
        {
            // Ereignis aufzeichnen.
            if (InitializeCompleted != null)
            {
                InitializeCompleted(this);
            }

            // Environment informieren falls die Umgebung nicht aufgehoben wurde (Durch Dispose/Delete).
            Environment.GetEventManager().OnInstanceInitialized(this);

            OnInitializeCompleted();
        }

        protected virtual void InternalOnInitializeFailed()
        {
            // Ereignis aufzeichnen.
            if (InitializeFailed != null)
            {
                InitializeFailed(this);
            }

            OnInitializeFailed();
        }

        protected virtual void InternalOnDeleted()
        {
            // Ereignis aufzeichnen.
            if (Deleted != null)
            {
                Deleted(this);
            }

            // Environment informieren falls die Umgebung nicht aufgehoben wurde (Durch Dispose/Delete).
            Environment.GetEventManager().OnInstanceDeleted(this);

            OnDeleted();
        }

        protected virtual void InternalOnCreated()
        {
            // Ereignis fürs Erzeugen aufzeichnen.
            if (Created != null)
            {
                Created(this);
            }

            // Environment informieren falls die Umgebung nicht aufgehoben wurde (Durch Dispose/Delete).
            Environment.GetEventManager().OnInstanceCreated(this);

            OnCreated();
        }

        protected virtual void InternalOnBeforeUpdateByChangeNotification()
        {
            if (BeforeUpdateByChangeNotification != null)
            {
                BeforeUpdateByChangeNotification(this);
            }

            // inform environment instance, if environment is not disposed
            Environment.GetEventManager().OnInstanceBeforeUpdateByChangeNotification(this);

            OnBeforeUpdateByChangeNotification();
        }

        protected virtual void InternalOnAfterUpdateByChangeNotification()
        {
            if (AfterUpdateByChangeNotification != null)
            {
                AfterUpdateByChangeNotification(this);
            }

            // inform environment instance, if environment is not disposed
            Environment.GetEventManager().OnInstanceAfterUpdateByChangeNotification(this);

            OnAfterUpdateByChangeNotification();
        }


        internal virtual void InternalOnPropertyValueChanged(BaseProperty property , object value,  object oldValue, object originalValue)
        {
            if (property == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10017 , this);
                return;
            }

            ValueChangedArgs args = new ValueChangedArgs(value , oldValue, originalValue);

            // if reference property, fire additional event
            if (property is ReferenceProperty)
            {
                // Reference properties raise ReferenceChanged instead of PropertyValueChanged.
                // Both paths still notify the event manager and raise ObjectChanged.
                if (ReferenceChanged != null)
                {
                    ReferenceChanged(this , property , args);
                }

                // inform environment instance, if environment is not disposed
                Environment.GetEventManager().OnPropertyValueChanged(this , property , args);

                OnReferenceChanged(property, value, oldValue, originalValue);
            }
            else
            {
                if (PropertyValueChanged != null)
                {
                    PropertyValueChanged(this , property , args);
                }

                // inform environment instance, if environment is not disposed
                Environment.GetEventManager().OnPropertyValueChanged(this , property , args); 

                OnPropertyValueChanged(property , value, oldValue, originalValue);
            }

            InternalOnObjectChanged();
        }

        internal virtual void InternalOnPropertyValueUpdated(BaseProperty property, object value, object oldValue, object originalValue)
        {
            if (property == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10018, this);
                return;
            }

            ValueChangedArgs args = new ValueChangedArgs(value, oldValue, originalValue);

            if (PropertyValueUpdated != null)
            {
                PropertyValueUpdated(this, property, args);
            }

            InternalOnObjectChanged();
        }

        internal virtual void InternalOnPropertyIdxValueChanged(BaseProperty property , int index, object value, object oldValue, object originalValue)
        {
            if (property == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10016 , this);
                return;
            }

            ValueChangedIdxArgs args = new ValueChangedIdxArgs(index, value , oldValue, originalValue);

            if (PropertyIndexValueChanged != null)
            {
                PropertyIndexValueChanged(this, property, args);
            }

            // For indexed changes, the override hook runs before the event manager is notified.
            // The non-indexed path runs it in the opposite order.
            OnPropertyIdxValueChanged(property, index, value, oldValue, originalValue);

            // inform environment instance, if environment is not disposed
            Environment.GetEventManager().OnPropertyIdxValueChanged(this , property , args);

            InternalOnObjectChanged();
        }

        internal virtual void InternalOnPropertyIdxValueUpdated(BaseProperty property, int index, object value, object oldValue, object originalValue)
        {
            if (property == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10015, this);
                return;
            }

            if (PropertyIndexValueUpdated != null)
            {
                PropertyIndexValueUpdated(this, property, new ValueChangedIdxArgs(index, value, oldValue, originalValue));
            }

            InternalOnObjectChanged();
        }

        internal virtual void InternalOnAttributeChanged(BaseAttribute attribute , object value, object oldValue, object originalValue)
        {
            if (attribute == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10019 , this);
                return;
            }

            ValueChangedArgs args = new ValueChangedArgs(value , oldValue, originalValue);
            if (AttributeChanged != null)
            {
                AttributeChanged(this , attribute , args);
            }

            OnAttributeChanged(attribute, value, oldValue, originalValue);

            InternalOnObjectChanged();
        }

        protected virtual void InternalOnAttributeAdded(BaseAttribute attribute)
        {
            if (attribute == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10021 , this);
                return;
            }

            if (AttributeAdded != null)
            {
                AttributeAdded(this , attribute);
            }

            OnAttributeAdded(attribute);

            InternalOnObjectChanged();
        }

        internal virtual void InternalOnReferencedBy(BaseProperty property , BaseClass refObject)
        {
            if (property == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10022 , this);
                return;
            }
            if (refObject == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10024 , this);
                return;
            }

            Reference reference = null;
            // The meta reference is resolved only when a local handler is attached. Without one,
            // the event manager always receives a null reference.
            if (ReferencedBy != null)
            {
                if (property is ReferenceProperty)
                {
                    reference = ((ReferenceProperty)property).MetaReference;
                }

                ReferencedBy(this , new ReferenceChangedArgs(property , reference , refObject));
            }

            // inform environment instance, if environment is not disposed
            Environment.GetEventManager().OnInstanceReferencedBy(this , property , reference, refObject);

            OnReferencedBy(property, reference, refObject);
        }

        internal virtual void InternalOnNotLongerReferencedBy(BaseProperty property , BaseClass refObject)
        {
            if (property == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10023 , this);
                return;
            }
            if (refObject == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod() , 10025 , this);
                return;
            }

            Reference reference = null;
            if (NotLongerReferencedBy != null)
            {
                if (property is ReferenceProperty)
                {
                    reference = ((ReferenceProperty)property).MetaReference;
                }

                NotLongerReferencedBy(this , new ReferenceChangedArgs(property , reference , refObject));
            }

            // inform environment instance, if environment is not disposed
            Environment.GetEventManager().OnInstanceNotLongerReferencedBy(this , property , reference, refObject);

            OnNotLongerReferencedBy(property, reference, refObject);
        }

        internal virtual void InternalPropertyValueValidating(BaseProperty property , object value, object oldValue, object originalValue, ref bool cancel)
        {
            // Use the property meta property validation object if a object was applied soft or hard
            cancel = !VerifyValueUsingPropertyValidationObject(property, value);

            // optimization: outbound event only fired of validation test succeeded (saves time !)
            if (!cancel)
            {
                Environment.GetEventManager().OnPropertyValueValidating(this, property, value, oldValue, originalValue, ref cancel);

                // check if not canceled.
                if (!cancel)
                {
                    if (PropertyValueValidating != null)
                    {
                        ValueCancelArgs args = new ValueCancelArgs(value, oldValue, originalValue);
                        args.Cancel = cancel;

                        PropertyValueValidating(this, property, args);

                        // override if changed
                        cancel = args.Cancel;
                    }

                    OnPropertyValueValidating(property, value, oldValue, originalValue, ref cancel);
                }
            }
        }

        internal virtual void InternalPropertyIdxValueValidating(BaseProperty property , int index, object value, object oldValue, object originalValue, ref bool cancel)
        {
            // Use the property meta property validation object if a object was applied soft or hard
            cancel = !VerifyValueUsingPropertyValidationObject(property , value);

            // optimization: outbound event only fired of validation test succeeded (saves time !)
            if (!cancel)
            {
                Environment.GetEventManager().OnPropertyIdxValueValidating(this , property , index, value , oldValue, originalValue, ref cancel);

                // check if not canceled
                if (!cancel)
                {
                    if (PropertyIdxValueValidating != null)
                    {
                        ValueIdxCancelArgs args = new ValueIdxCancelArgs(index, value , oldValue, originalValue);

                        args.Cancel = cancel;

                        PropertyIdxValueValidating(this , property , args);

                        // override if changed
                        cancel = args.Cancel;
                    }

                    OnPropertyValueIdxValidating(property, index, value, oldValue, originalValue, ref cancel);
                }
            }
        }

        internal virtual void InternalAttributeValueValidating(BaseAttribute attribute , object value, object oldValue, object originalValue, ref bool cancel)
        {
            // Attribute validation skips the validation object and the event manager. Only local
            // handlers and the override hook take part.
            if (AttributeValueValidating != null)
            {
                ValueCancelArgs args = new ValueCancelArgs(value , oldValue, originalValue);

                args.Cancel = cancel;

                AttributeValueValidating(attribute , args);

                // override if changed
                cancel = args.Cancel;
            }
          
            OnAttributeValueValidating(attribute, value, oldValue, originalValue, ref cancel);
        }
        protected virtual bool InternalSaveAllowed()
        {
            bool cancel = false;

            // inform environment instance, if environment is not disposed
            Environment.GetEventManager().OnInstanceSaveAllowed(this , ref cancel);

            // An environment veto skips the BeforeSave handlers and OnBeforeSave entirely.
            if (!cancel)
            {
                if (BeforeSave != null)
                {
                    System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs();
                    BeforeSave(this , args);
                    cancel = args.Cancel;
                }

                OnBeforeSave(ref cancel);
            }

            return !cancel;
        }

        protected virtual bool InternalDeleteAllowed()
        {
            bool cancel = false;

            // inform environment instance, if environment is not disposed
            Environment.GetEventManager().OnInstanceDeletedAllowed(this , ref cancel);

            if (!cancel && (BeforeDelete != null))
            {
                System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs();
                BeforeDelete(this , args);
                cancel = args.Cancel;
            }

            // Unlike save, OnBeforeDelete runs even after an earlier veto. It could clear the
            // cancel flag again.
            OnBeforeDelete(ref cancel);
            return !cancel;
        }

        protected virtual void InternalContentInvalidated()
        {
            // Ereignis aufzeichnen.
            if (ContentInvalidated != null)
            {
                ContentInvalidated(this);
            }

            // inform environment instance, if environment is not disposed
            Environment.GetEventManager().OnInstanceInvalidated(this);

            OnContentInvalidated();
        }

        protected virtual bool VerifyValueUsingPropertyValidationObject(BaseProperty property, object value)
        {
            if (property != null)
            {
                MetaProperty metaProp = property.MetaProperty;
                if (metaProp != null)
                {
                    // check if metaprop has a validation object set
                    ContentClass validationObject = null;
                    if (metaProp is SystemMetaProperty && property.Owner != null && property.Owner.MetaClass != null)
                        validationObject = ((SystemMetaProperty)metaProp).PoolPropertyValueValidationObject(property.Owner.MetaClass);
                    else
                        validationObject = metaProp.PropertyValueValidationObject;

                    if (validationObject == null)
                        return true;

                    else if (validationObject is IPropertyValueValidation)
                    {
                        // try to find owner
                        ContentClass cc = null;
                        if (property.Owner != null && property.Owner is ContentClass)
                        {
                            cc = (ContentClass)property.Owner;
                        }

                        // ask validation object
                        return ((IPropertyValueValidation)validationObject).ValidValue(value, cc);
                    }
                }
            }

            // failed
            return false;
        }
        #endregion Event Invocation

        #region Change Events / Attribute Events
        // --------------------
        // Change Events
        // --------------------

        /// <summary>
        /// Called whenever the object changed
        /// </summary>
        [EventCustomizing(true)]
        protected virtual void OnObjectChanged()
        {
        }

        [EventCustomizing(true)]
        protected virtual void OnSaved()
        {
            // A saved clone replaces its source in the pool. Both share a UID, so the source is
            // deregistered first.
            if (CloneSource != null)
            {
                Environment.CYVIVEXDataFactory().DeRegisterInstance(CloneSource , true);
                Environment.CYVIVEXDataFactory().AddItemToPool(this);
            }

            if (IsSaved())
            {
                ReloadTemporaryData();
                CloneSource = null;
            }
        }

        [EventCustomizing(true)]
        protected virtual void OnDisposed()
        {
        }

        [EventCustomizing(true)]
        protected virtual void OnContentInvalidated()
        {
        }

        [EventCustomizing(true)]
        protected virtual void OnInitializeCompleted()
        {
        }

        [EventCustomizing(true)]
        protected virtual void OnInitializeFailed()
        {
        }

        [EventCustomizing(true)]
        protected virtual void OnDeleted()
        {
        }

        [EventCustomizing(true)]
        protected virtual void OnCreated()
        {
        }

        [EventCustomizing(true)]
        protected virtual void OnReferenceChanged(BaseProperty prop , object value, object oldValue, object originalValue)
        {

        }

        [EventCustomizing(true)]
        protected virtual void OnPropertyValueChanged(BaseProperty prop , object value, object oldValue, object originalValue)
        {

        }

        [EventCustomizing(true)]
        protected virtual void OnPropertyIdxValueChanged(BaseProperty prop , int index , object value, object oldValue, object originalValue)
        {

        }

        [EventCustomizing(true)]
        protected virtual void OnAttributeChanged(BaseAttribute attribute , object value, object oldValue, object originalValue)
        {

        }

        [EventCustomizing(true)]
        protected virtual void OnAttributeAdded(BaseAttribute attribute)
        {

        }

        [EventCustomizing(true)]
        protected virtual void OnReferencedBy(BaseProperty property, Reference reference, BaseClass refObject)
        {

        }

        [EventCustomizing(true)]
        protected virtual void OnNotLongerReferencedBy(BaseProperty property, Reference reference, BaseClass refObject)
        {

        }

        // --------------------
        // Validate Events
        // --------------------
        [EventCustomizing(true)]
        protected virtual void OnPropertyValueValidating(BaseProperty property , object value, object oldValue, object originalValue, ref bool cancel)
        {

        }

        [EventCustomizing(true)]
        protected virtual void OnPropertyValueIdxValidating(BaseProperty property , int index , object value, object oldValue, object originalValue, ref bool cancel)
        {

        }

        [EventCustomizing(true)]
        protected virtual void OnAttributeValueValidating(BaseAttribute attribute , object value, object oldValue, object originalValue, ref bool cancel)
        {

        }

        // --------------------
        // Save/Delete Events
        // --------------------
        [EventCustomizing(true)]
        protected virtual void OnBeforeSave(ref bool cancel)
        {

        }

        [EventCustomizing(true)]
        protected virtual void OnPrepareForSave(ObjectUpdatedEventArgs e)
        {

        }

        [EventCustomizing(true)]
        protected virtual void OnBeforeRevertUnsavedChanges(ObjectUpdatedEventArgs e)
        {

        }

        [EventCustomizing(true)]
        protected virtual void OnAfterRevertUnsavedChanges(ObjectUpdatedEventArgs e)
        {

        }

        [EventCustomizing(true)]
        protected virtual void OnBeforeDelete(ref bool cancel)
        {

        }

        [EventCustomizing(true)]
        protected virtual void OnBeforeUpdateByChangeNotification()
        {

        }

        [EventCustomizing(true)]
        protected virtual void OnAfterUpdateByChangeNotification()
        {
        }
        #endregion

        /// <summary>
        /// The tenant id
        /// </summary>
        public virtual Tenant Tenant
        {
            get
            {
                BaseClass obj = GetLinkedObject(CYVIVEX.Kernel.SystemStrings.TENANT);

                if ((obj != null) && (obj is Tenant))
                {
                    return (Tenant)obj;
                }
                return null;
            }
            set
            {
                // get current tenant
                BaseClass tenant = Tenant;

                // a tenant may only be set if none is set yet
                bool valid = tenant == null;

                // an existing tenant may only be set again to the same value
                if (!valid && value != null)
                {
                    valid = value.Equals(tenant);
                }

                if (valid)
                {
                    SetLinkedObject(CYVIVEX.Kernel.SystemStrings.TENANT, value);
                }
                else
                {
                    throw new System.InvalidOperationException("It is not possible to change the Reference to a tenant.");
                }
            }
        }

        #endregion Properties
    } // Object class
}
