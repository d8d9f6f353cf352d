using System;
using System.Linq;

using System.Collections.Generic;
using System.Reflection;

using CYVIVEX.Content;
using CYVIVEX.Kernel.SystemRule;


namespace CYVIVEX.Kernel
{
	
    /// <summary>
	/// a relationship may define a relation on left or on right side (or both to get many-to-many relation)
	/// </summary>
    public class Relationship : CYVIVEX.Content.ContentClass
    {

        #region fields

		private object relationLock = new object();
		#endregion

		#region .ctor

		/// <summary>
		/// default ctor
		/// </summary>
		public Relationship()
			: base()
		{
		}

		#endregion

		#region static properties

		/// <summary>
		/// gets the meta class of this component
		/// </summary>
		public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
		{
			if (environment != null)
			{
				return environment.GetSystemMetaClass(SystemObjects.RELATION);
			}
			return null;
		}

		#endregion

		#region internal methods

		/// <summary>
		/// returns all Relation data items of the given left object
		/// </summary>
		/// <param name="ownerObject">a left object</param>
		/// <returns>a list of related relation data</returns>
		internal virtual CYVIVEXClassList<RelationData> RelatedDataItems(RelationalObject ownerObject)
		{
            // Lookup failures are logged and turned into an empty list, so callers never see an
            // exception or a null.
            try
            {
				return Environment.CYVIVEXDataFactory().RelationDataObjects(ownerObject, this);
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(60, this, ex);
            }
            return new CYVIVEXClassList<RelationData>();
		}

		/// <summary>
		/// returns all Relation data items of the given right object
		/// </summary>
		/// <param name="childObject">a right object</param>
		/// <returns>a list of related relation data</returns>
		internal virtual CYVIVEXClassList<RelationData> ReverseRelatedDataItems(RelationalObject childObject)
		{
            try
            {
				return Environment.CYVIVEXDataFactory().ReverseRelationDataObjects(childObject, this);
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(61, this, ex);
            }
            return new CYVIVEXClassList<RelationData>();
		}

		#endregion

		#region public methods

		/// <summary>
		/// Returns the related objects in this relation - starting from the param object (owner) on a n:m relation
		/// </summary>
		public virtual CYVIVEXClassList<RelationalObject> RelatedObjects(RelationalObject owner)
		{
			try
			{
				return Environment.CYVIVEXDataFactory().RelatedObjects(this, owner);
			} 
			catch(Exception ex)
			{
				CYVIVEXKernel.LogException(62, this, ex);
			}
			return new CYVIVEXClassList<RelationalObject>();
		}

		/// <summary>
		/// Returns the related objects in this relation - starting from the param object (child) on a n:m relation
		/// </summary>
		public virtual CYVIVEXClassList<RelationalObject> ReverseRelatedObjects(RelationalObject childObject)
		{
			try
			{
				return Environment.CYVIVEXDataFactory().ReverseRelatedObjects(this, childObject);
			} 
			catch(Exception ex)
			{
				CYVIVEXKernel.LogException(63, this, ex);
			}
			return new CYVIVEXClassList<RelationalObject>();
		}

		#endregion

		#region public properties

			#region Relation Sides

		private bool m_assertionLeftTargetMissingThrown;

		/// <summary>
		/// gets the target metaclass on left side
		/// </summary>
		/// <value>A metaclass</value>
		public virtual MetaClass TargetTypeLeft
		{
			// Returns null when the linked object is missing or is not a metaclass.
			get
			{
				BaseClass linkedObject = this.GetLinkedObject(SystemStrings.TARGETTYPELEFT);
				if (linkedObject is MetaClass)
				{
					return (MetaClass)linkedObject;
				}
				// the message only needs to be logged once per relationship
				if (!m_assertionLeftTargetMissingThrown)
				{
					// print trace message
					CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10220, this);
					// remember that message was sent
					m_assertionLeftTargetMissingThrown = true;
				}
				return null;
			}
		}

		/// <summary>
		/// gets the target metaclass on right side
		/// </summary>
		/// <value>A metaclass</value>
		public virtual MetaClass TargetTypeRight
		{
			get
			{
			    // skip this rules in MetaDataLoader since SystemStrings are not reachable and cause an exception
			    if (Environment != null)
				{
                    Guid systemSelective;

                    // The context-infrastructure and view-root relations only mark root nodes, so
                    // they report no right target even when one is linked.
                    if (Environment.TryGetSystemObjectUID(SystemObjects.RELATION_CONTEXT_INFRASTRUCTURE, out systemSelective))
                    {
						if (systemSelective.Equals(this.UID))
						{
                            // in the case of context (context editor) this relation has no meaning 
                            // but is needed to mark root nodes
                            return null;
						}
                    }

                    if (Environment.TryGetSystemObjectUID(SystemObjects.RELATION_VIEW_ROOT, out systemSelective))
                    {
						if (systemSelective.Equals(this.UID))
						{
	                        // in the case of view (view editor) this relation has no meaning 
		                    // but is needed to mark root nodes
			                return null;
						}
                    }
				}

				//check the right side
                BaseClass linkedObject = this.GetLinkedObject(SystemStrings.TARGETTYPERIGHT);
				if (linkedObject is MetaClass)
				{
					return (MetaClass)linkedObject;
				}
				return null;
			}
		}
		#endregion


		public virtual MetaClass DataMetaClassType
		{
			get
            {
                BaseClass objRel = GetLinkedObject(SystemStrings.RELATIONDATA);
				if ((objRel != null) && objRel is MetaClass)
				{
					return (MetaClass)objRel;
				}
				return null;
			}
			set
			{
                SetLinkedObject(SystemStrings.RELATIONDATA, value);
			}
		}

		/// <summary>
		/// gets the metaclass for 'property' properties
		/// </summary>
		/// <value>A metaclass</value>
		public virtual MetaClass DataMetaClass
		{
			get
			{
				lock(relationLock)
				{
                    BaseClass objRel = GetLinkedObject(SystemStrings.RELATIONDATAMETACLASS);
					if ((objRel != null) && objRel is MetaClass)
					{
						return (MetaClass)objRel;
					}
					return null;
				}
			}
		}
		/// <summary>
		/// Swaps a trailing "Template" for "Data". Example: "X.Relationship.Template" gives
		/// "X.Relationship.Data". Any other namespace is returned unchanged.
		/// </summary>
		protected virtual string DetermineNamespaceForDataMetaClassDerivate(string originNamespace)
		{
			//the relationship namespace is ...Relationship.Template. 
			//set the namespace it to  ...Relationship.Data
			if (originNamespace.EndsWith(TEMPLATE_NAMESPACE))
			{
				return originNamespace.Substring(0, originNamespace.Length - TEMPLATE_NAMESPACE.Length) + DATA_NAMESPACE;
			}

			return originNamespace;
		}


		protected virtual MetaClass CreateNewDataMetaClass()
		{
			// Holds the same lock as DataMetaClass, so a reader never sees the link half set.
			lock(relationLock)
			{
				MetaClass resultMetaClass = null;
				try
				{
					// Without a template metaclass nothing is created and null is returned. Any
					// failure during creation is logged and also yields null.
					MetaClass metaClass = DataMetaClassType;
					if (metaClass != null)
					{
						// create derivate
						resultMetaClass = (MetaClass)metaClass.CreateNewDerivate();
						// The derivate gets the relationship's name, and its namespace is moved
						// from the template namespace to the data namespace.
						resultMetaClass.Name = this.Name;
						resultMetaClass.Namespace = this.DetermineNamespaceForDataMetaClassDerivate(resultMetaClass.Namespace);
						// restore links to relation
						SetLinkedObject(SystemStrings.RELATIONDATAMETACLASS, resultMetaClass);
					}
				}
				catch (Exception ex)
				{
					CYVIVEXKernel.LogException(221, this, ex);
				}
				return resultMetaClass;
			}
		}
		static public string TEMPLATE_NAMESPACE = "Template";
		static public string DATA_NAMESPACE = "Data";
		/// <summary>
		/// gets a value indicating whether the deletion of the owner shall cause 
		/// the deletion of the related right object(s)
		/// </summary>
		/// <value>A bool</value>
		public virtual bool DeleteCascade
		{
			get
			{
				BaseProperty prop;
				if (TryGetSystemProperty(SystemStrings.DELETECASCADE, typeof(Property<bool>), out prop))
				{
					return ((Property<bool>)prop).Value;
				}
				return false;
			}
		}

		/// <summary>
		/// gets a value indicating wheter this relation references a document
		/// </summary>
		public virtual bool IsDocumentRelation
		{
			get
			{
				MetaClass targetClass = TargetTypeRight;
				return (targetClass != null) && (targetClass.ClassType == MetaClassTypes.Document);
			}
		}
		#endregion

		#region overriden methods
		private void UpdateRelatedMetaClasses()
		{
			if (TargetTypeLeft != null)
			{
				TargetTypeLeft.Updated();
			}
			if (TargetTypeRight != null)
			{
				TargetTypeRight.Updated();
			}
		}
		protected override void InternalPrepareForSave (IObjectUpdateInformation updateInformation)
		{
			// A data metaclass is created lazily on the first save after a template type has been
			// set, and only when none is linked yet.
			if ((DataMetaClassType != null) && (this.DataMetaClass == null))
			{
				this.CreateNewDataMetaClass();
			}
			base.InternalPrepareForSave(updateInformation);
		}

		protected override void InternalOnSaved()
		{
			// Both target metaclasses are told about the saved relationship so they can refresh
			// what they derive from it.
			UpdateRelatedMetaClasses();
			base.InternalOnSaved();
		}
		public override CYVIVEXClassList<BaseClass> PrimaryChilds()
		{
			// The data metaclass is counted as a primary child, so it is handled together with the
			// relationship.
			var result = base.PrimaryChilds();
			MetaClass dataMetaClass = DataMetaClass;
			if (dataMetaClass != null)
			{
				result.Add(dataMetaClass);
			}
			return result;
		}

		public override CYVIVEXClassList<BaseClass> UnsavedPrimaryChilds()
		{
			var result = base.UnsavedPrimaryChilds();
			MetaClass dataMetaClass = DataMetaClass;
			// Only an unsaved data metaclass is listed, so an already saved one is not saved
			// again.
			if ((dataMetaClass != null) && !dataMetaClass.IsSaved())
			{
				result.Add(dataMetaClass);
			}
			return result;
		}
		#endregion
	
		#region rules

		/// <summary>
		/// overriden active rules
		/// </summary>
		/// <value>
		/// A list of rules
		/// </value>
		protected override List<IRule> ActiveRules
		{
			get
			{
                var result = base.ActiveRules;
			    result.Add(new SystemObjectNameRule(Environment));
                // Relationship names must be unique among all relationship instances.
                result.Add(new UniqueNameRule (Environment, Relationship.SystemMetaClass (Environment)));
			    return result;
			}
		}
		#endregion
	}
}
