using System;
using System.Linq;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.Initialize
{
    /// <summary>
    /// Provides functionality to initialize the meta descriptors of the meta meta class Meta Property from the database.
    /// </summary>
    /// <version>    Version 2.5, 05.10.2012    </version>
    internal class MetaMetaPropertyInitializer_V250 : MetaMetaPropertyInitializer
    {
        #region ----------- constructor ---------------

        /// <summary>
        /// Creates a new instance of the MetaMetaPropertyInitializer class.
        /// </summary>
        /// <param name="enviroment">The environment to use.</param>
        public MetaMetaPropertyInitializer_V250(CYVIVEXEnvironment enviroment)
            : base(enviroment)
        {
        }

        #endregion

        #region ----------- methods ------------

        /// <summary>
        /// Creates the own meta properties of the Meta Meta class.
        /// Overrides the standard behaviour to add the meta meta properties for the selective list (select property) and the selective list details (multi value property).
        /// </summary>
        /// <param name="metaInstance">Instance of the meta meta class.</param>
        /// <returns>Returns the collection containing the created meta descriptors.</returns>
        protected override CYVIVEXClassList<MetaProperty> GetOwnMetaProperties(MetaMetaClass metaInstance)
        {
            // The base descriptors come first, so the selective list descriptors are appended
            // after them in the returned list.
            CYVIVEXClassList<MetaProperty> result = base.GetOwnMetaProperties(metaInstance);

            //Selective list property
            //MetaProperty add meta property: SelectiveList
            Guid propertySelectiveList;
            // The last two arguments appear to bound the property; a select property here takes at
            // most 50, the multi-value one below is unbounded.
            SystemDesignMetaProperty metaSelListProperty = CreateMetaMetaProperty(SystemStrings.PR_SELECTIVELIST,
                SystemUIDProvider.GetSystemUID(SystemStrings.PR_SELECTIVELIST),
                PropertyTypes.Select,
                false,
                0,
                50);

            // A null descriptor is skipped rather than added, so the result can hold fewer entries
            // than expected.
            if (metaSelListProperty != null)
            {
                // Without a registered selective list system object the property is still added,
                // just with no meta reference.
                if (Environment.TryGetSystemObjectUID(SystemObjects.META_SELECTIVELIST, out propertySelectiveList))
                {
                    metaSelListProperty.SetMetaReferenceID(propertySelectiveList);
                }

                result.Add(metaSelListProperty);
            }

            //Selecive list det property
            //MetaProperty add meta property: SelectiveListDet
            SystemDesignMetaProperty metaSelListDetProperty = CreateMetaMetaProperty(
                SystemStrings.PR_SELECTIVELISTDET,
                SystemUIDProvider.GetSystemUID(SystemStrings.PR_SELECTIVELISTDET),
                PropertyTypes.MultiValue,
                false,
                0,
                Int32.MaxValue);
            // Like the select property, a null descriptor is left out of the result.
            if (metaSelListDetProperty != null)
            {
                result.Add(metaSelListDetProperty);
            }

            return result;
        }

        /// <summary>
        /// Creates the inherited meta properties of the Meta Meta class.
        /// Overrides the standard behaviour to add the meta meta property for the selective list (select property).
        /// </summary>
        /// <param name="metaInstance">Instance of the meta meta class.</param>
        /// <returns>Returns the collection containing the created meta descriptors.</returns>
        protected override CYVIVEXClassList<MetaProperty> GetInheritedMetaProperties(MetaMetaClass metaInstance)
        {
            CYVIVEXClassList<MetaProperty> result = base.GetInheritedMetaProperties(metaInstance);

            //MetaProperty add meta property: SelectiveList
            Guid propertySelectiveList;
            // This descriptor is used without a null check, unlike those in GetOwnMetaProperties.
            SystemDesignMetaProperty metaProperty = this.CreateMetaMetaProperty(
                SystemStrings.META_SELECTIVELIST,
                SystemUIDProvider.GetSystemUID(SystemStrings.META_SELECTIVELIST),
                PropertyTypes.Select,
                false,
                0,
                Int32.MaxValue);
            // The inherited variant references a different system object than the own select
            // property.
            if (Environment.TryGetSystemObjectUID(SystemObjects.META_INHERITED_SELECTIVELIST, out propertySelectiveList))
            {
                metaProperty.SetMetaReferenceID(propertySelectiveList);
            }

            result.Add(metaProperty);

            return result;
        }

        #endregion
     }
}
