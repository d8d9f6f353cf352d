using System;

using CYVIVEX.Kernel;
using CYVIVEX.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Document;
using CYVIVEX.Utility;

using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Content.ACM
{
	/// <summary>
	/// Meta class scope for query objects; properties are resolved against each query and its
	/// filter class, not against one target class.
	/// </summary>
	public class MetaQueryScope : MetaClassScope, ICustomQueryScope
	{
		#region Static methods

		/// <summary>
		/// Convenient property to get metaClass of this scope.
		/// MetaClass is linked to meta info object
		/// </summary>
		/// <returns></returns>
		new public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
		{
			if (environment != null)
			{
                return environment.GetSystemMetaClass(SystemObjects.META_QUERY_SCOPE);
            }
			return null;
		}

		#endregion 

		#region Methods

		protected override ScopedContentAbstract CreateContentAbstractInstance(ContentClass content, Context context)
		{
			// Content that is not a query yields null, and callers must handle a null summary.
			if (content is Query)
			{
				// create document abstract instance for document meta class
				return new QueryAbstract((Query)content, this);
			}
			return null;
		}

		/// <summary>
		/// no change for query scope
		/// </summary>
		/// <param name="mProp"></param>
		/// <returns></returns>
		protected override MetaProperty GetRealMetaProperty(MetaProperty mProp)
		{
			// The property is used unchanged and is not replaced by a target class property.
			return mProp;
		}

		#region -->> IContextScope Interface implementation <<<--

		/// <summary>
		/// create abstract property using given meta property
		/// </summary>
		/// <param name="content"></param>
		/// <param name="context"></param>
		/// <param name="mProperty"></param>
		/// <returns></returns>
		protected override BaseProperty CreateAbstractProperty(ContentClass content, Context context, MetaProperty mProperty)
		{
			bool isOnFilterTarget = false;
			if (content != null && content is Query)
			{
				// Resolution covers autonomous properties, properties taken from the query, filter
				// class properties and free text.
				MetaProperty targetMetaProperty = QueryScope.FindMetaProperty(this, content as IQuery, mProperty, out isOnFilterTarget);
			
				// Falls back to the scope's own property type when nothing in the query resolves.
				BaseProperty property = targetMetaProperty != null ? targetMetaProperty.CreateEmptyProperty() : mProperty.CreateEmptyProperty();
				if (property != null)
				{
					bool takeValueFromInstance = TakePropertyValueFromQueryInstance(content as IQuery, mProperty);
					// Filter class values are copied only when the property is taken from the
					// query instance; the non-short-circuit OR evaluates both.
					if (!isOnFilterTarget | takeValueFromInstance)
					{
						CopyCustomizedValues((Query)content, property);
					}
					if (context != null)
					{
						string formatString = context.FormatString(mProperty.PropertyType);
						if (!string.IsNullOrEmpty(formatString))
						{
							property.FormatString = formatString;
						}
					}
                    // Properties taken from the query instance are always locked, even when the
                    // scope allows writing.
                    if (!this.WriteAccessOnProperty(mProperty) | takeValueFromInstance)
                    {
                        property.Lock();
                    }
                    return property;
				}
			}
			return null;
		}

        /// <summary>
        /// Returns TRUE if the defined property can changeable (enabled for editing), FALSE if property have to be readonly
        /// If no meta property in scope with corresponding name is found, the 
        /// decorated meta property is used for query of this scope.
        /// </summary>
        /// <param name="mProp">CYVIVEX.Kernel.MetaProperty</param>
        /// <returns>bool</returns>
        [MethodCustomizing(true)]
		protected virtual bool TakePropertyValueFromQueryInstance(IQuery query, MetaProperty mp)
		{
			return QueryScope.TakePropertyValueFromQueryInstance(query, mp);
		}

		public bool TakePropertyValueFromQueryInstanceCustom(IQuery query, MetaProperty mp)
		{
			return this.TakePropertyValueFromQueryInstance(query, mp);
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
		#endregion -->> IContextScope Interface implementation <<<--

		#endregion Methods
	}

	/// <summary>
	/// Summary of a query; reports the query's own UID as meta class ID.
	/// </summary>
	public class QueryAbstract : ScopedContentAbstract
    {
        // Protected properties
        protected Query QueryInstance { get; set; }

        #region Constructors

        // Constructor.
        public QueryAbstract(Query query, QueryScope scope)
            : base(query,null,scope)
        {
            this.QueryInstance = query;
        } 

		// Constructor.
		public QueryAbstract(Query query, IContextScope scope)
			: base(query, null, scope)
		{
			this.QueryInstance = query;
		} 
        #endregion


        /// <summary>
        /// MetaClassID is used to prevent throw away of queries
        /// </summary>
        public override Guid? MetaClassID
        {
            get
            {
                if (QueryInstance != null)
                {
                    // Unlike a class summary, the meta class ID here is the query's UID.
                    return QueryInstance.UID;
                }
                return null;
            }
        }
    }
}
