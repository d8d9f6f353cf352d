using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using CYVIVEX.Kernel;
using CYVIVEX.Content;
using CYVIVEX.Utility;
using CYVIVEX.Service;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Document;

using MetaProperty = CYVIVEX.Kernel.MetaProperty;

namespace CYVIVEX.Content.ACM
{
	/// <summary>
	/// Scope bound to one meta class; applies to content whose class equals or derives from that
	/// class.
	/// </summary>
	public class MetaClassScope : ContextScope
	{
		/// <summary>
		/// Convenient property to get metaClass of this scope.
		/// MetaClass is linked to meta info object
		/// </summary>
		/// <returns></returns>
		public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
		{
			if (environment != null)
			{
                return environment.GetSystemMetaClass(SystemObjects.METACLASSSCOPE);
            }
			return null;
		}

		/// <summary>
		/// returns the metaclass object of meteinfo object
		/// </summary>
		/// <returns></returns>
		public virtual MetaClass TargetMetaClass
		{
			get
			{
				// Null when no meta class is linked; every member that depends on it must handle
				// that.
				BaseClass  metaClassBase = GetLinkedObject(SystemStrings.METACLASS);

				if (metaClassBase != null && metaClassBase is MetaClass)
				{
					return (MetaClass)metaClassBase;
				}
				return null;
			}
			set
			{
				SetLinkedObject(CYVIVEX.Kernel.SystemStrings.METACLASS, value);
			}
		}

		/// <summary>
		/// scope id of this scope
		/// </summary>
		/// <returns></returns>
		public override Guid ScopeID
		{
			get
			{
				if (TargetMetaClass != null)
				{
					return TargetMetaClass.UID;
				}
				return Guid.Empty;
			}
		}

		// --------------------------------------------------------------------------	
		#region -->>> Methods <<<--
		// --------------------------------------------------------------------------

		// --------------------------------------------------------------------------	
		#region Position

		/// <summary>
		/// create content abstract instance 
		/// </summary>
		/// <param name="content"></param>
		/// <param name="context"></param>
		/// <returns></returns>
		protected override ScopedContentAbstract CreateContentAbstractInstance(ContentClass content, Context context)
		{
			// Document classes get a document summary without a property hash, even when a context
			// is given.
			if (content.MetaClass.InheritedClassType == MetaClassTypes.Document)
			{
				return new DocumentContentAbstract(content, this.TargetMetaClass, this);
			}
			// only properties used for detecting difference
			else if (context != null)
			{
				// The hash covers only properties compared by value, so a change to any other
				// property does not alter the hash.
				CYVIVEXClassList<MetaProperty> metaProperties = this.GetMetaPropertiesToBeCompared(ValueCompareModes.CompareValue);
				List<string> propNames = new List<string>();
				foreach (MetaProperty mProp in metaProperties)
				{
					propNames.Add(mProp.Name);
				}
				int propertyHash = ValueCompareUtility.GetPropertyHash(content, propNames);
				return new ScopedContentAbstract(content, this.TargetMetaClass, this, propertyHash);
			}
			return new ScopedContentAbstract(content, this.TargetMetaClass, this);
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
			BaseProperty p = null;

			// Properties the content has are copied as a fingerprint; sorted item properties the
			// content lacks still appear, with an empty value.
			if (content.TryGetProperty(mProperty.Name, out p))
			{
				BaseProperty property = p.CreateFingerPrint(false);
				if (property != null)
				{
					// Format string and lock are applied after the customized values are copied,
					// so the context format replaces a copied one.
					CopyCustomizedValues(content, property);

					if (context != null)
					{
						string formatString = context.FormatString(property.PropertyType);
						if (!string.IsNullOrEmpty(formatString))
						{
							property.FormatString = formatString;
						}
					}
					// Properties the scope cannot write are locked in the summary so they cannot
					// be edited there.
					if (!this.WriteAccessOnProperty(mProperty))
					{
						property.Lock();
					}
					return property;
				}
			}
			else if (mProperty is SystemDesignMetaProperty)
			{
				if (((SystemDesignMetaProperty)mProperty).IsSortedItemProperty)
				{
					BaseProperty p2 = mProperty.CreateEmptyProperty();
					if (p2 != null)
					{
						// Closing init mode after a null init value leaves the property empty but
						// out of init mode.
						p2.InitSetValue(null);
						p2.CloseInitMode();
						return p2;
					}
				}
			}
			return null;
		}

		#endregion

		#region -->> IContextScope Interface implementation <<<--

        /// <summary>
        /// creates a object abstract based on the properties of the given object
        /// </summary>
        /// <param name="content">this content object is the basis for the object abstract</param>
        /// <param name="context">if a context is given, format string will be read from context</param>
        /// <returns>return parameter is the properties which are assigned to the defined </returns>
        public override ScopedContentAbstract CreateContentAbstract(ContentClass content, Context context)
		{
			ScopedContentAbstract abstrInstance;

			if (content == null)
			{
				// After the assertion call, null is returned in case it does not throw.
				CYVIVEXKernel.ThrowAssertion(MethodInfo.GetCurrentMethod(), 13022, this);
				return null;
			}

			try
			{
				CYVIVEXClassList<MetaProperty> metaProperties = this.MetaProperties();

				// create document abstract instance for document meta class
				abstrInstance = CreateContentAbstractInstance(content, context);

				// Properties are added in the scope's meta property order; properties the content
				// cannot supply are skipped.
				foreach (MetaProperty mProperty in metaProperties)
				{
					BaseProperty property = CreateAbstractProperty(content, context, mProperty);
					if (property != null)
					{
						abstrInstance.AddProperty(property);
					}
				}
				return abstrInstance;
			}
			catch (Exception x)
			{
				// Any failure is logged and null is returned instead of a partial summary.
				CYVIVEXKernel.LogException(3002, this, x);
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
			if (content is ContentClass && metaDefinition != null)
			{
				try
				{
                    // create document abstract instance for document meta class
                    ScopedContentAbstract abstrInstance = CreateContentAbstractInstance((ContentClass)content, null);

                    // Properties in the definition that the target meta class lacks are skipped,
                    // and the definition's order is kept.
                    foreach (CYVIVEX.Service.MetaProperty mProperty in metaDefinition.MetaProperties)
					{
						// Throws when no meta class is linked; the catch below logs it and returns
						// null.
						MetaProperty targetProperty = TargetMetaClass.GetMetaProperty(mProperty.Name);

						if (targetProperty != null)
						{
							BaseProperty property = CreateAbstractProperty((ContentClass)content, null, targetProperty);
							if (property != null)
							{
								// Sorted item properties keep their own format; every other
								// property takes the definition's format string when it has one.
								if (!(targetProperty is SystemDesignMetaProperty) || !((SystemDesignMetaProperty)targetProperty).IsSortedItemProperty)
								{
									string formatString = mProperty.FormatString;
									if (!string.IsNullOrEmpty(formatString))
									{
										property.FormatString = formatString;
									}
								}
								abstrInstance.AddProperty(property);
							}
						}
					}
					return abstrInstance;
				}
				catch (Exception x)
				{
					CYVIVEXKernel.LogException(3003, this, x);
				}
			}
			return null;
		}
		#endregion -->> IContextScope Interface implementation <<<--

		/// <summary>
		/// Initial value for property in properties collection
		/// </summary>
		/// <param name="mProp"></param>
		/// <returns></returns>
		protected override string InitialValueForProperty(MetaProperty mProp)
		{
			if (mProp != null)
			{
				ContextScope.RelationDataCacheItem cacheItem = GetRelationInformation(mProp);
				// An empty relation init value falls back to the base value.
				if (cacheItem != null && !string.IsNullOrEmpty(cacheItem.InitValue))
				{
					return cacheItem.InitValue;
				}
			}
			return base.InitialValueForProperty(mProp);
		}

		/// <summary>
		/// Initial value for properties relation in properties collection
		/// </summary>
		/// <param name="mProp"></param>
		/// <returns></returns>
		protected override string[] InitialIndexValueForProperty(MetaProperty mProp)
		{
			if (mProp != null)
			{
				ContextScope.RelationDataCacheItem cacheItem = GetRelationInformation(mProp);
				if (cacheItem != null && cacheItem.InitValues != null)
				{
					// The relation values are used only if at least one entry is non-empty; an
					// all-empty array falls back to the base.
					bool foundAtLeastOne = false;
					foreach (string value in cacheItem.InitValues)
					{
						foundAtLeastOne |= !string.IsNullOrEmpty(value);
					}
					if (foundAtLeastOne)
					{
						return cacheItem.InitValues;
					}
				}
			}
			return base.InitialIndexValueForProperty(mProp);
		}

		/// <summary>
        /// Get real MetaProperty object using the defined mProp.Name attribute
        /// </summary>
        /// <param name="mProp">CYVIVEX.Kernel.MetaProperty mProp = A temporary MetaProperty object using the selected property name and RelationCardinatlity</param>
        /// <returns>CYVIVEX.Kernel.MetaProperty = returns the real referenced MetaProperty</returns>
        protected override MetaProperty GetRealMetaProperty(MetaProperty mProp)
		{
			if (this.TargetMetaClass != null)
			{
				// Looked up by name; a name the target class lacks falls back to the base
				// resolution.
				MetaProperty mProperty = TargetMetaClass.GetMetaProperty(mProp.Name);
				if (mProperty != null)
				{
					return mProperty;
				}
			}
			return base.GetRealMetaProperty(mProp);
		}

        /// <summary>
        /// returns the inheritance depth level of defined MetaClass which determines the degree of relationship between the given MetaClass and its ancestors 
        /// </summary>
        /// <param name="contentObject">CYVIVEX.Content.ContentClass</param>
        /// <returns>int or -1 if there is no relation</returns>
        public override int DefinedForContent(ContentClass contentObject)
		{
			int depth;
			MetaClass mClass = TargetMetaClass;

			// Returns -1 when either class is missing or the content class is unrelated to the
			// target.
			if (mClass != null && contentObject != null && contentObject.MetaClass != null && contentObject.MetaClass.CalculateInheritanceDepth(mClass, out depth))
			{
				return depth;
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
			int depth;
			MetaClass mClass = TargetMetaClass;

			if (mc is MetaClass && mClass != null && ((MetaClass)mc).CalculateInheritanceDepth(mClass, out depth))
			{
				return depth;
			}
			return -1;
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
				IImplementationVerifier<MetaClassScope> implVerifier = GetImplementationVerifier(classification);
				if (implVerifier != null)
				{
					return implVerifier.RequirementsImplemented(this);
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// get implementation verifier for metaclassscope
		/// </summary>
		/// <param name="classification"></param>
		/// <returns></returns>
		public virtual IImplementationVerifier<MetaClassScope> GetImplementationVerifier(MetaClass classification)
		{
			return new MetaClassScopeImplementationVerifier(classification);
		}

		/// <summary>
		/// Here the properties of content abstract will be transformed
		/// in the corresponding IACMSpecial items of the meta definition.
		/// This methode is used in the case that the content abstract was
		/// transfered over distributed scopes.
		/// </summary>
		/// <param name="metaDefinition"></param>
		public override bool InitializeMetaDefinition(IACMMetaDefintion metaDefinition, Context context)
		{
			return this.InternalInitMetaDefintion(metaDefinition, context, TargetMetaClass);
		}

		/// <summary>
		/// Collects one border item per class and property that has a value validation object, for
		/// the target class and every derived class.
		/// </summary>
		protected override MetaDefsValidityBorderItem[] EvaluateValidityBorderItem(MetaClass targetMetaClass, CYVIVEXClassList<MetaProperty> metaProperties)
		{
			List<MetaDefsValidityBorderItem> borderItemList = new List<MetaDefsValidityBorderItem>();
			try
			{
				// The target class is checked first, then its derived classes.
				List<MetaClass> metaClassesToCheck = new List<MetaClass> { targetMetaClass };
				metaClassesToCheck.AddRange(targetMetaClass.AllDerivates());

				foreach (MetaClass mClass in metaClassesToCheck)
				{
					foreach (MetaProperty mp in this.MetaProperties())
					{
						MetaProperty classMp = mClass.GetMetaProperty(mp.Name);
						// Only system meta properties can carry a validation object; other
						// property kinds are skipped.
						if (classMp != null && classMp is SystemMetaProperty)
						{
							ContentClass valueScopeObject = ((SystemMetaProperty)classMp).PoolPropertyValueValidationObject(mClass);
							if (valueScopeObject != null)
							{
								borderItemList.Add(new MetaDefsValidityBorderItem(mClass.UID, classMp.Name, valueScopeObject.UID));
							}
						}
					}
				}
			}
			catch (Exception x)
			{
				// On failure, the items collected so far are still returned.
				CYVIVEXKernel.LogException(3009, this, x);
			}
			return borderItemList.ToArray();
		}

		/// <summary>
		/// trigger to preload objects 
		/// </summary>
		internal override void Preload()
		{
			// Only reads the linked meta class to trigger loading; the value is discarded.
			MetaClass mClass = this.TargetMetaClass;
		}

		protected override CYVIVEXClassList<AutonomousClassification> EvaluateAutonomousClassifications()
		{
			CYVIVEXClassList<AutonomousClassification> autoClassifications = base.EvaluateAutonomousClassifications();
			// Adds only the autonomous classifications among the target class's classification
			// interfaces to the base list.
			if (this.TargetMetaClass != null && this.TargetMetaClass.AllClassificationInterfaces != null)
			{
				foreach (MetaClass mClass in this.TargetMetaClass.AllClassificationInterfaces)
				{
					if (mClass is AutonomousClassification)
					{
						autoClassifications.Add((AutonomousClassification)mClass);
					}
				}
			}
			return autoClassifications;
		}
		#endregion -->>> Methods <<<--
		// --------------------------------------------------------------------------	
	}
}
