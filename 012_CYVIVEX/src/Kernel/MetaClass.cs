/*
 * Defines the metaclass object of the runtime type model: each MetaClass holds its class type,
 * module, inheritance link, own meta properties, relations, classifications, rules, workflows and
 * actions, and combines them with those of its inheritance chain. Most of the "All…" members walk
 * the Inheritance link upward and merge this class's own items with the parent's. Data is loaded
 * lazily from the environment's data factory into dictionaries guarded by per-area locks, and many
 * of these are cleared by ReloadTemporaryData. Class type values drive the mapping to CLR runtime
 * type names, which instance creation and runtime type lookup rely on. Changes to meta properties
 * and inheritance go through relation and setter paths that validate first and then raise the
 * class's events and overridable hooks; several caches are only filled while metadata editing is
 * disabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Data;
using CYVIVEX.Display;
using CYVIVEX.Document;
using CYVIVEX.Format;
using static CYVIVEX.Format.TypeConverters;
using CYVIVEX.Injection;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Kernel.ExclusiveAccess;
using CYVIVEX.Kernel.SystemRule;
using CYVIVEX.Utility;
using CYVIVEX.Interface;
using CYVIVEX.Kernel.Code;
using CYVIVEX.Kernel.Replication;
using CYVIVEX.DataExchange;
using CYVIVEX.Kernel.ACM;
using CYVIVEX.Controls;
using CYVIVEX.Interface.LiveValues;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Kernel
{
	/// <summary>
	/// <para>Every metaclass defines what concept an object belongs to (for example 
	/// a 'product'), and defines part or all of the object's attributes and 
	/// relationships.</para>
	/// <para>MetaClasses are classes that include all declarations that are needed in 
	/// order to define objects. In particular, one can define the properties, attributes 
	/// and relations that an object of this class contains.</para>
	/// </summary>
	public class MetaClass : RelationalObject, IClassifcationImplementer<MetaClass>, IMetaClass
	{
		/// <summary>
		/// <para>Type of the delegate that will be used to register an eventhandler for the 
		/// MetaPropertyAdded event.</para>
		/// </summary>
		public delegate void MetaPropertyHandler(MetaClass sender, MetaProperty metaProperty);
		
		/// <summary>
		/// <para>Type of the delegate that will be used to register eventhandlers for the 
		/// InheritanceChanged, DerivateAdded or DerivateRemoved events</para> 
		/// </summary>
		public delegate void InheritanceHandler(MetaClass sender, MetaClass metaClass);
		
		/// <summary>
		/// <para>Raised when a new MetaProperty is added.</para>
		/// </summary>
		public event MetaClass.MetaPropertyHandler MetaPropertyAdded;
		
		/// <summary>
		/// <para>Raised when a MetaProperty is removed.</para>
		/// </summary>
		public event MetaClass.MetaPropertyHandler MetaPropertyRemoved;
		
		/// <summary>
		/// <para>Raised after a new inheritance node is set.</para> 
		/// </summary>
		public event MetaClass.InheritanceHandler InheritanceChanged;
		
		/// <summary>
		/// <para>Type of the delegate that will be used to register an eventhandler for the 
		/// InheritanceValidating events.</para>
		/// </summary>
		public delegate void InheritanceValidatingHandler(MetaClass sender, MetaClass inheritance, CancelEventArgs e);
		
		/// <summary>
		/// <para>Raised before a new inheritance node is set.</para> 
		/// </summary>
		public event MetaClass.InheritanceValidatingHandler InheritanceValidating;
		
		/// <summary>
		/// <para>Type of the delegate that will be used to register an eventhandler for the 
		/// InstanceCreated event.</para>
		/// </summary>
		public delegate void InstanceHandler(MetaClass sender, RelationalObject instance);
		
		/// <summary>
		/// <para>Raised when a MetaClass whose inheritance is set to this MetaClass is added.</para>
		/// </summary>
		public event MetaClass.InheritanceHandler DerivateAdded;
		
		/// <summary>
		/// Raised from InternalOnDerivateRemoved on the former parent when a class that inherited
		/// from this one gets a different or no Inheritance; handlers receive this class as sender
		/// and the departing derivate.
		/// </summary>
		public event MetaClass.InheritanceHandler DerivateRemoved;
		
		/// <summary>
		/// <para>Raised when a new instance of this MetaClass is created.</para>
		/// </summary>
		public event MetaClass.InstanceHandler InstanceCreated;

		/// <summary>
		/// Depth reported by CalculateInheritanceDepth when the given superclass is null or is not
		/// on this class's inheritance chain.
		/// </summary>
		public const int INHERITANCE_NO_MATCH = -1;
		/// <summary>
		/// Depth value CalculateInheritanceDepth yields when the class itself equals the
		/// superclass, since the count starts at 0 and only grows after a node that does not match.
		/// </summary>
		public const int INHERITANCE_PERFECT_MATCH = 0;

		public override bool IsOrganizationalSystemObject()
		{
			return base.IsOrganizationalSystemObject();
		}

		/// <summary>
		/// This string is the root namespace for all Cyvivex classes.
		/// </summary>
		public static string RUNTIME_NAMESPACE = @"CYVIVEX.Runtime";
		/// <summary>
		/// This string is the root namespace for all system classes.
		/// </summary>
		public static string SYSTEM_RUNTIME_NAMESPACE = @"CYVIVEX.Runtime.Sys";
		/// <summary>
		/// This string is the root namespace for all UI classes.
		/// </summary>
		public static string UI_RUNTIME_NAMESPACE = @"CYVIVEX.Runtime.UI";
		/// <summary>
		/// This string is the root namespace for all system UI classes.
		/// </summary>
		public static string SYSTEM_UI_RUNTIME_NAMESPACE = @"CYVIVEX.Runtime.Sys.UI";

		/// <summary>
		/// Turns a stored string into a MetaClassTypes value. Only text that parses as an int and
		/// equals a defined enum member is accepted; non-numeric text, null and numbers outside the
		/// enum all give Undefined, so callers do not receive an undefined enum value from this
		/// method.
		/// </summary>
		public static MetaClassTypes ConvertToClassType(string type)
		{
			int iType = 0;
			if (int.TryParse(type, out iType)) 
			{
				if (Enum.IsDefined(typeof(MetaClassTypes), iType)) 
				{
					return (MetaClassTypes)iType;
				}
			}
			return MetaClassTypes.Undefined;
		}

		/// <summary>
		/// Separates system class types from user-level ones by numeric value: a type whose
		/// underlying value is 100 or more counts as a system type, except RelationData and
		/// ClassificationInterface, which are reported as non-system whatever their value.
		/// </summary>
		public static bool IsSystemClassType(MetaClassTypes mType)
		{
			switch (mType)
			{
				case MetaClassTypes.RelationData:
				case MetaClassTypes.ClassificationInterface:
					return false;
				default:
					return System.Convert.ToInt32(mType) >= 100;
			}
		}

		#region ClassType, inheritedClassType

		/// <summary>
		/// <para>Returns the class type this MetaClass is derived from.</para>
		/// </summary>
		public virtual MetaClassTypes ClassType
		{
			// Reads the CLASSTYPE system property and parses the text of its value through
			// ConvertToClassType; a missing property yields Undefined. The property is read on
			// every access, so SystemRuntimeTypeName, which tests ClassType many times in a row,
			// repeats that lookup for each test.
			get
			{
				BaseProperty prop = null;
				if (TryGetSystemProperty(SystemStrings.CLASSTYPE, out prop))
				{
					return ConvertToClassType(prop.GetValue().ToString());
				}
				else
				{
					return MetaClassTypes.Undefined;
				}
			}
			// Writes the enum's integer value into CLASSTYPE, which must be an int property. A
			// missing property is ignored, and a failed cast or write is logged rather than
			// thrown, so a caller cannot tell from the setter whether the value was stored.
			set
			{
				try
				{
					BaseProperty prop = null;
					if (TryGetSystemProperty(SystemStrings.CLASSTYPE, out prop))
					{
						((CYVIVEX.Content.Property<int>)prop).SetValue(System.Convert.ToInt32(value));
					}
				}
				catch (Exception ex)
				{
					CYVIVEXKernel.LogException(127, this, ex);
				}
			}
		}
		/// <summary>
		/// <para>
		/// This getter solves this ambiguity by returning the basic MetaClassType 
		/// (without the <paramref name="System"/> prefix) for a MetaClass that serves 
		/// as specialization for a 'system type', so to say a MetaDocument
		/// derived from SYSTEM::DOCUMENT::DocumentClass would return
		/// <paramref name="Document"/> instead of <paramref name="SystemDocument"/>, 
		/// etc.</para>
		/// </summary>
		public virtual MetaClassTypes InheritedClassType
		{
			// Resolves the effective class type: System becomes Document or Inherited through
			// GetSystemClassType, and Inherited or DEFINED_IN_PLUGIN are delegated up the
			// Inheritance chain until a concrete type is found. Example: a derivate of a Document
			// class stores Inherited but reports Document here; an Inherited class without a
			// parent still reports Inherited.
			get
			{
				MetaClassTypes cType = this.ClassType;
				if (cType.Equals(MetaClassTypes.System))
				{
					cType = GetSystemClassType();
				}
				if(cType == MetaClassTypes.Inherited || cType == MetaClassTypes.DEFINED_IN_PLUGIN)
				{
					if (this.Inheritance != null)
					{
						return this.Inheritance.InheritedClassType;
					}
				}
                return cType;
			}
		}

        /// <summary>
        /// Maps a System-type class to the type InheritedClassType continues with: the UI
        /// customizing archive's system metaclass counts as a Document, anything else as Inherited
        /// so that its parent decides.
        /// </summary>
        protected virtual MetaClassTypes GetSystemClassType()
        {
            if (UICustomizingArchive.IsSystemMetaClass(this))
            {
                return MetaClassTypes.Document;
            }
            return MetaClassTypes.Inherited;
        }

        public virtual SystemObjects SystemObjectID
        {
            get {
				// Looks up which well-known system object this class is, by its UID, through the
				// environment.
				return Environment.GetSystemObjectID(this.UID);
            }
        }
        #endregion

        /// <summary>
        /// <para>Returns the MetaClass this class inherits from, if any.</para>
        /// </summary>
        public override BaseClass InheritOwner
        {
            // InheritOwner is simply the Inheritance link here; CalculateInheritanceDepth and
            // AllDocuments follow it to reach the parent.
            get
            {
                return Inheritance;
            }
        }
        /// <summary>
        /// <para>Checks whether this is a relation data class.</para>
        /// </summary>
        public virtual bool IsRelationData
        {
            get
            {
                // An Inherited class takes its relation-data status from its parent, recursively;
                // a class of any other type, or an Inherited one without a parent, is relation
                // data only when its own type is RelationData.
                if(ClassType == MetaClassTypes.Inherited && this.Inheritance != null)
				{
					return this.Inheritance.IsRelationData;
				}
				return ClassType == MetaClassTypes.RelationData;
            }
        }
		/// <summary>
		/// <para>Returns true if changes of the given property should be written in a change log.</para>
		/// </summary>
		/// <param name="mProperty">Property that might cause a change log entry.</param>
		protected virtual bool DetermineValueChangeLogActive(MetaProperty mProperty)
		{
			// With the default overrides of this class both tests pass, so the lookup below runs
			// unless a subclass reports itself as system-relevant content or as a system object,
			// in which case change logging is off for every property.
			if (!this.ContentIsSystemRelevant &&	    // No ChangeLog is allowed for ContentClass items and
                !this.IsSystemObject)                   // instances of the class SystemObject
			{
				// The cache is keyed by property name and guarded by its own lock object; it is
				// only read and written while metadata editing is disabled, so during editing the
				// flag is recomputed on every call.
				lock (valueChangeLogCache)
				{
					if (!Environment.MetaDataEditingEnabled() && mValueChangeLogCache.TryGetValue(mProperty.Name, out bool active))
					{
						return active;
					}

					bool result = false;
					// Walks from this class up through its parents to the first class whose own
					// meta properties include the property, and asks that property for the pool
					// setting of that owning class. Example: with Pump inheriting Machine and the
					// property defined on Machine, Pump's own list misses, Machine's list matches,
					// and PoolChangedValueLogActive(Machine) decides. A property that is not a
					// SystemMetaProperty, or that no class in the chain owns, leaves the result
					// false.
					for (MetaClass currentMeta = this; currentMeta != null; currentMeta = currentMeta.Inheritance)
					{
						if (currentMeta.MetaProperties.Contains(mProperty) && mProperty != null && mProperty is SystemMetaProperty)
						{
							result = ((SystemMetaProperty)mProperty).PoolChangedValueLogActive(currentMeta);
							break;
						}
					}

					if (!Environment.MetaDataEditingEnabled())
					{
						// Removing before adding replaces any earlier entry for the same name,
						// since Dictionary.Add alone throws on a duplicate key.
						if (mValueChangeLogCache.ContainsKey(mProperty.Name)) { mValueChangeLogCache.Remove(mProperty.Name); }
						mValueChangeLogCache.Add(mProperty.Name, result);
					}
					return result;
				}
			}
			else
			{
				return false;
			}
		}

        /// <summary>
        /// <see cref="Kernel.RelationalObject"/>
        /// a MetaClass is enabled if it is not Locked.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // Enabled is the inverse of Locked; nothing else is taken into account for a
                // metaclass.
                return !this.Locked;
            }
        }

        /// <summary>
        /// <see cref="Kernel.RelationalObject"/>
        /// a MetaClass is never a system object.
        /// </summary>
        public override bool IsSystemObject
        {
            get
            {
                // Fixed to false here, which lets DetermineValueChangeLogActive and
                // ObjectDeleteAllowed pass their system-object tests unless a subclass overrides
                // this property.
                return false;
            }
        }

        /// <summary>
        /// A subclass of MetaClass may hold a flag that will return true, if the ContentClass
        /// and the SYSTEM_Classes are concerned in the change log. By default, this returns false.
        /// </summary>
        public virtual bool ContentIsSystemRelevant
        {
            get
            {
                // The default false keeps change logging possible in
                // DetermineValueChangeLogActive; a subclass returning true switches it off for
                // every property of that class.
                return false;
            }
        }

		/// <summary>
		/// Returns the module, this metaclass belongs to
		/// </summary>
		public virtual CYVIVEXModule Module
		{
			get
			{
				// The module is the linked object under the MODULE system name; a link to anything
				// that is not a CYVIVEXModule is treated as no module.
				BaseClass bc = this.GetLinkedObject(SystemStrings.MODULE);
				if (bc != null)
				{
					if (bc is CYVIVEXModule module)
					{
						return module;
					}
				}
				return null;
			}
			set { this.SetLinkedObject(SystemStrings.MODULE, value); }
		}

        public virtual string ModuleName
        {
            get
            {
                // Null for no module or for a module without a name; the namespace builders test
                // with IsNullOrEmpty, so both cases add no module segment.
                if (this.Module != null)
                {
                    string name = this.Module.Name;
                    if (!String.IsNullOrEmpty(name))
                    {
                        return name;
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// <see cref="Kernel.BaseClass"/>
        /// Derivates and instances are added to the list of childs.
        /// </summary>
        public override CYVIVEXClassList<BaseClass> AllChilds()
        {
            // Combines the base children with every derivate at any depth and every instance, so
            // operations that run over the child list reach subclasses and their objects; for a
            // widely used class this loads all of its instances.
            CYVIVEXClassList<BaseClass> childs = base.AllChilds();
            childs.AddRange(this.AllDerivates());
            childs.AddRange(this.Instances());
            return childs;
        }
        /// <summary>
        /// <para>Checks whether deletion of this object itself is allowed (i.e. not its childs, they will be handled separately)
        /// Deletion of metaclasses is only allowed if they are no system objects</para>
        /// </summary>
        protected override bool ObjectDeleteAllowed()
        {
            // Deletion needs both the base permission and a non-system object; since
            // IsSystemObject returns false in this class, only the base decision matters unless a
            // subclass overrides IsSystemObject.
            bool canDelete = base.ObjectDeleteAllowed();

            if (canDelete)
            {
                canDelete = !this.IsSystemObject;
            }

            return (canDelete);
        }

        /// <summary>
        /// Returns an instance of the type indicated in RuntimeTypeName if it can be resolved.
        /// </summary>
        public virtual Type GetRuntimeType()
        {
            // An empty RuntimeTypeName gives null. The fixed name CYVIVEX.Runtime.SYSTEM maps
            // straight to ContentClass; any other name is resolved by the environment across its
            // assemblies, and that lookup decides the result for names it cannot find.
            string typeName = RuntimeTypeName;
            if (!String.IsNullOrEmpty(typeName))
            {
                if (typeName == "CYVIVEX.Runtime.SYSTEM")
                {
                    return typeof(ContentClass);
                }
                else
                {
                    return Environment.GetTypeFromAssemblies(typeName);

                }
            }
            return null;
        }

        /// <summary>
        /// Returns an instance of the type indicated in SystemRuntimeTypeName if it can be resolved.
        /// </summary>
        public virtual Type GetSystemRuntimeType()
		{
			// Same resolution as GetRuntimeType but starting from SystemRuntimeTypeName, so an
			// Inherited class yields the built-in type reached through its ancestors rather than a
			// type named after this class.
			string typeName = this.SystemRuntimeTypeName;
			if (!String.IsNullOrEmpty(typeName))
			{
				if (typeName == "CYVIVEX.Runtime.SYSTEM")
				{
					return typeof(ContentClass);
				}
				else
				{
                    return Environment.GetTypeFromAssemblies(typeName);
                }
			}
			return null;
		}

        private string DetermineInjectedSystemRuntimeTypeName()
        {
            // Used for plugin-defined and system-module classes: each ICyvivexModule plugin known
            // to the injection manager is asked, through the data factory, for this class's type
            // name, and the first non-null answer wins, so plugin order decides when several
            // answer. Without a manager, plugins or any answer, the name falls back to
            // ContentClass.
            ICyvivexInjectionManager manager = Environment.GetInjectionManager();
            if (manager != null)
            {
                List<ICyvivexModule> plugins = manager.Plugins<ICyvivexModule>(TargetApplication.All);
                if (plugins != null)
                {
                    foreach (var plugin in plugins)
                    {
                        string result = Environment.CYVIVEXDataFactory().GetSystemRuntimeTypeName(this, plugin);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }
            }
            return typeof(ContentClass).FullName;
        }

        /// <summary>
        /// Picks the built-in CLR type for a system metaclass. The root preset and UI customizing
        /// archive checks run for any class type, the rest only for ClassType System, in the order
        /// written, and the first type whose IsSystemMetaClass accepts this object wins. If none
        /// matches, the parent's SystemRuntimeTypeName is used, and a class without a parent gives
        /// null.
        /// </summary>
        public string DetermineSystemTypeName()
        {
            if(RootPreset.IsSystemMetaClass(this))
            {
                return typeof(RootPreset).FullName;
            }
            if (UICustomizingArchive.IsSystemMetaClass(this))
            {
                return typeof(UICustomizingArchive).FullName;
            }
            if (ClassType == MetaClassTypes.System)
            {
                if (InstanceReplication.IsSystemMetaClass(this))
                {
                    return typeof(InstanceReplication).FullName;
                }
                if (DocumentReplication.IsSystemMetaClass(this))
                {
                    return typeof(DocumentReplication).FullName;
                }
                if (RelationReplication.IsSystemMetaClass(this))
                {
                    return typeof(RelationReplication).FullName;
                }
                if (CYVIVEXTeamSession.IsSystemMetaClass(this))
                {
                    return typeof(CYVIVEXTeamSession).FullName;
                }
                if (AbstractScope.IsSystemMetaClass(this))
                {
                    return typeof(AbstractScope).FullName;
                }
                if (LDAPService.IsSystemMetaClass(this))
                {
                    return typeof(LDAPService).FullName;
                }
                if (LDAPLogin.IsSystemMetaClass(this))
                {
                    return typeof(LDAPLogin).FullName;
                }
                if (LDAPGroup.IsSystemMetaClass(this))
                {
                    return typeof(LDAPGroup).FullName;
                }
                if (ServiceLogin.IsSystemMetaClass(this))
                {
                    return typeof(ServiceLogin).FullName;
                }
                if (TokenAuthServiceLogin.IsSystemMetaClass(this))
                {
                    return typeof(TokenAuthServiceLogin).FullName;
                }
                if (BasicAuthServiceLogin.IsSystemMetaClass(this))
                {
                    return typeof(BasicAuthServiceLogin).FullName;
                }
                if (WindowsAuthServiceLogin.IsSystemMetaClass(this))
                {
                    return typeof(WindowsAuthServiceLogin).FullName;
                }
                if (OAuth2ServiceLogin.IsSystemMetaClass(this))
                {
                    return typeof(OAuth2ServiceLogin).FullName;
                }
                if (SystemEvent.IsSystemMetaClass(this))
                {
                    return typeof(SystemEvent).FullName;
                }
                if (LoginEvent.IsSystemMetaClass(this))
                {
                    return typeof(LoginEvent).FullName;
                }
                if (ServiceLogSystemEvent.IsSystemMetaClass(this))
                {
                    return typeof(ServiceLogSystemEvent).FullName;
                }
                if (ExclusiveAccessItem.IsSystemMetaClass(this))
                {
                    return typeof(ExclusiveAccessItem).FullName;
                }
                if (ExclusiveAccessQuery.IsSystemMetaClass(this))
                {
                    return typeof(ExclusiveAccessQuery).FullName;
                }
                if (CodeSnippet.IsSystemMetaClass(this))
                {
                    return typeof(CodeSnippet).FullName;
                }
                if (DeleteConfiguration.IsSystemMetaClass(this))
                {
                    return typeof(DeleteConfiguration).FullName;
                }
                if (IdMarker.IsSystemMetaClass(this))
                {
                    return typeof(IdMarker).FullName;
                }
                if (DocumentProxy.IsSystemMetaClass(this))
                {
                    return typeof(DocumentProxy).FullName;
                }
            }
            // Fallback for System classes not matched above and for other class types reaching
            // this method: the parent's system type name, which may itself recurse further up.
            if (Inheritance != null)
            {
                return Inheritance.SystemRuntimeTypeName;
            }
            return null;
        }
        /// <summary>
        /// Returns a string that contains the namespace and detailled Typename of this MetaClass if it is
        /// wrapped into a RelationalObject, i.e. "CYVIVEX.Runtime.SystemMetaClass"
        /// </summary>
        public virtual string SystemRuntimeTypeName
        {
            get
            {
                // Maps ClassType to the full CLR type name used for this class's objects. The
                // checks run in order and the first matching type returns; plugin and
                // system-module classes ask the plugins, System classes go through
                // DetermineSystemTypeName, and an Inherited class with a parent takes its parent's
                // name. A type with no branch, including Undefined and an Inherited class without
                // a parent, gives the empty string.
                if (ClassType == MetaClassTypes.DEFINED_IN_PLUGIN)
				{
					return DetermineInjectedSystemRuntimeTypeName();
				}
				if (ClassType == MetaClassTypes.SystemModule)
				{
                    return this.DetermineInjectedSystemRuntimeTypeName();
                }
                if (ClassType == MetaClassTypes.System)
				{
					return DetermineSystemTypeName();
				}
				if (ClassType == MetaClassTypes.Reference)
				{
					return typeof(Reference).FullName;
				}
				if (ClassType == MetaClassTypes.Attribute)
				{
					return typeof(ContentAttribute).FullName;
				}
                if (ClassType == MetaClassTypes.PROXY_ATTRIBUTE)
                {
                    return typeof(ProxyAttribute).FullName;
                }
                if (ClassType == MetaClassTypes.Relation)
				{
					return typeof(Relationship).FullName;
				}
				if (ClassType == MetaClassTypes.Language)
				{
					return typeof(Language).FullName;
				}
				if (ClassType == MetaClassTypes.SelectiveList)
				{
					return typeof(SelectiveList).FullName;
				}
				if (ClassType == MetaClassTypes.SelectiveItem)
				{
					return typeof(SelectiveItem).FullName;
				}
				if (ClassType == MetaClassTypes.View)
				{
					return typeof(View).FullName;
				}
				if (ClassType == MetaClassTypes.ViewItem_Query)
				{
					return typeof(QueryViewItem).FullName;
				}
				if (ClassType == MetaClassTypes.ViewItem_Relation)
				{
					return typeof(RelationViewItem).FullName;
				}
				if (ClassType == MetaClassTypes.ViewItem_Reference)
				{
					return typeof(ReferenceViewItem).FullName;
				}
				if (ClassType == MetaClassTypes.ViewItem_OLD_TECHNIQUE)
				{
					return typeof(ViewItem_oldTechnique).FullName;
				}
				if (ClassType == MetaClassTypes.Query)
				{
					return typeof(Query).FullName;
				}
				if (ClassType == MetaClassTypes.QueryItem)
				{
					return typeof(QueryItem).FullName;
				}
				if (ClassType == MetaClassTypes.RFIDMarkerScanQuery)
				{
					return typeof(IdMarkerScanQuery).FullName;
				}
				if (ClassType == MetaClassTypes.OCRScanQuery)
				{
					return typeof(OCRScanQuery).FullName;
				}
				if (ClassType == MetaClassTypes.OpticalMarkerScanQuery)
				{
					return typeof(OpticalMarkerScanQuery).FullName;
				}
				if (ClassType == MetaClassTypes.RelationData)
				{
					return typeof(RelationData).FullName;
				}
				if (ClassType == MetaClassTypes.Document)
				{
					return typeof(DocumentClass).FullName;
				}
				if (ClassType == MetaClassTypes.ContentClass)
				{
					return typeof(ContentClass).FullName;
				}
				if (ClassType == MetaClassTypes.DisplayObject)
				{
					return typeof(DisplayData).FullName;
				}
				if (ClassType == MetaClassTypes.DisplayObjectMetaClass)
				{
					return typeof(DisplayDataMetaClass).FullName;
				}
				if (ClassType == MetaClassTypes.Document)
				{
					return typeof(DocumentClass).FullName;
				}
				if (ClassType == MetaClassTypes.Abstract)
				{
					return typeof(ContentClass).FullName;
				}
				if (ClassType == MetaClassTypes.Application)
				{
					return typeof(ApplicationContext).FullName;
				}
				if (ClassType == MetaClassTypes.Satellite)
				{
					return typeof(SatelliteDevice).FullName;
				}
				if (ClassType == MetaClassTypes.Context)
				{
					return typeof(Context).FullName;
				}
				if (ClassType == MetaClassTypes.MetaQueyScope)
				{
					return typeof(MetaQueryScope).FullName;
				}
				if (ClassType == MetaClassTypes.MetaQueyViewItem)
				{
					return typeof(MetaQueryViewItem).FullName;
				}
				if (ClassType == MetaClassTypes.MetaClassScope)
				{
					return typeof(MetaClassScope).FullName;
				}
				if (ClassType == MetaClassTypes.QueryScope)
				{
					return typeof(QueryScope).FullName;
				}
				if (ClassType == MetaClassTypes.Rule)
				{
					return typeof(NameCreatorRule).FullName;
				}
				if (ClassType == MetaClassTypes.RuleItem)
				{
					return typeof(RuleItem).FullName;
				}
				if (ClassType == MetaClassTypes.Unit)
				{
					return typeof(Unit).FullName;
				}
				if (ClassType == MetaClassTypes.UnitItem)
				{
					return typeof(UnitItem).FullName;
				}
				if (ClassType == MetaClassTypes.CustomizingObject)
				{
					return typeof(CustomizingClass).FullName;
				}
				if (ClassType == MetaClassTypes.CustomMetaClass)
				{
					return typeof(CustomMetaClass).FullName;
				}
				if (ClassType == MetaClassTypes.CustomMetaProperty)
				{
					return typeof(CustomMetaProperty).FullName;
				}
				if (ClassType == MetaClassTypes.PoolMetaProperty)
				{
					return typeof(PoolMetaProperty).FullName;
				}
				if (ClassType == MetaClassTypes.Workflow)
				{
					return typeof(Workflow).FullName;
				}
				if (ClassType == MetaClassTypes.Consumer)
				{
					return typeof(Consumer).FullName;
				}
				if (ClassType == MetaClassTypes.Login)
				{
					return typeof(DomainLogin).FullName;
				}
				if (ClassType == MetaClassTypes.UserGruop)
				{
					return typeof(UserGroup).FullName;
				}
				if (ClassType == MetaClassTypes.CYVIVEXSession)
				{
					return typeof(CYVIVEXSession).FullName;
				}
                if (ClassType == MetaClassTypes.CYVIVEXMobileSession)
                {
                    return typeof(CYVIVEXMobileSession).FullName;
                }
                if (ClassType == MetaClassTypes.ReportTemplate)
				{
					return typeof(ReportTemplate).FullName;
				}
				if (ClassType == MetaClassTypes.ReportDocument)
				{
					return typeof(ReportDocument).FullName;
				}
				if (ClassType == MetaClassTypes.DataExchangeSource)
				{
					return typeof(DataExchangeSource).FullName;
				}
				// The string closure only supplies a type name for this class type; per-class
				// validation base names come from PropertyValueValidation.RuntimeTypeName in
				// InheritanceTypeString.
				if (ClassType == MetaClassTypes.PropertyValueValidation)
				{
					return typeof(PropertyValueValidation<string>).FullName;
				}
				if (ClassType == MetaClassTypes.DataExchangeBluePrint)
				{
					return typeof(DataExchangeBluePrint).FullName;
				}
				if (ClassType == MetaClassTypes.MetaProxy)
                {
					return typeof(MetaProxy).FullName;
                }
				if (ClassType == MetaClassTypes.MetaProxyProperty)
				{
					return typeof(MetaProxyProperty).FullName;
				}
				if (ClassType == MetaClassTypes.Proxy)
				{
					return typeof(Proxy).FullName;
				}
				if (ClassType == MetaClassTypes.InterfaceAdministration)
				{
					return typeof(InterfaceAdministration).FullName;
				}
				if (ClassType == MetaClassTypes.InterfaceExecution)
				{
					return typeof(InterfaceExecution).FullName;
				}
				if (ClassType == MetaClassTypes.Dispatching)
				{
					return typeof(DispatchingExecution).FullName;
				}
				if (ClassType == MetaClassTypes.SystemImageManager)
				{
					return typeof(SystemImageManager).FullName;
				}
				if (ClassType == MetaClassTypes.ReleaseInfo)
				{
					return typeof(ReleaseInfo).FullName;
				}
                if (ClassType == MetaClassTypes.UI_Setting)
                {
                    return typeof(UIActionConfiguration).FullName;
                }
				if (ClassType == MetaClassTypes.MODULES)
				{
					return typeof(CYVIVEXModule).FullName;
				}
                if (ClassType == MetaClassTypes.TENANT)
                {
                    return typeof(Tenant).FullName;
                }
				// A preset class that is the root preset's system metaclass returns the root
				// preset type through DetermineSystemTypeName; every other preset class maps to
				// Preset.
				if (ClassType == MetaClassTypes.PRESET)
				{
					if (RootPreset.IsSystemMetaClass(this))
					{
						return DetermineSystemTypeName();
					}
					return typeof(Preset).FullName;
                }
                if (ClassType == MetaClassTypes.SHARED_PRESET)
                {
                    return typeof(SharedPreset).FullName;
                }
                if (ClassType == MetaClassTypes.PRESET_SETTING)
                {
                    return typeof(PresetSetting).FullName;
                }
                if (ClassType == MetaClassTypes.LIVEVALUE_DATAPOINT)
                {
                    return typeof(LiveValueDataPoint).FullName;
                }
                if (ClassType == MetaClassTypes.LIVEVALUE_SERVER)
                {
                    return typeof(LiveValueServer).FullName;
                }
                if (ClassType == MetaClassTypes.LIVEVALUE_METAPROPERTY)
                {
                    return typeof(LiveValueMetaProperty).FullName;
                }
                if (MetaClassTypes.Action == ClassType)
                {
                    return typeof(CYVIVEXAction).FullName;
                }
				// Inherited classes delegate to their parent, except the service log system event
				// metaclass, which is matched first so it gets its own type even though its stored
				// class type is Inherited.
				if (this.ClassType == MetaClassTypes.Inherited && this.Inheritance != null)
				{
					if (ServiceLogSystemEvent.IsSystemMetaClass(this))
                    {
						return typeof(ServiceLogSystemEvent).FullName;
					}
					return this.Inheritance.SystemRuntimeTypeName;
				}                
				// Reached only by types not handled above, including Inherited classes without a
				// parent; Icon classes map to the Icon type here.
				if (ClassType == MetaClassTypes.Icon)
                {
                    return typeof(Icon).FullName;
                }
                // Empty rather than null, so callers testing with IsNullOrEmpty, such as
                // GetSystemRuntimeType, treat an unmapped class as having no system type.
                return "";
            }
        }

        /// <summary>
        /// For example, prefix "I" and Name "Pump" with no module give "CYVIVEX.Runtime.IPump".
        /// PropertyValueValidation classes get "".
        /// </summary>
        public virtual string RuntimeInterfaceName(string prefix)
        {
            // PropertyValueValidation classes get no interface name here;
            // ImplementedInterfaceNames takes their names from the PropertyValueValidation helper
            // instead.
            if(this.ClassType != MetaClassTypes.PropertyValueValidation)
            {
                return this.RuntimeNamespace() + "." + prefix + this.Name;
            }
            return "";
        }

		public virtual string RuntimeTypeName
        {
            get 
			{
				// While the environment is still initializing, customizing classes use their
				// built-in system type name rather than the native name built from the class's own
				// Name.
				if(ClassType == MetaClassTypes.CustomizingObject && Environment.IsInitializing())
				{
					return this.SystemRuntimeTypeName;
				}
                // Plugin classes always use the system type name. The second test only matters for
                // subclasses that report IsSystemObject as true and are not plain Inherited
                // derivates; every other class gets NativeRuntimeTypeName, which is built from
                // namespace, module and Name.
                if (ClassType == MetaClassTypes.DEFINED_IN_PLUGIN || (IsSystemObject && ClassType != MetaClassTypes.Inherited))
				{
					return this.SystemRuntimeTypeName;
				}
				return this.NativeRuntimeTypeName;
			}
        }

        /// <summary>
        /// For example, Name "Pump" in module "Plant" gives "CYVIVEX.Runtime.Plant.Pump". For an
        /// organizational system object it gives "CYVIVEX.Runtime.Sys.Plant.Pump". An empty Name gives
        /// "".
        /// </summary>
        public virtual string NativeRuntimeTypeName
        {
            get
            {
                if (!string.IsNullOrEmpty(Name))
                {
                    string nameSpace = RUNTIME_NAMESPACE;
                    // Organizational system classes are placed under the Sys branch of the runtime
                    // namespace; the module name, when present, is appended as one more segment
                    // before the class name.
                    if(this.IsOrganizationalSystemObject())
                    {
                        nameSpace = SYSTEM_RUNTIME_NAMESPACE;
                    }
                    if (!string.IsNullOrEmpty(this.ModuleName))
                    {
                        nameSpace += "." + this.ModuleName;
                    }
                    return String.Format("{0}.{1}", nameSpace, Name);
                }
                return "";
            }
        }

		/// <summary>
		/// For example, Name "Pump" with no module gives "CYVIVEX.Runtime.UI.Pump".
		/// </summary>
		public virtual string RuntimeUITypeName
        {
            get 
			{
				if (Name.Length > 0)
				{
                    // The namespace follows IsOrganizationalSystemObject and the module in the
                    // same way as RuntimeNamespace, only rooted at the UI namespaces.
                    string nameSpace = RuntimeUINamespace();
					return String.Format("{0}.{1}", nameSpace, Name);
				}
				return "";
			}
		}
		/// <summary>
		/// Returns the namespace for this MetaClass
		/// </summary>
		public virtual string RuntimeUINamespace()
		{
			string nameSpace;
            // Example: an organizational system class Pump in module Plant gives
            // CYVIVEX.Runtime.Sys.UI.Plant, and so CYVIVEX.Runtime.Sys.UI.Plant.Pump as its UI
            // type name.
            if (this.IsOrganizationalSystemObject())
			{
				nameSpace = SYSTEM_UI_RUNTIME_NAMESPACE;
			}
			else
			{
				nameSpace = UI_RUNTIME_NAMESPACE;
			}
            if (!string.IsNullOrEmpty(this.ModuleName))
            {
                nameSpace += "." + this.ModuleName;
            }
            return nameSpace;
        }

		/// <summary>
		/// Returns the full typename of the inheritance class or null if this class does not inherit
		/// a class  
		/// </summary>
		public virtual string InheritanceTypeString()
		{
			// Chooses the base type name to emit for this class. A custom logic inheritance link
			// takes precedence over the normal Inheritance; with neither, or for a SystemRoot
			// class, the result is null.
			MetaClass inh = this.CustomLogicInheritance;
			if(inh == null)
			{
				inh = Inheritance;
			}
			if (inh != null)
			{
                if (ClassType != MetaClassTypes.SystemRoot)
                {
                    // Direct subclasses of the PropertyValueValidation system class get their base
                    // type name from PropertyValueValidation itself; subclasses of other
                    // validation classes continue with the general rule below.
                    if (ClassType == MetaClassTypes.PropertyValueValidation)
                    {
                        if (inh.UID.Equals(PropertyValueValidation.UID))
                        {
                            return PropertyValueValidation.RuntimeTypeName(this);
                        }
                    }

                    // UseInheritanceName decides between the parent's runtime type and this
                    // class's own built-in system type. Example: an Inherited class under a
                    // Document class gets the parent's RuntimeTypeName, while a ContentClass under
                    // a Document class gets its own system name, that of ContentClass.
                    if (this.UseInheritanceName(inh))
                    {
                        return inh.RuntimeTypeName;
                    }
					else
					{
						return this.SystemRuntimeTypeName;
					}
                }
            }
			return null;
		}

        private bool UseInheritanceName(MetaClass inheritance)
        {
            // Rules, checked in order: a system-module class does not use the parent's name; a
            // parent defined in a plugin lends its name; otherwise the parent's name is used when
            // this class is Inherited or has the same class type as the parent, or when a
            // ContentClass inherits from an Inherited parent. Every other pairing returns false.
            if(this.ClassType == MetaClassTypes.SystemModule)
            {
                return false;
            }
			if (inheritance.ClassType == MetaClassTypes.DEFINED_IN_PLUGIN)
			{
                return true;
			}
			if (this.ClassType == MetaClassTypes.Inherited || this.ClassType == inheritance.ClassType)
            {
                return true;
            }
            if (this.ClassType == MetaClassTypes.ContentClass && inheritance.ClassType == MetaClassTypes.Inherited)
            {
                return true;
            }
            return false;
        }

		/// <summary>
		/// Returns the namespace for this MetaClass
		/// </summary>
		public virtual string RuntimeNamespace()
		{
			string nameSpace;
            // Example: a non-system class in module Plant gives CYVIVEX.Runtime.Plant; without a
            // module it is CYVIVEX.Runtime, and an organizational system class is placed under
            // CYVIVEX.Runtime.Sys instead.
            if (this.IsOrganizationalSystemObject())
			{
				nameSpace = SYSTEM_RUNTIME_NAMESPACE;
			}
			else
			{
				nameSpace = RUNTIME_NAMESPACE;
			}
            if (!string.IsNullOrEmpty(this.ModuleName))
            {
                nameSpace += "." + this.ModuleName;
            }
            return nameSpace;
        }

        /// <summary>
        /// Only classification interfaces with a non-empty Name contribute. For example,
        /// classification "Sized" with prefix "I" gives "CYVIVEX.Runtime.ISized".
        /// </summary>
        public virtual string[] ImplementedInterfaceNames(string interfacePrefix)
        {
            List<string> names = new List<string>();
            // Direct subclasses of the PropertyValueValidation system class first receive the
            // interface names that helper computes; names from classification interfaces are
            // appended after them.
            if (this.ClassType == MetaClassTypes.PropertyValueValidation)
            {
                if (Inheritance != null)
                {
                    if (Inheritance.UID.Equals(PropertyValueValidation.UID))
                    {
                        names.AddRange(PropertyValueValidation.ImplementedInterfaceNames(this, interfacePrefix));
                    }
                }
            }
            // Covers own and inherited classifications once each; every name is built in the
            // classification's own runtime namespace, so a classification in another module yields
            // that module's namespace rather than this class's.
            foreach (MetaClass mClassification in this.AllClassificationInterfaces)
            {
                if (!String.IsNullOrEmpty(mClassification.Name))
                {
                    names.Add(string.Format("{0}.{1}{2}", mClassification.RuntimeNamespace(), interfacePrefix, mClassification.Name));
                }
            }
			return names.ToArray();
        }
        #region MetaProperties, inheritedMetaProperties, allMetaProperties

        protected override void ReloadTemporaryData()
        {
            // Drops the lazily built relation, meta property, change-log map and root class
            // caches, each group under its own lock object, so the next access reloads them from
            // the data factory or the inheritance chain.
            base.ReloadTemporaryData();

            lock(relationsLock)
            {
                m_relations = null;
            }
            lock (metaPropertyLock)
            {
                // Resetting the flag together with the dictionary makes the next
                // LoadMetaProperties query the data factory and build from an empty dictionary
                // instead of merging into the old entries.
                m_metaPropertiesLoaded = false;
                mMetaProperties = null;
                m_inheritedMetaProperties = null;
            }
            lock (reverseRelationsLock)
            {
                m_reverseRelations = null;
                m_inheritedRelations = null;
                m_inheritedReverseRelations = null;
            }
            lock (changeLogActiveMapLock)
            {
                m_changeLogActiveMap = null;
            }
            lock (rootMetaClassLock)
            {
                m_rootMetaClass = null;
            }
        }

        public void InvalidateTemporaryData()
        {
            // Public entry to the same reset; subclass overrides of ReloadTemporaryData are
            // included through the virtual call.
            ReloadTemporaryData();
        }

        public virtual bool Preload
        {
            get
            {
                // Preload is the PRELOAD bool system property; a missing property reads as false,
                // and setting it on a class without that property has no effect.
                BaseProperty prop = null;
                if(this.TryGetSystemProperty(SystemStrings.PRELOAD, typeof(Property<bool>), out prop))
                {
                    return ((Property<bool>)prop).Value;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                BaseProperty prop = null;
                if (this.TryGetSystemProperty(SystemStrings.PRELOAD, typeof(Property<bool>), out prop))
                {
                    ((Property<bool>)prop).Value = value;
                }
            }
        }

        /// <summary>
        /// True when the meta class has been released to the live mode (its RELEASEDTOLIVEMODE value),
        /// as for meta properties.
        /// </summary>
        public virtual bool ReleasedToLiveMode
        {
            get
            {
                BaseProperty prop = null;
                if (this.TryGetSystemProperty(SystemStrings.RELEASEDTOLIVEMODE, typeof(Property<bool>), out prop))
                {
                    return ((Property<bool>)prop).Value;
                }
                return false;
            }
        }

        /// <summary>
        /// Sets the RELEASEDTOLIVEMODE value, once the data layer has moved the class's data into or out
        /// of the live mode.
        /// </summary>
        internal virtual void SetReleasedToLiveMode(bool released)
        {
            // Like the Preload setter, this has no effect when the class has no RELEASEDTOLIVEMODE
            // property.
            BaseProperty prop = null;
            if (this.TryGetSystemProperty(SystemStrings.RELEASEDTOLIVEMODE, typeof(Property<bool>), out prop))
            {
                ((Property<bool>)prop).Value = released;
            }
        }
        #endregion

        #region relations, reverseRelations, allRelations, allReverseRelations

        private void LoadInheritedRelations()
        {
            try
            {
                // Built once per reset under relationsLock from the parent's AllRelations, which
                // already contains the grandparents' relations, so one level covers the whole
                // chain. A duplicate UID makes Add throw; the exception is logged and the map
                // keeps the entries added before it.
                lock (relationsLock)
                {
                    if (m_inheritedRelations == null)
                    {
                        m_inheritedRelations = new Dictionary<Guid, Relationship>();
                        MetaClass mInheritance = this.Inheritance;
                        if (mInheritance != null)
                        {
                            CYVIVEXClassList<Relationship> inheritedRelations = mInheritance.AllRelations;
                            if (inheritedRelations != null)
                            {
                                foreach (Relationship relation in inheritedRelations)
                                {
                                    m_inheritedRelations.Add(relation.UID, relation);
                                }
                            }
                        }
                    }
                }
			}
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(134, this, ex);
            }
		}

        private void LoadInheritedReverseRelations()
        {
            try
            {
                // There is no null test here, so the inherited reverse map is rebuilt from the
                // parent's AllReverseRelations on every read of InheritedReverseRelations.
                lock (reverseRelationsLock)
                {
                    m_inheritedReverseRelations = new Dictionary<Guid, Relationship>();
                    MetaClass mInheritance = this.Inheritance;
                    if (mInheritance != null)
                    {
                        CYVIVEXClassList<Relationship> inheritedRelations = mInheritance.AllReverseRelations;
                        if (inheritedRelations != null)
                        {
                            foreach (Relationship relation in inheritedRelations)
                            {
                                m_inheritedReverseRelations.Add(relation.UID, relation);
                            }
                        }
                    } 
                }
			}
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(135, this, ex);
            }
        }

        private void LoadMetaClassRelations()
        {
            CYVIVEXClassList<Relationship> loadedRelations = null;
            lock(relationsLock)
            {
				// The empty dictionary is stored before the fetch, so a fetch that throws leaves
				// an empty but non-null map, and the relations are not requested again until
				// ReloadTemporaryData clears it.
				if (m_relations == null)
                {
                    try
                    {
                        m_relations = new Dictionary<Guid, Relationship>();
                        loadedRelations = Environment.CYVIVEXDataFactory().RelationsByMetaClass(this);
                    }
                    catch (Exception ex)
                    {
                        CYVIVEXKernel.LogException(133, this, ex);
                    }
                    
                    if (loadedRelations != null)
                    {
                        foreach (Relationship rel in loadedRelations)
                        {
                            // Each entry is added on its own, so a duplicate UID is logged as a
                            // warning plus an exception while the remaining relations still load.
                            try
                            {
                                m_relations.Add(rel.UID, rel);
                            }
                            catch (Exception ex)
                            {
                                CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20000, this, "The relation with the UID " + rel.UID.ToString() + " from the MetaClass UID " + this.UID.ToString() + " was loaded twice.");
                                CYVIVEXKernel.LogException(132, this, ex);
                            }
                        }
                    }
                }
            }
        }

		private void LoadReverseMetaClassRelations()
        {
            try
            {
                lock (reverseRelationsLock)
                {
                    // Loaded once per reset; a failure is logged and may leave a partly filled map
                    // that later reads return as it is.
                    if (m_reverseRelations == null)
                    {
                        m_reverseRelations = new Dictionary<Guid, Relationship>();
                        CYVIVEXClassList<Relationship> loadedReverseRelations = Environment.CYVIVEXDataFactory().ReverseRelationsByMetaClass(this);
                        if (loadedReverseRelations != null)
                        {
                            foreach (Relationship rel in loadedReverseRelations)
                            {
                                m_reverseRelations.Add(rel.UID, rel);
                            }
                        }
                    }
                }
			}
            catch (Exception ex)
			{
                CYVIVEXKernel.LogException(124, this, ex);
			}
        }

        private CYVIVEXClassList<Relationship> FilterForDocumentRelations(CYVIVEXClassList<Relationship> relations)
        {
            // Keeps only relations flagged IsDocumentRelation, in their original order, in a new
            // list; the input list is left as it was.
            CYVIVEXClassList<Relationship> documentRelations = new CYVIVEXClassList<Relationship>();
            foreach (Relationship relation in relations)
            {
                if (relation.IsDocumentRelation)
                {
                    documentRelations.Add(relation);
                }
            }
            return documentRelations;
        }

        /// <summary>
        /// <para>Returns a list of all the relations (handled as specialized RelationalObjects) 
        /// that are set directly to the current class object.</para>
        /// </summary>
        [TypeConverter(typeof(RelationsListConverter))]
        public virtual CYVIVEXClassList<Relationship> Relations
        {
            get
            {
                // Returns a new list on each read, copied under the lock, so callers such as
                // AllRelations can append to it without touching the cache.
                this.LoadMetaClassRelations();
                CYVIVEXClassList<Relationship> relationsList = new CYVIVEXClassList<Relationship>();
                lock (relationsLock)
                {
                    relationsList.AddRange(m_relations.Values.ToList());
                }
                return relationsList;
            }
        }

        [TypeConverter(typeof(RelationsListConverter))]
        public virtual CYVIVEXClassList<Relationship> DocumentRelations
        {
            get
            {
                // Document relations defined directly on this class only; AllDocumentRelations
                // covers the whole chain.
                return FilterForDocumentRelations(this.Relations);
            }
        }

        [TypeConverter(typeof(RelationsListConverter))]
        public virtual CYVIVEXClassList<Relationship> ReverseRelations
        {
            get
            {
				// Reverse relations as loaded by the data factory for this class, copied into a
				// fresh list under reverseRelationsLock.
				this.LoadReverseMetaClassRelations();
                CYVIVEXClassList<Relationship> relationsList = new CYVIVEXClassList<Relationship>();
                lock (reverseRelationsLock)
                {
                    relationsList.AddRange(m_reverseRelations.Values.ToList());
                }
                return relationsList;
            }
        }
        /// <summary>
        /// <para>Returns a list of all the relations 
        /// inherited from the class's inheritance node</para>
        /// </summary>
        protected virtual CYVIVEXClassList<Relationship> InheritedRelations
        {
            get
            {
                // The parent's complete relation set as cached by LoadInheritedRelations, in a new
                // list; empty for a class without Inheritance.
                this.LoadInheritedRelations();
                CYVIVEXClassList<Relationship> relationsList = new CYVIVEXClassList<Relationship>();
                lock (relationsLock)
                {
                    relationsList.AddRange(m_inheritedRelations.Values.ToList());
                }
                return relationsList;
            }
        }

        /// <summary>
        /// <para>Returns a list of all the reverse relations 
        /// inherited from the class's inheritance node</para>
        /// </summary>
        protected virtual CYVIVEXClassList<Relationship> InheritedReverseRelations
        {
            get
            {
                this.LoadInheritedReverseRelations();
                CYVIVEXClassList<Relationship> relationsList = new CYVIVEXClassList<Relationship>();
                lock (reverseRelationsLock)
                {
                    relationsList.AddRange(m_inheritedReverseRelations.Values.ToList());
                }
                return relationsList;
            }
        }

        /// <summary>
        /// <para>Returns a list of all the relations (handled as specialized RelationalObjects) 
        /// that apply to the current class object: those inherited and those directly defined.</para>
        /// </summary>
        [TypeConverter(typeof(RelationsListConverter))]
        public virtual CYVIVEXClassList<Relationship> AllRelations
        {
            get
            {
                // Own relations first, then the inherited ones; the two lists are concatenated
                // without a uniqueness check.
                CYVIVEXClassList<Relationship> relationsList = this.Relations;
                relationsList.AddRange(this.InheritedRelations);
                return relationsList;
            }
        }

        [TypeConverter(typeof(RelationsListConverter))]
        public virtual CYVIVEXClassList<Relationship> AllReverseRelations
        {
            get
            {
                // Same concatenation for reverse relations: own first, then the parent's complete
                // set.
                CYVIVEXClassList<Relationship> relationsList = this.ReverseRelations;
                relationsList.AddRange(this.InheritedReverseRelations);
                return relationsList;
            }
        }

        [TypeConverter(typeof(RelationsListConverter))]
        public virtual CYVIVEXClassList<Relationship> AllDocumentRelations
        {
            get
            {
                // Document relations over the whole chain: AllRelations filtered through
                // FilterForDocumentRelations.
                return FilterForDocumentRelations(this.AllRelations);
            }
        }

        #endregion
        /// <summary>
        /// <para>Returns the GUID of the MetaClass we inherit properties and methods from.</para>
        /// </summary>
        public virtual Guid? InheritanceUID()
        {
            // Reads the raw GUID stored in the INHERIT link without resolving the object;
            // Derivates uses this to compare parents by UID. A class without the property gives
            // Guid.Empty rather than null.
            BaseProperty prop = null;
            if(TryGetSystemProperty(SystemStrings.INHERIT, typeof(GuidProperty), out prop))
            {
                return ((GuidProperty)prop).Value;
            }
            else
            {
                return Guid.Empty;
            }
        }
        /// <summary>
        /// <para>Returns a bool indicating whether an instance of the second class could
        /// ever be 'cast' into an instance of the current class.</para>
        /// <para>If you planned to implement your own logic of inheritance, you should overwrite this 
        /// function.</para>
        /// </summary>
        public virtual bool IsAssignableFrom(MetaClass other)
        {
            // Delegates to IsAssignable with this class as the general one, so the other class or
            // one of its ancestors must equal this class.
            return this.IsAssignable(this, other);
        }

        // This function is marked protected since it will most likely only occur in IsAssignableFrom, 
        // and requires that specific == null || general == null is handled accordingly.

        /// <summary> Determines whether an object created using the specific metaclass may be added to the general one respecting inheritance. </summary>
        protected bool IsAssignable(MetaClass general, MetaClass specific)
        {
            // Walks the specific class up its Inheritance chain, one level per call, until it
            // equals general or runs out. Example: with Pump inheriting Machine,
            // IsAssignable(Machine, Pump) compares Machine with Pump, then with Machine, and
            // returns true; IsAssignable(Pump, Machine) reaches Machine's null parent and returns
            // false.
            if (specific == null || general == null)
            {
                return false;
            }
            if (general.Equals(specific))
            {
                return true;
            }
            return IsAssignable(general, specific.Inheritance);
        }
        /// <summary>
        /// <para>Returns a bool indicating whether an instance of this class could
        /// ever be 'cast' into an instance of the parameterized class.</para>
        /// <para>If you planned to implement your own logic of inheritance, you should overwrite this 
        /// function.</para>
        /// </summary>
        public virtual bool IsAssignableTo(MetaClass maybeParent)
        {
            // Reverses the roles and asks the candidate parent whether it accepts this class, so
            // an override of IsAssignableFrom on the parent decides. A null parent gives false.
            if (maybeParent == null)
            {
                return false;
            }
            else
            {
                return maybeParent.IsAssignableFrom(this);
            }
        }
        /// <summary>
        /// <para>Returns the MetaClass this MetaClass inherits from.</para>
        /// </summary>
        public virtual MetaClass Inheritance
        {
            get
            {
                // The parent is the linked object under the INHERIT system name; a link to a
                // non-MetaClass is logged as a warning and treated as no parent.
                BaseClass bObj = GetLinkedObject(SystemStrings.INHERIT);
                if (bObj != null)
                {
                    if(bObj is MetaClass)
                    {
                        return (MetaClass)bObj;
                    }
                    CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20031, this, "wrong type");
                }
                return null;
            }
            // The order matters. The link is written and, for a non-null value, InheritanceChanged is raised before the
            // old parent learns of the removal and the new parent of the addition. The data
            // factory's inheritance index is updated last, per side, and only when an Environment
            // and DataFactory exist.
            set
            {
                BaseClass oldInheritance = this.Inheritance;
                // Assigning the current parent again does nothing, so no validation or events
                // happen; the test compares references.
                if(oldInheritance != value)
                {
                    // InheritanceAllowed also raises InheritanceValidating, so listeners can veto
                    // the change before anything is written; a vetoed change is only logged.
                    if(InheritanceAllowed(value))
                    {
                        SetLinkedObject(SystemStrings.INHERIT, value);
                        // Clearing the link raises no InheritanceChanged; only the old parent is
                        // told, through DerivateRemoved.
                        if (value != null)
                        {
                            this.InternalOnInheritanceChanged(value);
                        }
                        if(oldInheritance != null && oldInheritance is MetaClass)
                        {
                            ((MetaClass)oldInheritance).InternalOnDerivateRemoved(this);
                            Environment?.DataFactory?.RemoveInheritance(oldInheritance.UID, UID);
                        }
                        if(value != null)
                        {
                            value.InternalOnDerivateAdded(this);
                            Environment?.DataFactory?.AddInheritance(value.UID, UID);
                        }
                    }
                    else
                    {
                        CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20036, this, "inheritance not allowed");
                    }
                }
            }
        }

		public virtual MetaClass RootMetaClass
		{
			get
			{
				// Computed once under its lock by following Inheritance to the top, and kept until
				// ReloadTemporaryData. Example: Pump under Machine under Asset gives Asset; a
				// class without a parent is its own root.
				lock (rootMetaClassLock)
				{
					if (m_rootMetaClass == null)
					{
						m_rootMetaClass = this;
						while (m_rootMetaClass.Inheritance != null)
						{
							m_rootMetaClass = m_rootMetaClass.Inheritance;
						}
					}
				}
				return m_rootMetaClass;
			}
		}

		/// <summary>
		/// <para>Checks whether a class' MetaProperties allow it to inherit all MetaProperties
		/// of another MetaClass.</para>
		/// </summary>
		public virtual bool InheritanceAllowed(MetaClass inheritance)
        {
            // Rules for a proposed parent: clearing the link is only allowed when a parent exists,
            // and assigning the current parent again is refused. A new parent is refused when any
            // of its meta properties, own or inherited, shares a name, compared
            // case-insensitively, with one defined directly on this class or on any class derived
            // from it at any depth. Example: the parent defines Weight and a subclass of this
            // class defines WEIGHT, so the change is refused. After these checks, the
            // InheritanceValidating event and hook decide.
            MetaClass oldInheritance = this.Inheritance;
            if (inheritance == null)
            {
                if(oldInheritance == null)
                {
                    return false;
                }
            }
            else
            {
                if (oldInheritance != null && inheritance.Equals(oldInheritance))
                {
                    return false;
                }
                else
                {
                    CYVIVEXClassList<MetaProperty> iHMetaProperties = inheritance.AllMetaProperties;
                    if (iHMetaProperties != null)
                    {
                        foreach (MetaProperty mp in iHMetaProperties)
                        {
                            if (!this.ContainsMetaPropertyWithName(mp.Name))
                            {
                                bool derivateHasProperty = false;
                                // AllDerivates is queried again for each of the parent's
                                // properties not defined here, so the cost grows with the number
                                // of such properties times the size of the subclass tree.
                                foreach (MetaClass derivate in AllDerivates())
                                {
                                    if (derivate.ContainsMetaPropertyWithName(mp.Name))
                                    {
                                        derivateHasProperty = true;
                                        break;
                                    }
                                }
                                if (!derivateHasProperty)
                                {
                                    continue;
                                }
                            }
                            return false;
                        }
                    }
                }
            }
            return this.InternalOnInheritanceValidating(inheritance);
        }

        public virtual MetaClass CustomLogicInheritance
        {
            get
            {
                // A second, optional parent link under CUSTOM_INHERIT; in this class it is only
                // read by InheritanceTypeString, where it takes precedence over Inheritance.
                BaseClass bObj = GetLinkedObject(SystemStrings.CUSTOM_INHERIT);
                if (bObj != null && bObj is MetaClass)
                {
                    return (MetaClass)bObj;
                }
                return null;
            }

        }

        #region CreateAllProperties

        internal virtual CYVIVEXPropertyList<BaseProperty> CreateAllProperties()
        {
			// Shortcut for creating empty properties, one per meta property of the whole chain,
			// each with its change-log flag computed individually.
			return CreateAllProperties(true);
		}

		internal virtual CYVIVEXPropertyList<BaseProperty> CreateAllProperties(Dictionary<MetaProperty, bool> changeLogActiveMap)
		{
			// A null map falls back to computing each flag on its own; a non-null map, even an
			// empty one, is used and filled by the map-based overload.
			if (changeLogActiveMap == null)
			{
				return CreateAllProperties();
			}
			return CreateAllProperties(true, changeLogActiveMap);
		}

		internal virtual CYVIVEXPropertyList<BaseProperty> CreateAllProperties(bool asEmptyProperty)
		{
			// Creates one property per entry of AllMetaProperties, skipping meta properties that
			// create nothing. An exception part way through is logged and the properties built so
			// far are returned, so a caller can receive a partial list.
			CYVIVEXPropertyList<BaseProperty> properties = new CYVIVEXPropertyList<BaseProperty>();
			try
			{
				ICollection<MetaProperty> mProperties = this.AllMetaProperties;

				foreach (MetaProperty mProp in mProperties)
				{
					BaseProperty prop = InternalCreateBaseProperty(mProp, asEmptyProperty);
					if (prop != null)
					{
						properties.Add(prop);
					}
				}
			}
			catch (Exception ex)
			{
                CYVIVEXKernel.LogException(130, this, ex);
            }
			return properties;
		}

		public Dictionary<MetaProperty, bool> EvaluateChangeLogActiveMapping()
		{
			// Builds the change-log flag of every meta property of the chain once per reset and
			// returns the cached dictionary itself, not a copy; the map-based CreateAllProperties
			// can add entries to a map it is given.
			lock (changeLogActiveMapLock)
			{
				if (m_changeLogActiveMap == null)
				{
					m_changeLogActiveMap = new Dictionary<MetaProperty, bool>();
					foreach (var mProp in AllMetaProperties)
					{
						m_changeLogActiveMap[mProp] = DetermineValueChangeLogActive(mProp);
					}
				}
			}
			return m_changeLogActiveMap;
		}

		internal virtual CYVIVEXPropertyList<BaseProperty> CreateAllProperties(bool asEmptyProperty, Dictionary<MetaProperty, bool> changeLogActiveMap)
		{
			CYVIVEXPropertyList<BaseProperty> properties = new CYVIVEXPropertyList<BaseProperty>();
			try
			{
				ICollection<MetaProperty> mProperties;
				// A non-empty map decides which properties are created, since its keys replace
				// AllMetaProperties; a map built for this class therefore yields exactly its
				// properties. An empty map falls back to AllMetaProperties and is filled along the
				// way, because every property is then missing from it.
				if(changeLogActiveMap.Count > 0)
				{
					mProperties = changeLogActiveMap.Keys;
				}
				else
				{
					mProperties = this.AllMetaProperties;
				}

				foreach (MetaProperty mProp in mProperties)
				{
					bool changeLogActive;
					if (changeLogActiveMap.ContainsKey(mProp))
					{
						changeLogActive = changeLogActiveMap[mProp];
					}
					else
					{
						// A missing flag is computed and written back into the caller's map, so
						// later calls with the same map reuse it.
						changeLogActive = DetermineValueChangeLogActive(mProp);
						changeLogActiveMap[mProp] = changeLogActive;
					}
					BaseProperty prop = InternalCreateBaseProperty(mProp, asEmptyProperty, changeLogActive);
					if (prop != null)
					{
						properties.Add(prop);
					}
				}
			}
			catch (Exception ex)
			{
				CYVIVEXKernel.LogException(131, this, ex);
			}
			return properties;
		}

		protected virtual BaseProperty InternalCreateBaseProperty(MetaProperty metaProperty, bool asEmptyProperty, bool changeLogActive)
		{
			if (metaProperty != null)
			{
				BaseProperty prop = null;
				if (asEmptyProperty)
				{
					// Empty properties come from CreateEmptyProperty, others from
					// CreateNewProperty; either way the change-log flag is set before the property
					// is returned.
					prop = metaProperty.CreateEmptyProperty();
				}
				else
				{
					prop = metaProperty.CreateNewProperty();
				}
				if (prop != null)
				{
					prop.ValueChangeLogActive = changeLogActive;
					return prop;
				}
			}
			return null;
		}

		protected virtual BaseProperty InternalCreateBaseProperty(MetaProperty metaProperty, bool asEmptyProperty)
        {
            if(metaProperty != null)
            {
                BaseProperty prop = null;
                if (asEmptyProperty)
                {
                    prop = metaProperty.CreateEmptyProperty();
                }
                else
                {
                    prop = metaProperty.CreateNewProperty();
                }
                if(prop != null)
                {
					// This overload computes the flag on each call through
					// DetermineValueChangeLogActive, which keeps its own name-keyed cache while
					// metadata editing is off.
					prop.ValueChangeLogActive = DetermineValueChangeLogActive(metaProperty);
                    return prop;
                }
            }
            return null;
        }
        #endregion

        #region Display Properties
        
        /// <summary>
        /// Returns the default <see cref="MetaClass"/> used for rendering instances of this MetaClass,
        /// falling back to the one of the inheritance chain.
        /// </summary>
        public virtual MetaClass DefaultDisplayObjectMetaClass
        {
            get
            {
                // The own DISPLAYOBJECTMETACLASS link is used first, and only a linked MetaClass
                // counts. Otherwise each ancestor is asked from the nearest upward, and that
                // ancestor's getter repeats the walk above itself, so the nearest class with its
                // own setting wins.
                BaseProperty prop = null;
                if(TryGetSystemProperty(SystemStrings.DISPLAYOBJECTMETACLASS, typeof(Property<Guid?>), out prop))
                {
                    BaseClass bClass = ((Property<Guid?>)prop).LinkedObject;
                    if (bClass != null && bClass is MetaClass)
                    {
                        return (MetaClass)bClass;
                    }
                }
                for (MetaClass mClass = this.Inheritance; mClass != null; mClass = mClass.Inheritance)
                {
                    if (mClass.DefaultDisplayObjectMetaClass != null)
                    {
                        return mClass.DefaultDisplayObjectMetaClass;
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// <para>Indicates which <see cref="MetaClass"/> the Inspectors should use when rendering instances 
        /// of this specific MetaClass.</para>
        /// </summary>
        public virtual DisplayDataMetaClass DisplayData
        {
			get
            {
                // Own display data first, otherwise the parent's DisplayData, which recurses
                // further; the nearest class with its own setting wins, and null means none in the
                // whole chain. Setting writes only this class's own value.
                DisplayDataMetaClass mClass = OwnDisplayData;
                if (mClass == null)
                {
                    MetaClass mInheritance = this.Inheritance;
                    if (mInheritance != null)
                    {
                        mClass = mInheritance.DisplayData;
                    }
                }
                if (mClass != null)
                {
                    return mClass;
                }
                else
                {
                    return null;
                }
            }
			set
			{
				this.OwnDisplayData = value;
			}
        }
        
        /// <summary>
        /// <para>Indicates which <see cref="MetaClass"/> the Inspectors should use when rendering instances 
        /// of this specific MetaClass without checking inheritance 
        /// (where <see cref="DisplayData"/> works in hierarchical fashion).</para>
        /// </summary>
        public virtual DisplayDataMetaClass OwnDisplayData
        {
            get
            {
                BaseProperty prop = null;
                // The DISPLAYOBJECT GUID is resolved against the display data system metaclass,
                // and only a DisplayDataMetaClass result is returned.
                if (TryGetSystemProperty(SystemStrings.DISPLAYOBJECT, typeof(Property<Guid?>), out prop))
                {
                    BaseClass bClass = ((GuidProperty)prop).GetLinkedObject(Environment.GetSystemMetaClass(SystemObjects.METACLASS_DISPLAYDATA));
                    if(bClass != null && bClass is DisplayDataMetaClass)
                    {
                        return (DisplayDataMetaClass)bClass;
                    }
                }
                return null;
            }
            set
            {
                // Writes through the base class's OwnDisplayData, so this getter and the base
                // setter must agree on where the link is stored.
                base.OwnDisplayData = value;
            }
        }

        #endregion
        /// <summary>
        /// <para>Returns a list of all the documents that have the current MetaClass
        /// set directly or inherited from its 'super'-class.</para>
        /// </summary>
        [TypeConverter(typeof(DocumentListConverter))]
        public override CYVIVEXClassList<DocumentClass> AllDocuments
        {
            get
            {
                // Documents attached directly are listed first, then the parent's complete list,
                // which recurses upward; duplicates are not filtered.
                CYVIVEXClassList<DocumentClass> documents = new CYVIVEXClassList<DocumentClass>();
                documents.AddRange(base.AllDocuments);
                BaseClass inheritOwner = this.InheritOwner;
                if(inheritOwner != null)
                {
                    if (inheritOwner is MetaClass)
                    {
                        documents.AddRange(((MetaClass)inheritOwner).AllDocuments);
                    }
                }
                return documents;
            }
        }
        #region MetaProperties

        /// <summary>
        /// <para>Returns the MetaClass used to create new MetaClasses, or null if it is not available.</para>
        /// </summary>
        protected virtual MetaClass DeliverMetaMetaClassInstance()
        {
            BaseClass bc = null;
            // The metaclass of metaclasses is the customized POOL_METACLASS system object; without
            // an Environment or that object, the derivate factory methods here return null.
            if (Environment != null && Environment.TryGetCustomizedSystemObject(SystemObjects.POOL_METACLASS, out bc))
            {
                if (bc is MetaClass)
                {
                    return (MetaClass)bc;
                }
            }
            return null;
        }

        /// <summary>
        /// <para>Creates a new derivate of this MetaClass with default attributes.</para>
        /// </summary>
        public virtual BaseClass CreateNewDerivate()
        {
            // A new derivate is an instance of the meta-metaclass, so it gets that class's
            // properties; SetDerivateData then links it to this class as its parent.
            MetaClass mMeta = DeliverMetaMetaClassInstance();
            if (mMeta != null)
            {
                BaseClass nObj = mMeta.CreateNewInstance();
                if(nObj != null)
                {
                    MetaClass newMetaObj = (MetaClass)nObj;
                    this.SetDerivateData(newMetaObj);
                    return newMetaObj;
                }
            }
            return null;
        }

        /// <summary>
        /// <para>Creates a new derivate of this MetaClass with default attributes.</para>
        /// </summary>
        public virtual BaseClass CreateNewDerivate(Guid uid)
        {
            MetaClass mMeta = DeliverMetaMetaClassInstance();
            if (mMeta != null)
            {
                // Same as the parameterless overload, with the given UID handed to
                // CreateNewInstance for the new class.
                BaseClass nObj = mMeta.CreateNewInstance(uid);
                if (nObj != null)
                {
                    MetaClass newMetaObj = (MetaClass)nObj;
                    this.SetDerivateData(newMetaObj);
                    return newMetaObj;
                }
            }
            return null;
        }

        /// <summary>
        /// <para>Creates a new derivate of this MetaClass with default attributes.</para>
        /// </summary>
        public virtual BaseClass CreateNewSystemDerivate()
        {
            // Starts from a derivate of this object's own metaclass, made by that class's
            // CreateNewDerivate; SetDerivateData then re-points the new class's Inheritance at
            // this class, which, when allowed, notifies the former parent through DerivateRemoved
            // and this class through DerivateAdded.
            BaseClass newClass = this.MetaClass.CreateNewDerivate();
            if(newClass != null)
            {
                MetaClass newMetaClass = (MetaClass)newClass;
                SetDerivateData(newMetaClass);
                return newMetaClass;
            }
            return null;
        }

        /// <summary>
        /// Applies attributes common to all derivates and adapts them to the newMetaClass
        /// </summary>
        /// <param name="newMetaObj"></param>
        protected virtual void SetDerivateData(MetaClass newMetaObj)
        {
            // Setting Inheritance first runs its validation and events; ClassType is then set to
            // Inherited so the new class takes its effective type from this parent, and the
            // namespace is copied with System replaced by Custom.
            newMetaObj.Inheritance = this;
            newMetaObj.ClassType = (MetaClassTypes.Inherited);
            newMetaObj.Namespace = this.AdaptNamespace(this.Namespace);
        }

        private string AdaptNamespace(string ns)
        {
            // Replaces every case-sensitive occurrence of System. Example: System.Equipment
            // becomes Custom.Equipment; null or empty gives the empty string, and a namespace
            // without System is copied unchanged.
            if(!string.IsNullOrEmpty(ns))
            {
                return ns.Replace("System", "Custom");
            }
            return "";
        }

        /// <summary>
        /// <para>Creates a new derivate of this MetaClass with default attributes, which will never be added to the DataFactory until it is 
        /// explicitly asked to do so. This ensures that temporary objects will not waste memory, because they will not be identifiable by garbage 
        /// collection if not.</para>
        /// </summary>
        public virtual BaseClass CreateTemporaryDerivate()
        {
            MetaClass mMeta = DeliverMetaMetaClassInstance();
            if (mMeta != null)
            {
                BaseClass nObj = mMeta.CreateTemporaryInstance();
                if (nObj != null)
                {
                    MetaClass newMetaObj = (MetaClass)nObj;

                    // Unlike SetDerivateData, the stored class type value is copied from this
                    // class instead of being set to Inherited, and the namespace is not adapted.
                    // The copy uses the CLASSTYPE system name through TryGetProperty and is
                    // skipped when this class has no such property.
                    newMetaObj.Inheritance = this;
                    newMetaObj.TemporaryInstance = true;
                    BaseProperty prop;
                    string cTypeName = this.GetSystemName(SystemStrings.CLASSTYPE);
                    if (this.TryGetProperty(cTypeName, out prop))
                    {
                        newMetaObj.TrySetPropertyValue(cTypeName, prop.GetValue());
                    }
                    return newMetaObj;
                }
            }

            return null;
        }

		public virtual RelationalObject CreateNewInstance(Guid? uid = null, bool register = true)
		{
			try
			{
				// A deleted class creates nothing. The data factory builds the object,
				// InternalInitializeNewInstance fills it and registers it when asked, and only
				// after both succeed is InstanceCreated raised; any exception is logged and gives
				// null.
				if (!this.IsDeleted)
				{
					BaseClass inst = Environment.CYVIVEXDataFactory().CreateInstance(this, uid);
					if (inst is RelationalObject && InternalInitializeNewInstance(inst, register))
					{
						this.InternalOnInstanceCreated((RelationalObject)inst);
						return (RelationalObject)inst;
					}
				}
			}
			catch (Exception ex)
			{
				CYVIVEXKernel.LogException(125, this, ex);
			}
			return null;
		}

		public virtual RelationalObject GetOrCreateInstance(Guid id)
		{
			// Looks up an existing object of this class by id first; only when none is found is a
			// new registered instance created with that id. The result is null when creation fails
			// or the object is not a RelationalObject.
			BaseClass existingInstance = Environment.CYVIVEXDataFactory().GetBaseObject(this, id);
			if (existingInstance == null) 
			{
				existingInstance = CreateNewInstance(id);
			}
			return existingInstance as RelationalObject;
		}

        /// <summary>
        /// <para>Returns an instance of a subclass for this meta-class, that is a clone 
        /// for specialization of the given instance.</para>
        /// </summary>
        public virtual RelationalObject CloneSpecializedInstance(RelationalObject cloneSource)
        {
            // Source and this class must share the same root metaclass. The clone keeps the
            // source's UID, is created without registration and is linked back to the source
            // through SetCloneSource. A source from another root gives null.
            if(cloneSource == null)
            {
                throw new ArgumentNullException("Clone Source must not be null");
            }
			if(cloneSource.MetaClass == null)
			{
				throw new ArgumentNullException("MetaClass must not be null");
			}
            if(cloneSource.MetaClass.RootMetaClass.Equals(this.RootMetaClass))
            {
                RelationalObject clone = CreateNewInstance(cloneSource.UID, false);
                clone.SetCloneSource(cloneSource);
                return clone;
            }
            return null;
        }

        /// <summary>
        /// <para>Checks whether a supposed instance of this meta-class is neither the root of all specializations 
        /// nor a clone source for a specialization</para>
        /// <para>Please note that this will not work, if the instanceObject has not be instanciated by its
        /// MetaClass since it will use the RuntimeType name for detection.</para>
        /// <para>If you've got a 'special' implementation that must be checked as well, you should override this 
        /// function and change it to be less strict (but then please consider to change your architecture to get 
        /// rid of having to do so).</para>
        /// </summary>
        protected virtual bool InstanceIsDerivated(BaseClass instanceObject)
        {
            // Compares the CLR type name of the object with this class's RuntimeTypeName, so an
            // object created for another class, or one whose runtime name resolves to a different
            // type, fails the test.
            return (instanceObject.GetType().FullName == this.RuntimeTypeName);
        }
        
        /// <summary>
        /// <para>Initializes the current property values with the given initial property values.</para>
        /// </summary>
        /// <param name="instanceObject"></param>
        protected virtual void InitializePropertytValues(BaseClass instanceObject)
        {
            // For each meta property of the whole chain present on the object, SystemMetaProperty
            // values come from the pool setting for this class, with one value per index, while
            // other meta properties use their own InitialValue and InitialIndexValues. Empty
            // values are skipped, and a value that fails to apply is logged without stopping the
            // others.
            foreach(MetaProperty mp in AllMetaProperties)
            {
                BaseProperty prop = null;
                if(instanceObject.TryGetProperty(mp.Name, out prop))
                {
                    string initialValue = null;
                    string[] initialIndexValues = null;
                    if(mp is SystemMetaProperty)
                    {
                        initialValue = ((SystemMetaProperty)mp).PoolInitialValue(this);
                        // Example: IndexCount 3 asks PoolInitialIndexValue for indexes 0, 1 and 2
                        // and fills a three-element array.
                        if (mp.IndexCount > 0)
                        {
                            initialIndexValues = new string[mp.IndexCount];
                            for (int i = 0; i < initialIndexValues.Length; i++)
                            {
                                initialIndexValues[i] = ((SystemMetaProperty)mp).PoolInitialIndexValue(this, i);
                            }
                        }
                    }
                    else
                    {
                        initialValue = mp.InitialValue;
                        initialIndexValues = mp.InitialIndexValues;
                    }
                    if (!String.IsNullOrEmpty(initialValue))
                    {
                        try
                        {
                            prop.SetValueFromFormattedValue(initialValue);
                        }
                        catch (Exception ex)
                        {
                            CYVIVEXKernel.LogException(129, this, ex);
                        }
                    }
                    if (initialIndexValues != null)
                    {
                        for (int i = 0; i < initialIndexValues.Length; i ++)
                        {
							//nur wenn index-value nicht leer ist
							if (!String.IsNullOrEmpty(initialIndexValues[i]))
							{
								try
								{
									prop.SetIndexValueFromFormattedValue(i, initialIndexValues[i]);
								}
								catch (Exception ex)
								{
									CYVIVEXKernel.LogException(203, this, ex);
								}
							}
						}
                    }
                }
            }

        }
        /// <summary>
        /// <para>Initializes a new instance of this MetaClass as new (not changed) object, removing possibly
        /// historical data (restarts versioning historic data if the DataFactory supports it).</para>
        /// </summary>
        internal virtual bool InternalInitializeNewInstance(BaseClass instanceObject, bool register = true)
        {
			if (instanceObject != null)
			{
				try
				{
					// Order: reset the object as new for this class, apply initial values, stamp
					// the creation time, then register, so the data factory only receives the
					// object after its values and creation time are set. Any exception is logged
					// and reported as false, and a null object also gives false.
					instanceObject.InitializeAsNew(Environment, this);
					this.InitializePropertytValues(instanceObject);
					instanceObject.StampCreationTime();
					if (register)
					{
						Environment.CYVIVEXDataFactory().RegisterNewInstance(instanceObject);
					}

					return true;
				}
				catch (Exception ex)
				{
					CYVIVEXKernel.LogException(197, this, ex);
				}
			}
			return false;
        }
        /// <summary>
        /// <para>Initializes an instance of a specific MetaClass as new (not changed) object, removing possibly
        /// historical data (restarts versioning historic data if the DataFactory supports it).</para>
        /// </summary>
        public virtual bool InitializeNewInstance(BaseClass instanceObject)
        {
            if(instanceObject != null)
            {
                // Only objects whose CLR type matches this class's runtime type, or any
                // ContentClass, are initialized; they are registered, since the default register
                // argument is used.
                if (this.InstanceIsDerivated(instanceObject) || 
                    instanceObject is ContentClass)
                {
                    return this.InternalInitializeNewInstance(instanceObject);
                }
            }
            return false;
        }

		public virtual RelationalObject CreateTemporaryInstance(Guid uid)
		{
			// Temporary instance with a chosen UID; the UID is assigned after the instance has
			// been initialized.
			RelationalObject result = CreateTemporaryInstance();
			if (result != null)
			{
				result.UID = uid;
				return result;
			}
			return null;
		}

        /// <summary>
        /// <para>Creates a (temporary) instance of this MetaClass, that will not be added to any cache </para>
        /// </summary>
        public virtual RelationalObject CreateTemporaryInstance()
        {
            try
            {
                // A temporary object is initialized and given initial values but is not
                // registered, gets no creation time stamp and raises no InstanceCreated event;
                // failures are logged and return null.
                BaseClass inst = Environment.CYVIVEXDataFactory().CreateInstance(this);
                if (inst != null && inst is RelationalObject)
                {
                    inst.InitializeAsNew(Environment, this);
                    InitializePropertytValues(inst);
                    inst.TemporaryInstance = true;
                    return (RelationalObject)inst;
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(126, this, ex);
            }
            return null;
        }

        /// <summary>
        /// <para>Returns all the MetaClasses that inherit this one (it's like reverse inheritance relation )</para>
        /// </summary>
        public virtual CYVIVEXClassList<MetaClass> Derivates()
        {
            CYVIVEXClassList<MetaClass> derivates = new CYVIVEXClassList<MetaClass>();
            // Direct derivates only, found by scanning every metaclass in the data factory and
            // comparing its stored INHERIT GUID with this UID, so the cost grows with the number
            // of metaclasses; AllDerivates uses the data factory's derivation index instead.
            foreach(MetaClass mc in Environment.CYVIVEXDataFactory().MetaClasses())
            {
                Guid? iUid = mc.InheritanceUID();
                if (iUid.HasValue)
                {
                    if (iUid.Value.Equals(this.UID))
                    {
                        derivates.Add(mc);
                    }
                }
            }
            return derivates;
        }

        /// <summary>
        /// <para>Checks whether this is a derivate of meta class specified by 'superClass'.</para>
        /// </summary>
        public virtual bool IsDerivateOf(MetaClass superClass)
        {
            int ignoredDepth;
            // Delegates to CalculateInheritanceDepth and drops the depth.
            return CalculateInheritanceDepth(superClass, out ignoredDepth);
        }

        /// <summary>
        /// <para>Checks whether this is a derivate of meta class specified by 'superClass'.</para>
        /// </summary>
        internal virtual bool CalculateInheritanceDepth(MetaClass superClass, out int depth)
        {
            // Counts steps from this class up the InheritOwner chain until the given class is met.
            // Example: for Pump under Machine under Asset, asking for Pump gives depth 0, Machine
            // 1 and Asset 2; an unrelated or null class gives false and INHERITANCE_NO_MATCH.
            if (superClass != null)
            {
                depth = 0;
                MetaClass currentNode = this;
                while (currentNode != null)
                {
                    if (currentNode.Equals(superClass))
                    {
                        return true;
                    }
                    BaseClass bObj = currentNode.InheritOwner;
                    if(bObj != null && bObj is MetaClass)
                    {
                        currentNode = (MetaClass)bObj;
                    }
                    else
                    {
                        currentNode = null;
                    }
                    depth++;
                }
            }
            depth = INHERITANCE_NO_MATCH;
            return false;
        }
        /// <summary>
        /// <para>Returns all the MetaClasses that inherit this one or inherit from these 
        /// MetaClasses (infinite)</para>
        /// </summary>
        public virtual CYVIVEXClassList<MetaClass> AllDerivates()
        {
            CYVIVEXClassList<MetaClass> allDerivates = new CYVIVEXClassList<MetaClass>();
            // Uses the data factory's index of derived classes, which the Inheritance setter keeps
            // up to date, and recurses depth first: each direct derivate is followed by all of its
            // own derivates before the next sibling.
            ICollection<MetaClass> derivatesOf = Environment.CYVIVEXDataFactory().DerivedMetaClasses(this);
            foreach (MetaClass mClass in derivatesOf)
            {
                allDerivates.Add(mClass);
                allDerivates.AddRange(mClass.AllDerivates());
            }
            return allDerivates;
        }

        internal virtual bool LoadInstancesAllowed()
        {
			// Classification interfaces, including classes whose effective type is one, and new
			// unsaved metaclasses have no instances to load; the instance methods below then
			// return empty lists or null.
			return this.InheritedClassType != MetaClassTypes.ClassificationInterface && !this.IsNewInstance;
        }

        /// <summary>
        /// <para>Returns all the instances of this MetaClass</para>
        /// </summary>
        public virtual CYVIVEXClassList<RelationalObject> Instances()
        {
            return Instances(false);
        }

        /// <summary>
        /// <para>Returns the instances of this MetaClass.</para>
        /// </summary>
        public virtual CYVIVEXClassList<RelationalObject> Instances(bool onlyDirectContent)
        {
            CYVIVEXClassList<BaseClass> items = new CYVIVEXClassList<BaseClass>();
			if (this.LoadInstancesAllowed())
			{
				// Without the direct-content flag, the data factory returns its objects for this
				// class. With it, a query filtered on this class's UID is evaluated first, and the
				// items are then taken from the pool for this UID with the flag passed on.
				if (!onlyDirectContent)
				{
					items = Environment.CYVIVEXDataFactory().GetBaseObjects(this);
				}
				else
				{
					Query query = Query.CreateTemporaryInstance(Environment, this);
					if (query != null)
					{
						query.AddSearchCriterionForMetaID(this.UID, QuerySearchItemOperator.Equals, true);
						query.Evaluate();
						items = Environment.CYVIVEXDataFactory().AllItemsFromPool(this.UID, onlyDirectContent);
					}
				}
			}
			return items.ConvertToRelationalObjects();
		}

        /// <summary>
        /// <para>Returns all the BaseClass instances of this MetaClass</para>
        /// </summary>
        public virtual CYVIVEXClassList<BaseClass> BaseClassInstances()
        {
			CYVIVEXClassList<BaseClass> all = new CYVIVEXClassList<BaseClass>();
			if (this.LoadInstancesAllowed())
			{
				// Instances found by a temporary query with the meta ID criterion on this class's
				// UID; an empty list when loading is not allowed or no query could be created.
				Query query = Query.CreateTemporaryInstance(Environment, this);
				if (query != null)
				{
					query.AddSearchCriterionForMetaID(this.UID, QuerySearchItemOperator.Equals, true);
					all = query.Evaluate();
				}
			}
			return all;
		}

		public virtual CYVIVEXClassList<RelationalObject> AllInstances(string filterName = null)
        {
            if(this.LoadInstancesAllowed())
            {
                // Null, * or % mean no filter and return Instances(). A filter containing * or %
                // is passed with an empty operator and the last flag set, any other text with the
                // = operator and the flag cleared. Example: Pump* takes the first form, Pump the
                // second. Failures are logged and give an empty list.
                if(filterName == null || filterName.Equals("*") || filterName.Equals("%"))
                {
                    return Instances();
                }
                try
                {
                    Query query = GetMetaClassInstancerQuery();
                    if(query != null)
                    {
                        if (filterName.IndexOfAny("*%".ToCharArray()) >= 0)
                        {
                            query.AddPropertyFilter(true, GetSystemName(SystemStrings.NAME), -1, filterName, false, "", true);
                        }
                        else
                        {
                            query.AddPropertyFilter(true, GetSystemName(SystemStrings.NAME), -1, filterName, false, "=", false);
                        }
                        return query.Evaluate().ConvertToRelationalObjects();
                    }
                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(198, this, ex);
                }
            }
            return new CYVIVEXClassList<RelationalObject>();
        }

        /// <summary>
        /// <para>Returns a Query object that can be seen as an equivalence 
        /// to the notion of an 'instancer'.</para>
        /// </summary>
        public virtual Query GetMetaClassInstancerQuery()
        {
            if(this.LoadInstancesAllowed())
            {
                try
                {
                    // A temporary Query instance of the Query system metaclass with FilterClass
                    // set to this class; callers add criteria and evaluate it, as AllInstances
                    // does.
                    MetaClass queryMetaClass = Query.SystemMetaClass(Environment);
                    if (queryMetaClass != null)
                    {
                        BaseClass query = queryMetaClass.CreateTemporaryInstance();
                        if (query != null && query is Query)
                        {
                            Query returnQuery = (Query)query;
                            returnQuery.FilterClass = this;
                            return returnQuery;
                        }
                    }
                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(199, this, ex);
                }
            }
            return null;
        }
        #endregion

        public override bool SaveAllowed()
        {
            bool saveAllowed = base.SaveAllowed();
            // When the parent is deleted, the class may only be saved if it is deleted itself, so
            // a live class is not stored while its parent is deleted. Example: a deleted parent
            // and a live child give false; a deleted parent and a deleted child keep the base
            // answer.
            if (saveAllowed && this.Inheritance != null && this.Inheritance.IsDeleted)
            {
                saveAllowed = this.IsDeleted;
            }
            return saveAllowed;
        }

		internal override void SavingCompleted(bool success)
		{
			if (!IsNewInstance && Environment.TryGetSystemString(SystemStrings.NAME, out string PROP_OBJECT_NAME))
			{
				CYVIVEXPropertyList<BaseProperty> savedProperties = this.Properties.UnsavedProperties();
				foreach (BaseProperty prop in savedProperties)
				{
					if (prop.Name.Equals(PROP_OBJECT_NAME))
					{
						object v = prop.GetOriginValue();
						if (v != null && v is string)
						{
							string sv = (string)v;
						}
					}
				}
			}
			base.SavingCompleted(success);
		}

        internal override void SetContentInvalid()
        {
            // Invalidates outward before itself: every ContentClass object of this class held by
            // the data factory, then each saved direct derivate, whose own call repeats this down
            // its subtree, and finally the base state.
            CYVIVEXClassList<BaseClass> instances = Environment.CYVIVEXDataFactory().GetBaseObjects(this, true);
            if (instances != null)
            {
                foreach (ContentClass instance in instances.OfType<ContentClass>())
                {
                    instance.SetContentInvalid();
                }
            }
            foreach (var derivate in this.Derivates())
            {
                if(derivate.IsSaved())
                {
                    derivate.SetContentInvalid();
                }
            }
            base.SetContentInvalid();
        }

        #region MetaProperties

        protected void SetMetaProperties(Dictionary<string, MetaProperty> metaProperties)
        {
            lock (metaPropertyLock)
            {
                // Replaces the own meta property dictionary as a whole; lookups upper-case names,
                // so keys are expected in the upper-case form InitWithMetaProperties uses.
                this.mMetaProperties = metaProperties;
            }
        }

        protected virtual Dictionary<string, MetaProperty> MyMetaProperties()
        {
            Dictionary<string, MetaProperty> propertyDict = new Dictionary<string, MetaProperty>();
            lock (metaPropertyLock)
            {
                // Loads on first use and returns a copy made under the lock, so callers can read
                // or change the result without affecting the cache; keys are upper-case names.
                LoadMetaProperties();
                foreach (var propertyName in this.mMetaProperties.Keys)
                {
                    MetaProperty mp = this.mMetaProperties[propertyName];
                    propertyDict.Add(propertyName, mp);
                }
            }
            return propertyDict;
        }

        protected void SetInheritedMetaProperties(Dictionary<string, MetaProperty> inheritedMetaProperties)
        {
            lock (metaPropertyLock)
            {
                // Replaces the inherited dictionary; LoadInheritedMetaProperties only builds one
                // when this field is null.
                this.m_inheritedMetaProperties = inheritedMetaProperties;
            }
        }

        protected Dictionary<string, MetaProperty> MyInheritedMetaProperties()
        {
            // The inherited map is built first, then copied into a new dictionary under the lock.
            LoadInheritedMetaProperties();
            Dictionary<string, MetaProperty> propertyDict = new Dictionary<string, MetaProperty>();
            lock (metaPropertyLock)
            {
                foreach (var propertyName in this.m_inheritedMetaProperties.Keys)
                {
                    MetaProperty mp = this.m_inheritedMetaProperties[propertyName];
                    propertyDict.Add(propertyName, mp);
                }
            }
            return propertyDict;
        }

        protected virtual void LoadMetaProperties()
        {
            // The loaded flag is set only when the data factory answered, so a class without an
            // Environment or with a failed query retries on later calls; the result, even an empty
            // one, is merged into the dictionary each time.
            if (!this.m_metaPropertiesLoaded)
            {
                CYVIVEXClassList<MetaProperty> mps;
                if (this.InternalLoadMetaProperties(out mps))
                {
                    m_metaPropertiesLoaded = true;
                }
                this.InitWithMetaProperties(mps);

            }
        }

        protected virtual bool InternalLoadMetaProperties(out CYVIVEXClassList<MetaProperty> mps)
        {
            try
            {
                // No Environment, or an exception, leaves an empty list and false; an exception is
                // also logged.
                if (Environment != null)
                {
                    mps = Environment.CYVIVEXDataFactory().MetaPropertiesForMetaClass(this);
                    return true;
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(200, this, ex);
            }
            mps = new CYVIVEXClassList<MetaProperty>();
            return false;
        }

        protected void AddMetaProperties(Dictionary<string, MetaProperty> metaProperties)
        {
            lock (metaPropertyLock)
            {
                // Only merges into an already loaded dictionary and keeps existing keys. A new
                // entry is refused when an inherited meta property has the same name, compared
                // case-insensitively, but a different PropertyType; a warning is logged instead.
                if (mMetaProperties != null)
                {
                    foreach (KeyValuePair<string, MetaProperty> kvp in metaProperties)
                    {
                        if (!mMetaProperties.ContainsKey(kvp.Key))
                        {
                            if (this.InheritedMetaProperties.FirstOrDefault(mp =>
                                                                                mp.Name.ToLowerInvariant() == kvp.Value.Name.ToLowerInvariant()
                                                                                &&
                                                                                mp.PropertyType != kvp.Value.PropertyType
                                                                            ) == null)
                            {
                                mMetaProperties.Add(kvp.Key, kvp.Value);
                            }
                            else
                            {
                                CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 22030, this, string.Format("Adding {0} failed because there is already an inhertited MetaProperty with the same name but a different PropertyType!", kvp.Value));
                            }
                        }
                    }
                }
            }
        }

        internal void InitWithMetaProperties(IEnumerable<MetaProperty> metaProperties)
        {
            lock (this.metaPropertyLock)
            {
                if (mMetaProperties == null)
                {
                    mMetaProperties = new Dictionary<string, MetaProperty>();
                }
                if (metaProperties != null)
                {
                    try
                    {
                        foreach (MetaProperty mp in metaProperties)
                        {
                            // Proxy meta properties are not stored. Names are keyed in upper case,
                            // the first property seen for a name is kept, and a property without a
                            // name is skipped; an exception ends the loop and is logged, keeping
                            // what was added.
                            if(!(mp is MetaProxyProperty))
                            {
								string uppercaseName = mp.Name?.ToUpperInvariant();
                                if (!String.IsNullOrEmpty(uppercaseName))
                                {
                                    if (!this.mMetaProperties.ContainsKey(uppercaseName))
                                    {
										this.mMetaProperties.Add(uppercaseName, mp);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        CYVIVEXKernel.LogException(201, this, ex);
                    }
                }
            }
        }

		private void LoadInheritedMetaProperties()
		{
            try
            {
                lock (this.metaPropertyLock)
                {
                    // Built once per reset from the parent's AllMetaProperties. Keys here are the
                    // names as written, not upper-cased. A deleted meta property removes any entry
                    // with its name; otherwise the first property seen for a name is kept.
                    if (m_inheritedMetaProperties == null)
                    {
                        m_inheritedMetaProperties = new Dictionary<string, MetaProperty>();
                        var mInheritance = this.Inheritance;
                        if (mInheritance != null)
                        {
                            CYVIVEXClassList<MetaProperty> iHMetaProperties = mInheritance.AllMetaProperties;
                            if (iHMetaProperties != null)
                            {
                                foreach (MetaProperty mp in iHMetaProperties)
                                {
                                    if (mp.IsDeleted)
                                    {
                                        this.m_inheritedMetaProperties.Remove(mp.Name);
                                    }
                                    else
                                    {
                                        if (!this.m_inheritedMetaProperties.ContainsKey(mp.Name))
                                        {
                                            this.m_inheritedMetaProperties.Add(mp.Name, mp);
                                        }
                                    }
                                }
                            }
                        }
                    }
				}
			}
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(202, this, ex);
            }
		}

        public virtual MetaProperty GetMetaProperty(string name)
        {
            MetaProperty mp         = null;
			string uppercaseName    = name?.ToUpperInvariant();
            // Case-insensitive lookup: the name is upper-cased and checked among this class's own
            // meta properties, then the parent is asked in turn. Example: weight asked on Pump,
            // defined as Weight on Machine, misses Pump's keys and is found as WEIGHT at Machine;
            // a name found nowhere gives null.
            if (this.MyMetaProperties().TryGetValue(uppercaseName, out mp))
            {
                return mp;
            }
            else
            {
                MetaClass mInheritance = this.Inheritance;
                if(mInheritance != null)
                {
                    return mInheritance.GetMetaProperty(uppercaseName);
                }
            }
            return null;
        }

		public virtual MetaProperty GetMetaProperty(string name, out MetaClass ownerMetaClass)
		{
			MetaProperty mp = null;
			string uppercaseName = name?.ToUpperInvariant();
			// Same search, also reporting the class that owns the found meta property, or null
			// when no class does.
			if (this.MyMetaProperties().TryGetValue(uppercaseName, out mp))
			{
				ownerMetaClass = this;
				return mp;
			}
			else
			{
				MetaClass mInheritance = this.Inheritance;
				if (mInheritance != null)
				{
					return mInheritance.GetMetaProperty(uppercaseName, out ownerMetaClass);
				}
			}
			ownerMetaClass = null;
			return null;
		}

		[TypeConverter(typeof(MetaPropertyListConverter))]
		public virtual CYVIVEXClassList<MetaProperty> InheritedMetaProperties
		{
			get
			{
				// The parent's complete meta property set, own and inherited, copied into a new
				// list.
				var metaProperties = MyInheritedMetaProperties().Values.ToList();
				CYVIVEXClassList<MetaProperty> metaPropertyList = new CYVIVEXClassList<MetaProperty>();
				metaPropertyList.AddRange(metaProperties);

				return metaPropertyList;
			}
		}

        [TypeConverter(typeof(MetaPropertyListConverter))]
        public virtual CYVIVEXClassList<MetaProperty> MetaProperties
        {
            get
            {
                // Loads if needed and returns this class's own meta properties, without inherited
                // ones, in a new list.
                var metaProperties = MyMetaProperties().Values.ToList();
                CYVIVEXClassList<MetaProperty> metaPropertyList = new CYVIVEXClassList<MetaProperty>();
                metaPropertyList.AddRange(metaProperties);
                
                return metaPropertyList;
            }
        }

        [TypeConverter(typeof(MetaPropertyListConverter))]
        public virtual CYVIVEXClassList<MetaProperty> CurrentlyLoadedMetaProperties
        {
            get
            {
                CYVIVEXClassList<MetaProperty> metaPropertyList = new CYVIVEXClassList<MetaProperty>();
                // Returns what is already in the own dictionary without loading and without taking
                // the lock; empty before the first load.
                if(mMetaProperties != null && mMetaProperties.Count > 0)
                {
					metaPropertyList.AddRange(mMetaProperties.Values.ToList());
                }
                return metaPropertyList;
            }
        }

        [TypeConverter(typeof(MetaPropertyListConverter))]
        public virtual CYVIVEXClassList<MetaProperty> AllMetaProperties
        {
            get
            {
                // Own meta properties first, then inherited ones whose Name is not already taken.
                // The name comparison here is case-sensitive, unlike the upper-cased lookups
                // elsewhere. Example: own Weight with inherited Weight and Color gives the own
                // Weight and the inherited Color.
                CYVIVEXClassList<MetaProperty> allMetaProperties = this.MetaProperties;
                HashSet<string> existPropertyNames = new HashSet<string>();
                foreach (MetaProperty definedMetaProp in allMetaProperties)
                {
                    existPropertyNames.Add(definedMetaProp.Name);
                }
                foreach (MetaProperty inheritedMetaProp in InheritedMetaProperties)
                {
                    if (!existPropertyNames.Contains(inheritedMetaProp.Name))
                    {
                        allMetaProperties.Add(inheritedMetaProp);
                    }
                }
                return allMetaProperties;
            }
        }

        internal virtual bool ContainsMetaPropertyWithName(string name)
        {
            // Checks this class's own meta properties only, case-insensitively; inherited ones are
            // not considered, and null or empty gives false.
            if (!String.IsNullOrEmpty(name))
            {
				string uppercaseName = name?.ToUpperInvariant();
                return MyMetaProperties().ContainsKey(uppercaseName);
            }
            return false;
        }

        #endregion

        #region Add, remove, modify, rename, ...metaProperties (and relations), classifications

        /// <summary>
        /// <para>Checks whether adding a specified MetaProperty to the current 
        /// class is allowed.</para>
        /// </summary>
        public virtual bool AddMetaPropertyAllowed(MetaProperty mProperty)
        {
            // Three checks: the meta property must exist, be fully configured and not be a proxy;
            // this class must not already define the name; and a property of that name found up
            // the chain must have the same PropertyType. Example: an inherited Weight of one type
            // allows adding a Weight of that same type but refuses one of another type. Each
            // refusal logs a warning.
            if (mProperty == null || !mProperty.FullyConfigured || mProperty is MetaProxyProperty)
            {
                CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 22028, this, string.Format("Adding {0} failed because MetaProperty is not valid!", mProperty));
                return false;
            }
            if (ContainsMetaPropertyWithName(mProperty.Name))
            {
                CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 22027, this, string.Format("Adding {0} failed because there is already a MetaProperty with the same name!", mProperty));
                return false;
            }
            if(this.GetMetaProperty(mProperty.Name) != null && this.GetMetaProperty(mProperty.Name).PropertyType != mProperty.PropertyType)
            {
                CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 22032, this, string.Format("Adding {0} failed because there is already an inhertited MetaProperty with the same name but a different PropertyType!", mProperty));
                return false;
            }
            return true;
        }
        /// <summary>
        /// <para>Checks whether classification is an allowed operation. IT might be that
        /// it is known at compile time that a metaclass has got some classifications. Nevertheless
        /// you can add more classifications to it.</para>
        /// </summary>
        /// <param name="mClassification"></param>
        public virtual bool AddClassificationAllowed(MetaClass mClassification)
        {
            // A classification must be named and have ClassificationInterface as its effective
            // type, and it is refused when already present on this class or through the parent.
            if (mClassification == null || String.IsNullOrEmpty(mClassification.Name) || mClassification.InheritedClassType != MetaClassTypes.ClassificationInterface)
            {
                return false;
            }
            return (!this.ClassificationInterfaces.Contains(mClassification) && !this.InheritedClassificationInterfaces.Contains(mClassification));
        }

        /// <summary>
        /// <para>Checks whether the given relation is the MetaProperty relation.</para>
        /// </summary>
        protected bool RelationIsMetaPropertyRelation(Relationship relation)
        {
            Guid relationMaybeUID;
            // Identifies the relation by comparing its UID with that of the
            // metaclass-to-meta-property system relation; a null relation or a missing system
            // object gives false.
            if (Environment.TryGetSystemObjectUID(SystemObjects.RELATION_METACLASS_METAPROPERTIES, out relationMaybeUID))
            {
                return relationMaybeUID.Equals(relation?.UID);
            }

            return false;
        }

        /// <summary>
        /// <para>Checks whether the given relation is the classification relation.</para>
        /// </summary>
        protected bool RelationIsClassificationRelation(Relationship relation)
        {
            Guid relationMaybeUID;
            if (Environment.TryGetSystemObjectUID(SystemObjects.RELATION_CLASSIFICATION, out relationMaybeUID))
            {
                return relationMaybeUID.Equals(relation?.UID);
            }
            return false;
        }

        /// <summary>
        /// <para>Returns the MetaProperty relation that is used.</para>
        /// </summary>
        private Relationship GetMetaPropertyRelation()
        {
            BaseClass baseRelationClass;
            // The system relation object itself; null when the environment does not provide it, in
            // which case the add and remove methods below return false without changing anything.
            if (Environment.TryGetSystemObject(SystemObjects.RELATION_METACLASS_METAPROPERTIES, out baseRelationClass) && baseRelationClass is Relationship)
            {
                return (Relationship)baseRelationClass;
            }
            return null;
        }
        /// <summary>
        /// <para>Returns the classification relation that is used.</para>
        /// </summary>
        private Relationship GetClassificationRelation()
        {
            BaseClass baseRelationClass;
            if (Environment.TryGetSystemObject(SystemObjects.RELATION_CLASSIFICATION, out baseRelationClass) && baseRelationClass is Relationship)
            {
                return (Relationship)baseRelationClass;
            }
            return null;
        }

        /// <summary>
        /// <para>Adds a new relation to the current class if allowed and handles the processing when the new child is a MetaProperty..</para>
        /// </summary>
        public override void AddRelation(Relationship relation, RelationalObject newChild)
        {
            // Only meta property relations with a MetaProperty child are vetted by
            // AddMetaPropertyAllowed; all other relations pass straight to the base.
            bool allowedAddition = true;
            if(RelationIsMetaPropertyRelation(relation) && newChild is MetaProperty)
            {
                allowedAddition = AddMetaPropertyAllowed((MetaProperty)newChild);
            }
            if(allowedAddition)
            {
                base.AddRelation(relation, newChild);
            }
		}

        /// <summary>
        /// <para>Handles additional processing of a newly added relation.</para>
        /// </summary>
        internal override void InternalRelationAdded(Relationship relation, RelationalObject newChild)
        {
            // Keeps the in-memory meta property dictionary and the MetaPropertyAdded notifications
            // in step with a newly added meta property relation, before the base processing runs.
            if(newChild is MetaProperty && RelationIsMetaPropertyRelation(relation))
            {
                this.InternalAddMetaProperty((MetaProperty)newChild);
            }
            base.InternalRelationAdded(relation, newChild);
        }
        /// <summary>
        /// <para>Adds a new MetaProperty to the internal Dictionary of MetaProperties.</para>
        /// </summary>
        /// <param name="mProperty"></param>
        protected void InternalAddMetaProperty(MetaProperty mProperty)
        {
            lock (this.metaPropertyLock)
            {
                // The dictionary is only updated when it is already loaded; the event and hook run
                // in either case, outside the lock.
                string upperCaseKey = mProperty.Name?.ToUpperInvariant();
                if(this.mMetaProperties != null)
                {
                    if(!this.mMetaProperties.ContainsKey(upperCaseKey))
                    {
                        this.mMetaProperties.Add(upperCaseKey, mProperty);
                    }
                }
            }
            InternalOnMetaPropertyAdded(mProperty);
        }

        /// <summary>
        /// <para>Checks whether a relation to a given child is allowed, in particular
        /// whether adding a metaproperty to this metaclass is allowed.</para>
        /// </summary>
        public override bool IsAddRelationAllowed(Relationship relation, RelationalObject newChild)
        {
            // Base rules must pass; for the meta property relation the child must also be a
            // MetaProperty accepted by AddMetaPropertyAllowed, while any other relation needs only
            // the base rules.
            return (base.IsAddRelationAllowed(relation, newChild) && 
                    (!RelationIsMetaPropertyRelation(relation) || 
                     (newChild is MetaProperty && this.AddMetaPropertyAllowed((MetaProperty)newChild))));
        }

        /// <summary>
        /// <para>Removes a relation to a given child.</para>
        /// </summary>
        public override bool RemoveRelation(Relationship relation, RelationalObject newChild)
        {
            // The meta property is dropped from the dictionary whenever the relation is the meta
            // property relation, whatever the base returned.
            bool removed = base.RemoveRelation(relation, newChild);
            if(RelationIsMetaPropertyRelation(relation) && newChild is MetaProperty)
            {
                internalRemoveMetaProperty((MetaProperty)newChild);
            }
            return removed;
        }

        /// <summary>
        /// <para>Adds a MetaProperty to the current class, modifying its internal dictionary of MetaProperties' if allowed.</para>
        /// </summary>
        /// <returns>True if the MetaProperty was added</returns>
        public virtual bool AddMetaProperty(MetaProperty mProperty)
        {
            // Adding goes through the meta property relation, so AddRelation checks the property
            // again and InternalRelationAdded updates the dictionary.
            if (this.AddMetaPropertyAllowed(mProperty))
            {
                Relationship metaPropertyRelation = this.GetMetaPropertyRelation();
                if(metaPropertyRelation != null)
                {
                    this.AddRelation(metaPropertyRelation, mProperty);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// <para>Adds a classification to the current class, if allowed.</para>
        /// </summary>
        public virtual bool AddClassification(MetaClass mClassification)
        {
            // Adds a link over the classification system relation when allowed; true means the
            // relation was handed to AddRelation.
            if(this.AddClassificationAllowed(mClassification))
            {
                Relationship metaPropertyRelation = this.GetClassificationRelation();
                if (metaPropertyRelation != null)
                {
                    this.AddRelation(metaPropertyRelation, mClassification);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// <para>Removes a classification from the current class.</para>
        /// </summary>
        public virtual bool RemoveClassification(MetaClass mClassification)
        {
            // Only classifications set directly on this class can be removed; inherited ones give
            // false.
            if(this.ClassificationInterfaces.Contains(mClassification))
            {
                Relationship metaPropertyRelation = this.GetClassificationRelation();
                if (metaPropertyRelation != null)
                {
                    this.RemoveRelation(metaPropertyRelation, mClassification);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// <para>Removes a MetaProperty from the current class and adapts its Dictionary of MetaProperties
        /// (i.e. takes it out).</para>
        /// </summary>
        /// <param name="mProperty"></param>
        public virtual bool RemoveMetaProperty(MetaProperty mProperty)
        {
            // Only this class's own meta properties are removed, matched by value; inherited ones
            // give false.
            if (this.MyMetaProperties().ContainsValue(mProperty))
            {
                Relationship metaPropertyRelation = this.GetMetaPropertyRelation();
                if (metaPropertyRelation != null)
                {
                    this.RemoveRelation(metaPropertyRelation, mProperty);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// <para>Removes a MetaProperty internally (updates the dictionary of metaproperties but does not modify the relations).</para>
        /// </summary>
        private void internalRemoveMetaProperty(MetaProperty mProperty)
        {
            lock (metaPropertyLock)
            {
                // Removal is keyed by the upper-cased name and raises MetaPropertyRemoved while
                // the lock is held, so handlers run under metaPropertyLock.
                if (this.MyMetaProperties().ContainsValue(mProperty))
                {
                    this.mMetaProperties.Remove(mProperty.Name.ToUpperInvariant());
                    this.InternalOnMetaPropertyRemoved(mProperty);
                }
            }
        }

        /// <summary>
        /// <para>Removes the MetaProperty with the specified name.</para>
        /// </summary>
        /// <param name="metaPropertyName"></param>
        public virtual bool RemoveMetaProperty(string metaPropertyName)
        {
            MetaProperty mProp = null;
			string uppercaseName = metaPropertyName?.ToUpperInvariant();
			// Looks the name up case-insensitively among own meta properties and removes it
			// through the relation, like the overload taking the object.
			if (this.MyMetaProperties().TryGetValue(uppercaseName, out mProp))
            {
                Relationship metaPropertyRelation = this.GetMetaPropertyRelation();
                if (metaPropertyRelation != null)
                {
                    this.RemoveRelation(metaPropertyRelation, mProp);
                    return true;
                }
            }
            return false;
        }
		#endregion

		#region relations
		/// <summary>
        /// <para>Returns the MetaClasses that this MetaClass is classified by, if any.</para>
        /// </summary>
        [TypeConverter(typeof(ClassificationInterfaceListConverter))]
        public virtual CYVIVEXClassList<MetaClass> ClassificationInterfaces
        {
            get
            {
                // While metadata is being edited the list is read from the classification relation
                // on every call; otherwise it is read once into a cache and returned as a copy.
                if (Environment.MetaDataEditingEnabled())
                {
                    return this.RelatesTo(SystemObjects.RELATION_CLASSIFICATION).ConvertToMetaClasses();
                }
                else
                {
                    CYVIVEXClassList<MetaClass> classifications = null;
                    lock (classifcationCacheLock)
                    {
                        if (m_classificationInterfacesCache == null)
                        {
                            m_classificationInterfacesCache = this.RelatesTo(SystemObjects.RELATION_CLASSIFICATION).ConvertToMetaClasses();
                        }
                        classifications = new CYVIVEXClassList<MetaClass>();
                        classifications.AddRange(m_classificationInterfacesCache);
                    }
                    return classifications;
                }
            }
        }

        /// <summary>
        /// <para>Returns the MetaClasses that this MetaClass is classified by, including the ones
        /// that might be inherited by the MetaClass.</para>
        /// </summary>
        [TypeConverter(typeof(ClassificationInterfaceListConverter))]
        public virtual CYVIVEXClassList<MetaClass> AllClassificationInterfaces
        {
            get
            {
                CYVIVEXClassList<MetaClass> all = new CYVIVEXClassList<MetaClass>();
                // Own classifications first, then inherited ones not already in the list.
                all.AddRange(this.ClassificationInterfaces);
                all.AddRangeUnique(this.InheritedClassificationInterfaces);
                return all;
            }
        }
        /// <summary>
        /// <para>Returns the MetaClasses that this MetaClass has implemented, including the ones
        /// that might be inherited by the MetaClass.</para>
        /// </summary>
        [TypeConverter(typeof(ClassificationInterfaceListConverter))]
        public virtual CYVIVEXClassList<MetaClass> AllImplementedClassificationInterfaces
        {
            get
            {
                CYVIVEXClassList<MetaClass> implemented = new CYVIVEXClassList<MetaClass>();
                CYVIVEXClassList<MetaClass> fullClassificationHierarchy = new CYVIVEXClassList<MetaClass>();
                // Each classification is expanded to itself and all its ancestors, and every class
                // in that combined list is kept only when this class meets its requirements.
                foreach(MetaClass mClassif in this.AllClassificationInterfaces)
                {
                    fullClassificationHierarchy.AddRangeUnique(mClassif.FullInheritanceHierarchy());
                }

                foreach(MetaClass mClassif in fullClassificationHierarchy)
                {
                    if(this.ImplementsRequirements(mClassif))
                    {
                        implemented.Add(mClassif);
                    }
                }
                return implemented;
            }
        }

        /// <summary>
        /// <para>Returns the MetaClasses that this MetaClass is classified by through its
        /// inheritance node.</para>
        /// </summary>
        protected virtual CYVIVEXClassList<MetaClass> InheritedClassificationInterfaces
        {
            get
            {
                CYVIVEXClassList<MetaClass> classifications = new CYVIVEXClassList<MetaClass>();
                bool retrieveFromCache = true;
                // With metadata editing off, the first call creates an empty cache, computes the
                // list from the parent's AllClassificationInterfaces and stores it; later calls
                // copy the cache. With editing on, the list is computed each time and no cache is
                // written.
                lock (classifcationCacheLock)
                {
                    if (!Environment.MetaDataEditingEnabled())
                    {
                        if (m_inheritedClassificationCache == null)
                        {
                            m_inheritedClassificationCache = new List<MetaClass>();
                        }
                        else
                        { 
                            retrieveFromCache = false;
                            classifications.AddRange(m_inheritedClassificationCache);
                        }
                    }
                    if (retrieveFromCache)
                    {
                        MetaClass inheritance = Inheritance;
                        if (inheritance != null)
                        {
                            CYVIVEXClassList<MetaClass> inheritedClassifications = inheritance.AllClassificationInterfaces;
                            if (inheritedClassifications != null)
                            {
                                classifications.AddRange(inheritedClassifications);
                            }
                        }
                        if (!Environment.MetaDataEditingEnabled() && m_inheritedClassificationCache != null)
                        {
                            m_inheritedClassificationCache.AddRange(classifications);
                        }
                    }
                }
                return classifications;
            }
        }

        public virtual bool ImplementsAllInterfaces()
        {
            // True when every classification, own and inherited, has its requirements met; a class
            // without classifications gives true.
            foreach (MetaClass mClassification in this.AllClassificationInterfaces)
            {
                if(!this.ImplementsRequirements(mClassification))
                {
                    return false;
                }
            }
            return true;
        }

        public virtual bool ImplementsInterface(MetaClass classification)
        {
            // The classification must be one of this class's classifications or an ancestor of
            // one, and then its requirements are checked; otherwise false.
            foreach (MetaClass mClassification in this.AllClassificationInterfaces)
            {
                if (mClassification.FullInheritanceHierarchy().Contains(classification))
                {
                    return this.ImplementsRequirements(classification);
                }
            }
            return false;
        }

        internal virtual CYVIVEXClassList<MetaClass> FullInheritanceHierarchy()
        {
            // This class first, then each ancestor in order. Example: Pump under Machine gives
            // Pump, Machine.
            CYVIVEXClassList<MetaClass> fullHierarchy = new CYVIVEXClassList<MetaClass>();
            fullHierarchy.Add(this);
            MetaClass mInheritance = this.Inheritance;
            if(mInheritance != null)
            {
                fullHierarchy.AddRangeUnique(mInheritance.FullInheritanceHierarchy());
            }
            return fullHierarchy;
        }
        

        public virtual IImplementationVerifier<MetaClass> GetImplementationVerifier(MetaClass classification)
        {
            // Creates a new verifier per call; a subclass can override this to supply other
            // requirement checks.
            return new MetaClassImplementationVerifier(classification);
        }

        protected virtual bool ImplementsRequirements(MetaClass classification)
        {
            // A null classification counts as implemented; a null verifier counts as not
            // implemented.
            if(classification != null)
            {
                IImplementationVerifier<MetaClass> verifier = this.GetImplementationVerifier(classification);
                if(verifier == null)
                {
                    return false;
                }
                else
                {
                    return verifier.RequirementsImplemented(this);
                }
            }
            return true;
        }
        #endregion

        #region Rules

        protected override List<IRule> ActiveRules
        {
            get
            {
                // Meta rules from the whole chain, followed by three fixed rule objects created
                // anew on each read.
                List<IRule> listRules = new List<IRule>();
                CYVIVEXList<IRule> currentRules = this.AllRules;
                foreach (IRule uRule in currentRules)
                {
                    if (uRule != null && uRule.IsMetaRule)
                    {
                        listRules.Add(uRule);
                    }
                }
				listRules.Add(new SystemObjectNameRule(Environment));
				listRules.Add(new MetaClassUniqueNameRule(Environment));
				listRules.Add(new MetaPropertyNameDiffersClassNameRule());
                return listRules;
            }
        }

        [TypeConverter(typeof(RulesListConverter))]
        public virtual CYVIVEXList<IRule> Rules
        {
            get
            {
                // Rules linked to this class over the metaclass rule relation, without inherited
                // ones.
                return RelatesTo(SystemObjects.RELATION_METACLASS_RULE).ConvertToIRules();
            }
        }

		[TypeConverter(typeof(RulesListConverter))]
		public virtual CYVIVEXList<IRule> AllRules
		{
			get
			{
				CYVIVEXList<IRule> allRules = new CYVIVEXList<IRule>();
				// With editing off, the first result is cached and later reads copy it. The
				// parent's rules come first, then this class's own, each added only once.
				if (!Environment.MetaDataEditingEnabled() && m_allRulesCache != null)
				{
					allRules.AddRange(m_allRulesCache);
				}
				else
				{
					MetaClass mInheritance = this.Inheritance;
					if (mInheritance != null)
					{
						allRules.AddRangeUnique(mInheritance.AllRules);
					}
					allRules.AddRangeUnique(Rules);

					if (!Environment.MetaDataEditingEnabled())
					{
						m_allRulesCache = new CYVIVEXList<IRule>();
						m_allRulesCache.AddRange(allRules);
					}
				}
				return allRules;
			}
		}

        #endregion

        [TypeConverter(typeof(WorkflowListConverter))]
        public virtual CYVIVEXClassList<Workflow> Workflows
        {
            get
            {
                return RelatesTo(SystemObjects.RELATION_METACLASS_WORKFLOW).ConvertToWorkflows();
            }
        }

        [TypeConverter(typeof(WorkflowListConverter))]
        public virtual CYVIVEXClassList<Workflow> AllWorkflows
        {
            get
            {
                // Parent's workflows first, recursively, then this class's own, without
                // duplicates; the result is not cached.
                CYVIVEXClassList<Workflow> allWorkflows = new CYVIVEXClassList<Workflow>();
                MetaClass mInheritance = this.Inheritance;
                if (mInheritance != null)
                {
                    allWorkflows.AddRangeUnique(mInheritance.AllWorkflows);
                }
                allWorkflows.AddRangeUnique(Workflows);
                return allWorkflows;
            }
        }

		#region CYVIVEXActions
		[TypeConverter(typeof(ActionListConverter))]
		public virtual CYVIVEXClassList<RelationalObject> Actions
		{
			get
			{
				return RelatesTo(SystemObjects.SYSREL_METACLASS_ACTION);
			}
		}

		[TypeConverter(typeof(ActionListConverter))]
		public virtual CYVIVEXClassList<RelationalObject> AllActions
		{
			get
			{
				// Same combination for actions: the parent's first, recursively, then this class's
				// own, without duplicates.
				CYVIVEXClassList<RelationalObject> allActionObjects = new CYVIVEXClassList<RelationalObject>();
				MetaClass mInheritance = this.Inheritance;
				if (mInheritance != null)
				{
					allActionObjects.AddRangeUnique(mInheritance.AllActions);
				}
				allActionObjects.AddRangeUnique(Actions);
				return allActionObjects;
			}
		}
		#endregion

		#region Convenience functions
		/// <summary>
		/// <para>Notifies listeners that a metaproperty was added</para>
		/// </summary>
		protected virtual void InternalOnMetaPropertyAdded(MetaProperty mProperty)
        {
            if (mProperty != null)
            {
                // For a Link meta property, the INDEXTYPE value on this class's meta property
                // relation is set to 3 when that relational property exists; then the event and
                // hook run. A null property raises an assertion instead.
                if (mProperty.PropertyType == PropertyTypes.Link)
                {
					var property = this.GetRelationalProperty(Environment.GetSystemRelation(SystemObjects.RELATION_METACLASS_METAPROPERTIES), mProperty, "INDEXTYPE", false);
					if (property != null)
                    {
                        property.SetValue(3);
                    }
                }
                if (this.MetaPropertyAdded != null)
                {
                    this.MetaPropertyAdded(this, mProperty);
                }
                OnMetaPropertyAdded(mProperty);
            }
            else
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10033, this);
            }
        }
		/// <summary>
		/// <para>Notifies listeners that a metaproperty was removed</para>
		/// </summary>
		protected virtual void InternalOnMetaPropertyRemoved(MetaProperty mProperty)
        {
            if (mProperty != null)
            {
                // Event first, then the overridable hook; a null property raises an assertion
                // instead.
                if (this.MetaPropertyRemoved != null)
                {
                    this.MetaPropertyRemoved(this, mProperty);
                }
                OnMetaPropertyRemoved(mProperty);
            }
            else
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10034, this);
            }
        }
		/// <summary>
		/// <para>Notify listeners that inheritance was changed</para>
		/// </summary>
		protected virtual void InternalOnInheritanceChanged(MetaClass inheritance)
        {
            // Only the InheritanceChanged event is raised here; a null parent raises an assertion.
            if (inheritance != null)
            {
                if (this.InheritanceChanged != null)
                {
                    this.InheritanceChanged(this, inheritance);
                }
            }
            else
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10035, this);
            }
        }

        protected virtual bool InternalOnInheritanceValidating(MetaClass inheritance)
        {
            // Returns false when a handler set Cancel on the shared CancelEventArgs or when
            // OnInheritanceValidating sets its ref flag to true; the hook receives the flag as the
            // handlers left it and may change it either way. With no handlers and no override, the
            // change is allowed.
            bool inheritanceValid = false;
            if (this.InheritanceValidating != null)
            {
                CancelEventArgs cancelEventArgs = new CancelEventArgs();
                this.InheritanceValidating(this, inheritance, cancelEventArgs);
                inheritanceValid = cancelEventArgs.Cancel;
            }
            this.OnInheritanceValidating(inheritance, ref inheritanceValid);
            return !inheritanceValid;
        }
        /// <summary>
        /// <para>Notify listeners that a it got a new derivate (subclass)</para>
        /// </summary>
        protected virtual void InternalOnDerivateAdded(MetaClass newDerivate)
        {
            // Event first, then the overridable hook, for the parent that gains a derivate.
            if (this.DerivateAdded != null)
            {
                this.DerivateAdded(this, newDerivate);
            }
            OnDerivateAdded(newDerivate);
        }

        protected virtual void InternalOnDerivateRemoved(MetaClass newDerivate)
        {
            if (this.DerivateRemoved != null)
            {
                this.DerivateRemoved(this, newDerivate);
            }
            OnDerivateRemoved(newDerivate);
        }

		protected virtual void InternalOnInstanceCreated(RelationalObject instance)
        {
            // Raised after the instance was initialized and, when requested, registered.
            if (this.InstanceCreated != null)
            {
                this.InstanceCreated(this, instance);
            }
            OnInstanceCreated(instance);
        }

        /// <summary>
        /// Empty hooks that subclasses can override to react to meta property, derivate and
        /// instance changes.
        /// </summary>
        protected virtual void OnMetaPropertyAdded(MetaProperty metaProperty)
        {

        }
        protected virtual void OnMetaPropertyRemoved(MetaProperty metaProperty)
        {

        }
        protected virtual void OnInheritanceChanged(MetaClass inheritance)
        {

        }

        /// <summary>
        /// Set cancel to true to refuse a proposed parent.
        /// </summary>
        protected virtual void OnInheritanceValidating(MetaClass inheritance, ref bool cancel)
        {

        }

        protected virtual void OnDerivateAdded(MetaClass newDerivate)
        {

        }

        protected virtual void OnDerivateRemoved(MetaClass newDerivate)
        {

        }

        protected virtual void OnInstanceCreated(BaseClass instance)
        {

        }

        #endregion

        public override bool RecordUpdateAllowed
        {
            get
            {
                // Records of a metaclass can only be updated while metadata editing is enabled.
                return Environment.MetaDataEditingEnabled();
            }
        }

		#region private
		/// <summary>
		/// Guards mMetaProperties, m_inheritedMetaProperties and the loaded flag; it is protected
		/// so subclasses can lock the same object. The code takes it again while already holding
		/// it, which works because Monitor locks are reentrant.
		/// </summary>
		protected object metaPropertyLock = new object();
        private object relationsLock = new object();
        private object reverseRelationsLock = new object();
		private object rootMetaClassLock = new object();
		private object changeLogActiveMapLock = new object();
		private object classifcationCacheLock = new object();

		/// <summary>
		/// Volatile, so reads made without the lock see the latest write, including the reset from
		/// ReloadTemporaryData.
		/// </summary>
		private volatile bool m_metaPropertiesLoaded;
        private MetaClass m_rootMetaClass;
		protected volatile Dictionary<string, MetaProperty> mMetaProperties;
		protected Dictionary<string, MetaProperty> m_inheritedMetaProperties;

		/// <summary>
		/// Shared change-log map built by EvaluateChangeLogActiveMapping and guarded by
		/// changeLogActiveMapLock.
		/// </summary>
		Dictionary<MetaProperty, bool> m_changeLogActiveMap;
		/// <summary>
		/// Name-keyed cache for DetermineValueChangeLogActive, guarded by the valueChangeLogCache
		/// object and only used while metadata editing is off.
		/// </summary>
		private Dictionary<string, bool> mValueChangeLogCache = new Dictionary<string, bool>();
        private object valueChangeLogCache = new object();

		/// <summary>
		/// Relation caches keyed by relation UID; null means not yet loaded, and
		/// ReloadTemporaryData sets them back to null.
		/// </summary>
		Dictionary<Guid, Relationship> m_relations;
        Dictionary<Guid, Relationship> m_inheritedRelations;
        Dictionary<Guid, Relationship> m_reverseRelations;
        Dictionary<Guid, Relationship> m_inheritedReverseRelations;

		private object ruleLock = new object();

		/// <summary>
		/// Caches for ClassificationInterfaces and InheritedClassificationInterfaces, guarded by
		/// classifcationCacheLock and only filled while metadata editing is off.
		/// </summary>
		CYVIVEXClassList<MetaClass> m_classificationInterfacesCache;
		List<MetaClass> m_inheritedClassificationCache;

		/// <summary>
		/// Cache for AllRules, filled only while metadata editing is off.
		/// </summary>
		private CYVIVEXList<IRule> m_allRulesCache;

		#endregion
	}
}
