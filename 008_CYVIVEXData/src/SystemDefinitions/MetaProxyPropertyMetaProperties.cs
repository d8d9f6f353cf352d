/*
 * Builds four system meta properties in the "System.Interface" namespace: IMP_SYSMP_UID,
 * IMP_REF_SYSMP_UID, EXP_SYSMP_UID and EXP_REF_SYSMP_UID, each with a fixed UID from the constants
 * below. DefineSystemMetaProperties creates each as an indexed Reference property and configures
 * all four identically, apart from name, UID and description. The returned list is new on each
 * call and keeps creation order.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    /* ########################################################################## */
    public class MetaProxyPropertyMetaProperties
    {
        #region CONSTANTS

        // NAMESPACE
        public const string NS_SYSTEM_INTERFACE = "System.Interface";

        //-- ID -> NAME
        public static Guid PROPERTY_UID_IMPID = Guid.Parse("8a3b2ec0-3c53-4ecc-96b5-c7acef0d49d4");
        public static Guid PROPERTY_UID_IMPREFID = Guid.Parse("3dcd502b-99cf-40a2-bada-c3b9599cd506");
        public static Guid PROPERTY_UID_EXPID = Guid.Parse("19e1dcce-df8e-4464-92ff-b49f08881563");
        public static Guid PROPERTY_UID_EXPREFID = Guid.Parse("38a8f937-6a97-4882-87ec-967251c35ff3");

        //PROPERTY NAME
        public const string PROPERTY_NAME_IMPID = "IMP_SYSMP_UID";
        public const string PROPERTY_NAME_IMPREFID = "IMP_REF_SYSMP_UID";
        public const string PROPERTY_NAME_EXPID = "EXP_SYSMP_UID";
        public const string PROPERTY_NAME_EXPREFID = "EXP_REF_SYSMP_UID";

        #endregion

        /* ########################### METHODS ############################## */

        #region PUBLIC METHODS

        public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
        {
            // All four factory calls pass false and 0 as the last two arguments. A property added
            // here should copy a whole block, including the two flag settings that follow each
            // creation.
            CYVIVEXClassList<MetaProperty> mPropertiesMPList = new CYVIVEXClassList<MetaProperty>();

            // ImpSysmpUID.MetaProperty
            SystemDesignMetaProperty ImpSysmpUID = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_IMPID, NS_SYSTEM_INTERFACE,
                PROPERTY_UID_IMPID, false, 0);
            // Each of the four is marked through SetProbablyIrrelevantForUser(true) and has
            // PreventLinkResolution set. None of the Reference properties in
            // MetaClassMetaProperties or MetaPropertyMetaProperties gets either setting, and none
            // of these four gets a meta reference ID.
            ImpSysmpUID.IndexType = PropertyIndexTypes.Index;
            ImpSysmpUID.Description = "Imp Sysmp UID";
            ImpSysmpUID.SetProbablyIrrelevantForUser(true);
            ImpSysmpUID.PreventLinkResolution = true;

            // ImpRefSysmpUID.MetaProperty
            SystemDesignMetaProperty ImpRefSysmpUID = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_IMPREFID, NS_SYSTEM_INTERFACE,
                PROPERTY_UID_IMPREFID, false, 0);
            ImpRefSysmpUID.IndexType = PropertyIndexTypes.Index;
            ImpRefSysmpUID.Description = "Imp Ref Sysmp UID";
            ImpRefSysmpUID.SetProbablyIrrelevantForUser(true);
            ImpRefSysmpUID.PreventLinkResolution = true;

            // ExpSysmpUID.MetaProperty
            SystemDesignMetaProperty ExpSysmpUID = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_EXPID, NS_SYSTEM_INTERFACE,
                PROPERTY_UID_EXPID, false, 0);
            ExpSysmpUID.IndexType = PropertyIndexTypes.Index;
            ExpSysmpUID.Description = "Exp Sysmp UID";
            ExpSysmpUID.SetProbablyIrrelevantForUser(true);
            ExpSysmpUID.PreventLinkResolution = true;

            //ExpRefSysmpUID.MetaProperty
            SystemDesignMetaProperty ExpRefSysmpUID = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.Reference, PROPERTY_NAME_EXPREFID, NS_SYSTEM_INTERFACE,
                PROPERTY_UID_EXPREFID, false, 0);
            ExpRefSysmpUID.IndexType = PropertyIndexTypes.Index;
            ExpRefSysmpUID.Description = "Exp Ref Sysmp UID";
            ExpRefSysmpUID.SetProbablyIrrelevantForUser(true);
            ExpRefSysmpUID.PreventLinkResolution = true;

            // Returned in the order IMP, IMP_REF, EXP, EXP_REF, following these Add calls rather
            // than the order of the constants.
            mPropertiesMPList.Add(ImpSysmpUID);
            mPropertiesMPList.Add(ImpRefSysmpUID);
            mPropertiesMPList.Add(ExpSysmpUID);
            mPropertiesMPList.Add(ExpRefSysmpUID);

            return mPropertiesMPList;
        }
        #endregion
    }
}
