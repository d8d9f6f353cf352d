using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

using CYVIVEX.Kernel;
using CYVIVEX.Content;
using CYVIVEX.Utility;
using CYVIVEX.Service;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Kernel.Attributes;

using MetaProperty = CYVIVEX.Kernel.MetaProperty;

namespace CYVIVEX.Content.ACM
{
	/// <summary>
	/// Scope bound to a single linked query instance; it applies only to that query object.
	/// </summary>
	public class QueryScope : ContextScope, ICustomQueryScope
	{
        #region Static methods

        /// <summary>
        /// Convenient property to get metaClass of this scope.
        /// MetaClass is linked to meta info object
        /// </summary>
        /// <returns></returns>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
            {
                return environment.GetSystemMetaClass(SystemObjects.QUERYSCOPE);
            }
            return null;
        } 
        #endregion Static methods

		/// <summary>
		/// contributes the query instance to the properties
		/// </summary>
		/// <returns></returns>
		public virtual IQuery QueryInstance
		{
			get
			{
				BaseClass queryBase = this.GetLinkedObject(SystemStrings.QUERYINSTANCE);
				if (queryBase != null && queryBase is IQuery)
				{
					return (IQuery)queryBase;
				}
				return null;
			}
			set
			{
				// Values that are not base class objects are ignored and the existing link is
				// kept.
				if (value is BaseClass)
				{
                    SetLinkedObject(SystemStrings.QUERYINSTANCE, (BaseClass)value);
                }
			}
		}

		/// <summary>
		/// scope ID equals to query instance UID
		/// </summary>
		/// <returns></returns>
		public override Guid ScopeID
		{
			get
			{
				if (QueryInstance != null)
				{
					return QueryInstance.UID;
				}
				return Guid.Empty;
			}
		}

		/// <summary>
		/// Create metaproperties list based on contained base properties
		/// </summary>
		/// <returns></returns>
		protected internal override CYVIVEXClassList<MetaProperty> EvaluateBaseMetaPropertyCollection()
		{
			CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();

			if (this.QueryInstance != null)
			{
				CYVIVEXClassList<QueryItem> queryItems = null;
				if (this.QueryInstance is Query)
				{
					queryItems = ((Query)this.QueryInstance).QueryItems();
				}

				// go throw the collection of given base meta properties 
				// and add the special query instance meta properties
				foreach (MetaProperty sourceProperty in base.EvaluateBaseMetaPropertyCollection())
				{
					bool isOnFilterTarget;
					// Scope properties that cannot be resolved against the query are left out of
					// the list.
					MetaProperty mProperty = this.FindMetaProperty(sourceProperty, out isOnFilterTarget);
					if (mProperty != null)
					{
						List<QueryItem> selectedQueryItems = new List<QueryItem>();
						if (queryItems != null)
						{
							foreach (QueryItem item in queryItems)
							{
								// Property names are matched to query item names exactly (case
								// sensitive).
								if (item.Name.Equals(sourceProperty.Name))
								{
									selectedQueryItems.Add(item);
								}
							}
						}
						// Without matching query items the resolved property is used once;
						// otherwise each matching item gets its own temporary pool property that
						// takes the item's UID.
						if (selectedQueryItems.Count == 0)
						{
							metaProperties.Add(mProperty);
						}
						else
						{
							foreach (QueryItem item in selectedQueryItems)
							{
                                // If the pool property meta class is unavailable, properties with
                                // matching items are dropped.
                                MetaClass ppClasse = PoolMetaProperty.SystemMetaClass(this.Environment);
                                if (ppClasse != null)
                                {
                                    PoolMetaProperty newMetaProperty = (PoolMetaProperty)ppClasse.CreateTemporaryInstance();
                                    newMetaProperty.Name = mProperty.Name;
                                    newMetaProperty.Description = mProperty.Description;
                                    // Uses the item UID so two items with the same name give
                                    // separate properties; the template stays the resolved
                                    // property.
                                    newMetaProperty.SetUID(item.UID);
                                    newMetaProperty.MetaPropertyTemplate = mProperty;
                                    metaProperties.Add(newMetaProperty);
                                }
                            }
						}
					}
				}
			}

			return metaProperties;
		}

		private MetaProperty FindMetaProperty(MetaProperty linkedProperty, out bool isOnFilterTarget)
		{
			return QueryScope.FindMetaProperty(this, this.QueryInstance, linkedProperty, out isOnFilterTarget);
		}

		/// <summary>
		/// The checks run in order and the first match wins: autonomous property, query class
		/// property, filter class property (also custom), id marker scan query, then free text.
		/// </summary>
		internal static MetaProperty FindMetaProperty(ICustomQueryScope scope, IQuery query, MetaProperty linkedProperty, out bool isOnFilterTarget)
		{
			MetaProperty mProperty = null;
			isOnFilterTarget = false;

			if (linkedProperty != null && query != null)
			{
				if (linkedProperty is SystemDesignMetaProperty && ((SystemDesignMetaProperty)linkedProperty).Autonomous)
				{
					mProperty = linkedProperty;
				}
				else
				{
					// --> property is specific to this scope
					if (scope.TakePropertyValueFromQueryInstanceCustom(query, linkedProperty))
					{
						// Only the group ID, order ID and icon properties qualify here.
						mProperty = query.MetaClass.GetMetaProperty(linkedProperty.Name);
					}
					// --> a property within the filter class 
					if (mProperty == null && query.FilterClass != null)
					{
						mProperty = query.FilterClass.GetMetaProperty(linkedProperty.Name);
						if (mProperty == null)
						{
							mProperty = scope.GetFilterClassMetaPropertyCustom(linkedProperty.Name);
						}
						// True only when the property came from the filter class or its custom
						// lookup; write access depends on this flag.
						isOnFilterTarget = (mProperty != null);
					}
					// --> a property within the id marker scan query
					if (mProperty == null && query is IdMarkerScanQuery)
					{
						mProperty = linkedProperty;
					}
					// --> a property for free text search
                    if (mProperty == null && linkedProperty.Name.Equals("FREETEXT"))
                    {
                        mProperty = linkedProperty;
                    }
                }
            }
			return mProperty;
		}

		[MethodCustomizing(true)]
		protected virtual MetaProperty CustomGetFilterClassMetaProperty(string name)
		{
			return null;
		}

		public MetaProperty GetFilterClassMetaPropertyCustom(string name)
		{
			return this.CustomGetFilterClassMetaProperty(name);
		}

		/// <summary>
		/// For pool properties use information of its template if there is no corresponding poolfolder
		/// </summary>
		/// <param name="mProp"></param>
		/// <returns></returns>
		internal override ContextScope.RelationDataCacheItem GetRelationInformation(MetaProperty mProp)
		{
			ContextScope.RelationDataCacheItem cacheItem = base.GetRelationInformation(mProp);
			if (cacheItem == null)
			{
				// Pool properties created for query items fall back to their template's relation
				// data.
				PoolMetaProperty poolProp = mProp as PoolMetaProperty;
				if (poolProp != null && poolProp.MetaPropertyTemplate != null)
				{
					cacheItem = base.GetRelationInformation(poolProp.MetaPropertyTemplate);
				}
			}
			return cacheItem;
		}

		/// <summary>
		/// returns the inheritance depth level of defined MetaClass which determines the degree of relationship between the given MetaClass and its ancestors 
		/// </summary>
		/// <param name="contentObject">CYVIVEX.Content.ContentClass</param>
		/// <returns>int or -1 if there is no relation</returns>
		public override int DefinedForContent(ContentClass contentObject)
		{
			// Applies only to the linked query itself, at depth 0; every other object gets -1.
			if (contentObject != null &&
                contentObject is IQuery &&
                this.QueryInstance != null &&
                this.QueryInstance.Equals(contentObject))
			{
				return 0;
			}
			return -1;
		}

		/// <summary>
		/// returns the inheritance depth level of defined MetaClass which determines the degree of relationship between the given MetaClass and its ancestors 
		/// </summary>
		/// <param name="mc">CYVIVEX.Kernel.MetaClass</param>
		/// <returns>int or -1 if there is no relation</returns>
		public override int DefinedForMetaClass(IMetaClass mc)
		{
			// A query scope never applies by meta class.
			return -1;
		}

		public override bool InitializeMetaDefinition(IACMMetaDefintion metaDefinition, Context context)
		{
			if (this.QueryInstance != null && this.InternalInitMetaDefintion(metaDefinition, context, this.QueryInstance.MetaClass))
			{
				// The definition ID becomes the query UID, and it is set only after initialization
				// succeeds.
				metaDefinition.ID = this.QueryInstance.UID;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Evaluation of display string used for this scope.
		/// </summary>
		/// <returns></returns>
		protected override string EvaluateMetaDefDisplayString(MetaClass targetMetaClass)
		{
			// --> return internal defined display string
			if (this.QueryInstance != null && this.QueryInstance is Query)
			{
				return ((Query)this.QueryInstance).DisplayString;
			}
			return base.EvaluateMetaDefDisplayString(targetMetaClass);
		}

		protected bool IsOfflineQuery()
		{
			foreach (MetaClass mClass in this.ClassificationInterfaces)
			{
				if (mClass is OfflineQueryClassification)
				{
					return true;
				}
			}
			return false;
		}
		
		protected override int EvaluateIndexCount(IACMMetaProperty metaProperty, Context context)
		{
			if (metaProperty != null && context != null)
			{
				// The offline query property gets one index per target class in the context; other
				// properties of an offline query get 2, and everything else gets 0.
				if (metaProperty.ID.Equals(OfflineQueryClassification.METAPROP_GUID))
				{
					Guid[] targets = this.QueryTargetMetaClasses(context);
					if (targets != null)
					{
						return targets.Length;
					}
				}
				else if (IsOfflineQuery())
				{
					return 2;
				}
			}
			return 0;
		}

		/// <summary>
		/// Returns whether the given property is writable within this scope
		/// </summary>
		/// <param name="mProp"></param>
		/// <returns></returns>
		public override bool WriteAccessOnProperty(MetaProperty mProp)
		{
			bool isOnFilterTarget;
			MetaProperty linkedProperty = this.FindMetaProperty(mProp, out isOnFilterTarget);
			if (linkedProperty != null)
			{
				// Resolved properties are writable only when they come from the filter class;
				// query and autonomous ones are read-only.
				return isOnFilterTarget;
			}
			else
			{
				return base.WriteAccessOnProperty(mProp);
			}
		}

		/// <summary>
		/// create content abstract instance 
		/// </summary>
		/// <param name="content"></param>
		/// <param name="context"></param>
		/// <returns></returns>
		protected override ScopedContentAbstract CreateContentAbstractInstance(ContentClass content, Context context)
		{
			IQuery query = QueryInstance;
			// A summary is made only for the linked query itself; any other content yields null.
			if (query != null && query is Query && ((Query)query).Equals(content))
			{
				// create document abstract instance for document meta class
				return new QueryAbstract((Query)query, this);
			}
			return null;
		}

		/// <summary>
		/// create abstract property using given meta property
		/// </summary>
		/// <param name="content"></param>
		/// <param name="context"></param>
		/// <param name="mProperty"></param>
		/// <returns></returns>
		protected override BaseProperty CreateAbstractProperty(ContentClass content, Context context, MetaProperty mProperty)
		{
			bool isOnFilterTarget;
			MetaProperty targetMetaProperty = this.FindMetaProperty(mProperty, out isOnFilterTarget);

			BaseProperty property = targetMetaProperty != null ? targetMetaProperty.CreateEmptyProperty() : mProperty.CreateEmptyProperty();

			if (property != null)
			{
				// The cast throws when the linked query is not a Query; CreateContentAbstract's
				// catch logs it and returns null.
				if (!isOnFilterTarget || this.TakePropertyValueFromQueryInstance(mProperty))
				{
					CopyCustomizedValues((Query)QueryInstance, property);
				}
				if (context != null)
				{
					string formatString = context.FormatString(mProperty.PropertyType);
					if (!string.IsNullOrEmpty(formatString))
					{
						property.FormatString = formatString;
					}
				}
				if (!this.WriteAccessOnProperty(mProperty))
				{
					property.Lock();
				}

				return property;
			}
			return null;
		}
		#region -->> IContextScope Interface implementation <<<--
		/// <summary>
		/// creates a object abstract based on the properties of the given object
		/// </summary>
		/// <param name="content">this content object is the basis for the object abstract</param>
		/// <param name="context">if a context is given, format string will be read from context</param>
		/// <returns>return parameter is the properties which are assigned to the defined </returns>
		public override ScopedContentAbstract CreateContentAbstract(ContentClass content, Context context)
		{
			if (content == null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodInfo.GetCurrentMethod(), 13023, this);
				return null;
			}

			try
			{
				ScopedContentAbstract abstrInstance = CreateContentAbstractInstance(content, context);

				if (abstrInstance != null)
				{
					foreach (MetaProperty mProperty in MetaProperties())
					{
						BaseProperty property = CreateAbstractProperty(content, context, mProperty);
						if (property != null)
						{
							abstrInstance.AddProperty(property);
						}
					}
					return abstrInstance;
				}
			}
			catch (Exception x)
			{
				CYVIVEXKernel.LogException(3010, this, x);
			}
			return null;
		}

        /// <summary>
        /// creates a object abstract using the defined content object and it's referenced MetaClass
        /// </summary>
        /// <param name="content">this content object is the basis for the object abstract</param>
        /// <param name="metaDefinition">uses this meta definition as a template for the object abstract</param>
        /// <returns>return parameter is the properties which are assigned to the defined </returns>
        public override IScopedContentAbstract CreateContentAbstract(IContentClass content, MetaDefinition metaDefinition)
		{
			// Abstract for TargetMetaClass not supported by queryscope
			return null;
		}

		#endregion

		/// <summary>
		/// Returns TRUE if the defined property can changeable (enabled for editing), FALSE if property have to be readonly.
		/// </summary>
		/// <param name="mProp">CYVIVEX.Kernel.MetaProperty</param>
		/// <returns>bool</returns>
		[MethodCustomizing(true)]
		protected virtual bool TakePropertyValueFromQueryInstance(MetaProperty mp)
		{
			return TakePropertyValueFromQueryInstance(this.QueryInstance, mp);
		}

		/// <summary>
		/// The query argument is ignored; the linked query instance is used instead.
		/// </summary>
		public bool TakePropertyValueFromQueryInstanceCustom(IQuery query, MetaProperty mp)
		{
			return this.TakePropertyValueFromQueryInstance(mp);
		}

		/// <summary>
		/// True only for integer group or order ID properties, or an image icon property, that the
		/// query's own meta class defines.
		/// </summary>
		public static bool TakePropertyValueFromQueryInstance(IQuery query, MetaProperty mp)
		{
			if (query != null && mp != null && !String.IsNullOrEmpty(mp.Name))
			{
				MetaProperty mProperty = null;
				if (mp.Name.Equals("GROUPID") && mp.PropertyType == PropertyTypes.PT_INT)
				{
					mProperty = query.MetaClass.GetMetaProperty(mp.Name);
				}
				if (mp.Name.Equals("ORDERID") && mp.PropertyType == PropertyTypes.PT_INT)
				{
					mProperty = query.MetaClass.GetMetaProperty(mp.Name);
				}
				if (mp.Name.Equals(ObjectWithIconClassification.ICON_NAME) && mp.PropertyType == PropertyTypes.PT_IMAGE)
				{
					mProperty = query.MetaClass.GetMetaProperty(mp.Name);
				}
				return mProperty != null;
			}
			return false;
		}

		/// <summary>
		/// implementation verification
		/// </summary>
		/// <param name="classification"></param>
		/// <returns></returns>
		public override bool ImplementsInterface(MetaClass classification)
		{
			// handle the rare case it's NULL
			if (classification != null)
			{
				// Without a linked query that is a content object, every non-null classification
				// counts as not implemented.
				if (QueryInstance != null && QueryInstance is ContentClass)
				{
					IImplementationVerifier<QueryScope> implVerifier = GetImplementationVerifier(classification);
					if (implVerifier != null)
					{
						return implVerifier.RequirementsImplemented(this);
					}
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// get implementation verifier 
		/// </summary>
		/// <param name="classification"></param>
		/// <returns></returns>
		public virtual IImplementationVerifier<QueryScope> GetImplementationVerifier(MetaClass classification)
		{
			return new QueryScopeImplementationVerifier(classification);
		}

        /// <summary>
        /// Extends the base class implementation by at marking generated meta properties as a part of a query
        /// </summary>
        /// <param name="metaProperty"></param>
        /// <param name="context"></param>
        /// <param name="targetMetaClass"></param>
        /// <param name="mProperty"></param>
        /// <returns></returns>
        protected override bool InternalInitMetaProperty(IACMMetaProperty metaProperty, Context context, MetaClass targetMetaClass, MetaProperty mProperty)
        {
            if (metaProperty != null)
            {
                metaProperty.IsQueryProperty = true;
            }
            return base.InternalInitMetaProperty(metaProperty, context, targetMetaClass, mProperty);
        }

		/// <summary>
		/// Query target classes taking the archive set into account
		/// </summary>
		/// <param name="ctx"></param>
		/// <returns></returns>
		public virtual Guid[] QueryTargetMetaClasses(Context ctx)
		{
			if (ctx != null)
			{
				CYVIVEXClassList<MetaClass> metaClasses = ctx.MetaClasses();
				// Returns null when the context has no classes or the query has no filter class;
				// an empty array means none of them is in the context.
				if (metaClasses != null && metaClasses.Count > 0 && QueryInstance != null && QueryInstance.FilterClass != null)
				{
					List<Guid> idArray = new List<Guid>();
					// The filter class comes first, then its derived classes, each only if present
					// in the context.
					if (metaClasses.Contains(QueryInstance.FilterClass))
					{
						idArray.Add(QueryInstance.FilterClass.UID);
					}
					foreach (MetaClass derivMC in QueryInstance.FilterClass.AllDerivates())
					{
						if (metaClasses.Contains(derivMC))
						{
							idArray.Add(derivMC.UID);
						}
					}
					return idArray.ToArray();
				}
			}
			return null;
		}
    }
}
