using System;
using System.Linq;
using System.Collections.Generic;

using CYVIVEX.Content;
using CYVIVEX.Kernel.Utility;


namespace CYVIVEX.Kernel
{
	/// <summary>
	/// a reference indicates that a meta class is a reference list
	/// </summary>
    public class Reference : CYVIVEX.Content.ContentClass
    {
		#region .ctor

		/// <summary>
		/// default ctor
		/// </summary>
		public Reference()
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
			// Without an environment there is no system metaclass to look up, so callers get null
			// instead of an exception.
			if (environment != null)
			{
				return environment.GetSystemMetaClass(SystemObjects.REFERENCE);
			}
			return null;
		}
		#endregion


		#region public methods


		/// <summary>
		/// returns all reference objects, which represents a list for the given meta class
		/// </summary>
		public static CYVIVEXClassList<Reference> ReferencesToMetaClass(CYVIVEXEnvironment environment, MetaClass metaClass, bool acceptParentMetaClassTargets = true)
		{
			// An empty list is returned for a null metaclass, a missing reference metaclass, or no
			// match; the result is never null.
			var references = new CYVIVEXClassList<Reference>();
			if (metaClass != null)
			{
				MetaClass systemReferenceClass = Reference.SystemMetaClass(environment);
				if (systemReferenceClass != null)
				{
					foreach (var reference in systemReferenceClass.Instances().OfType<Reference>())
					{
						var referenceTarget = reference.TargetMetaClass;
						if (referenceTarget != null)
						{
						    // With acceptParentMetaClassTargets, a reference whose target is an
						    // ancestor of metaClass also counts; otherwise only an exact target
						    // match is accepted.
						    var isReferencedMetaClass = acceptParentMetaClassTargets
						        ? metaClass.IsDerivateOf(referenceTarget)
						        : metaClass.Equals(referenceTarget);

							if (isReferencedMetaClass)
							{
								references.Add(reference);
							}
						}
					}
				}
			}
			return references;
		}
		#endregion


		#region public properties

		/// <summary>
		/// gets a metaclass, which is referenced
		/// </summary>
		/// <value>A metaclass</value>
		public virtual MetaClass TargetMetaClass
		{
			get
			{
				// The target is looked up once and cached. A missing, null or empty Guid leaves
				// the cache null, so the lookup is retried on every get until a target exists.
				if (m_cachedTargetMetaClass == null)
				{
					BaseProperty prop;
					if (TryGetSystemProperty(SystemStrings.TARGETTYPE, typeof(Property<System.Guid?>), out prop))
					{
						var propValue = ((Property<System.Guid?>)prop).Value;
						if (propValue.HasValue && propValue != Guid.Empty)
						{
							m_cachedTargetMetaClass = Environment.CYVIVEXDataFactory().MetaClass(propValue.Value);
						}
					}
				}
				return m_cachedTargetMetaClass;
			}
			// Writes the link and the cache together so the cached target never lags behind the
			// stored property.
			internal set
			{
				// when the metaclass instance gets changed - handle the cache
				SetLinkedObject(SystemStrings.TARGETTYPE, value);
				m_cachedTargetMetaClass = value;
			}
		}
		MetaClass m_cachedTargetMetaClass;
		#endregion


        #region other
        List<MetaProperty> m_metaPropertyCache;
        List<MetaProperty> m_poolMetaPropertyCache;

        /// <summary>
        /// Fills the direct metaproperty cache and, on request, the pool cache. The direct cache is
        /// rebuilt only when empty or while metadata editing is enabled, but the pool cache is
        /// always rebuilt from it when requested and cleared otherwise.
        /// </summary>
        bool EvaluateUsedByMetaProperties(bool includePoolMetaProperties)
        {
            m_poolMetaPropertyCache = includePoolMetaProperties ? new List<MetaProperty>() : null;
            if ((m_metaPropertyCache == null) || Environment.MetaDataEditingEnabled())
            {
                m_metaPropertyCache = new List<MetaProperty>();
                var metaClassMetaProperty = Environment.GetSystemMetaClass(SystemObjects.METAPROPERTY);
                string referenceSearchAttribute;
                if (
					(metaClassMetaProperty != null)
					&& (Environment.TryGetSystemString(SystemStrings.REFERENCE, out referenceSearchAttribute))
				   )
                {
                    var query = Query.CreateTemporaryInstance(Environment, metaClassMetaProperty);
                    if (query != null)
                    {
                        // Finds every metaproperty whose reference attribute points at this
                        // reference. Results that are not MetaProperty are skipped.
                        query.AddSearchCriterion(referenceSearchAttribute, -1, this, QuerySearchItemOperator.Equals, true);
                        foreach (var bc in query.Evaluate())
                        {
                            if (bc is MetaProperty)
                            {
                                m_metaPropertyCache.Add((MetaProperty)bc);
                            }
                        }
                    }
                }
            }
            if (includePoolMetaProperties)
            {
                foreach (var metaProperty in m_metaPropertyCache)
                {
                    m_poolMetaPropertyCache.AddRange(metaProperty.UsedByPoolMetaProperties());
                }
            }
            // Always true with the shown code, because both caches are assigned above before this
            // check.
            return ((m_metaPropertyCache != null) && (!includePoolMetaProperties || (m_poolMetaPropertyCache != null)));
        }
        #endregion

        #region public methods
        /// <summary>
        /// Returns all metaproperties which will use this reference for property initialization
        /// </summary>
        public virtual CYVIVEXClassList<MetaProperty> UsedByMetaProperties(bool includePoolMetaProperties = true)
        {
            var result = new CYVIVEXClassList<MetaProperty>();
            bool evaluateMetaProperties = true;
            bool evaluatePoolMetaProperties = includePoolMetaProperties;

            // The pool branch also refreshes the direct cache, so only one evaluation runs per
            // call.
            if (includePoolMetaProperties)
            {
                if ((m_poolMetaPropertyCache == null)
                    || Environment.MetaDataEditingEnabled())
                {
                    evaluatePoolMetaProperties = EvaluateUsedByMetaProperties(true);
                }
            }
            else if ((m_metaPropertyCache == null)
                    || Environment.MetaDataEditingEnabled())
            {
                evaluateMetaProperties = EvaluateUsedByMetaProperties(false);
            }
            // evaluateMetaProperties stays true when the cache is reused, so the cached list is
            // added without a new query.
            if (evaluateMetaProperties)
            {
                result.AddRange(m_metaPropertyCache);
            }
            if (evaluatePoolMetaProperties)
            {
                result.AddRange(m_poolMetaPropertyCache);
            }

            return result;
        }

        #endregion

        #region  public overridden properties

        /// <summary>
        /// Gets or sets the DisplayString of the object which depends on the name and target type.
        /// </summary>
        /// <value>
        /// The display string.
        /// </value>
        /// <remarks>
		/// Is used by the system editing view.
        /// </remarks>
        public override string Description
        {
            get
            {
                string disp = base.Description;
                // check whether targettype is set
                if (TargetMetaClass != null)
                {
                    // An empty name becomes "=>" so that the target name gets appended to it.
                    if (string.IsNullOrEmpty(disp))
                    {
                        disp = "=>";
                    }
                    // add target type only if disp ends with "=>" - else no automatism since user maybe put custom name
                    if (disp.EndsWith("=>"))
                    {
                        // The target Name is used only when the target has no description.
                        if (string.IsNullOrEmpty(TargetMetaClass.Description))
                        {
                            disp += " " + TargetMetaClass.Name;
                        }
                        else
                        {
                            disp += " " + TargetMetaClass.Description;
                        }
                    }
                }
                return disp;
            }
            set { base.Description = value; }
        }
        #endregion
    }
}
