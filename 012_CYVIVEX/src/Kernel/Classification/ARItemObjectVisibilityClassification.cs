/*
 * Defines one classification in the AR marker namespace that gives an AR item a single meta
 * property, ARITEM_VISIBLE, for controlling its visibility; the constructor sets its coded name,
 * namespace and description and registers that property's GUID.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class ARItemObjectVisibilityClassification : SystemClassification
    {
        public static Guid GUID = new Guid("6C112C96-AD18-4594-86D3-906C5E480626");
        public ARItemObjectVisibilityClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_AR_ITEM_OBJECT_VIS";
            CodedNamespace = "System.Classification.ARMARKER";
            CodedDescription = "Classification for control of the ARItems visibility";

            //Add meta properties
            DefineMetaProperties(new List<Guid>
            {
                MP_ARITEM_VISIBLE_GUID
            });
        }

        #region AR Item visible information

        /// <summary>
        /// Name constant that pairs with the meta property ID below.
        /// </summary>
        public static string ARITEM_VISIBLE_PROPERTY_NAME = "ARITEM_VISIBLE";
        //Is ARItem visible
        public static readonly Guid MP_ARITEM_VISIBLE_GUID = Guid.Parse("7fe544ef-f2d1-492d-a7ec-570e8674a98c");

        #endregion
    }
}
