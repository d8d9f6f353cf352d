/*
 * Builds the rule-related meta properties of the system model directly in the system namespace.
 * DefineSystemMetaProperties creates ten properties through
 * SystemDesignMetaProperty.CreateSystemDesignMetaProperty, first five MetaReference properties
 * that all point at SystemDefinitions_V400.REF_RULE_GUID and carry a sortable index, then
 * PROPERTYNAME and CONDITION as String, OPERATOR as Integer and two Boolean flags. Every property
 * is built from a name constant and a UID constant declared in the class and receives a
 * description. Each is then added to a new list that is returned, in the order of the Add calls.
 */
namespace CYVIVEX.Data.SystemDefinitions
{
   using System;
   using CYVIVEX.Kernel;

   public class RuleMetaProperties
   {

      #region Namespace Constants
      /// <summary>
      /// Unlike the query and service-logging namespaces, no suffix is appended, so these
      /// properties sit directly in the system namespace.
      /// </summary>
      public const string NS_SYSTEM = SystemDefinitions_V400.NS_SYSTEM;
      #endregion

      #region Property UIDS

      /// <summary>
      /// The five REF_ UIDs belong to the reference properties built first in
      /// DefineSystemMetaProperties; each pairs with the PROPERTY_NAME_REF_ constant of the same
      /// suffix.
      /// </summary>
      public static Guid PROPERTY_UID_REF_VIEWITEMRULE = Guid.Parse("cf067778-84cd-45e6-8133-749e2337a740");

      public static Guid PROPERTY_UID_REF_RELATIONRULE = Guid.Parse("b92e3512-65cb-4691-b508-ed1f47ecb789");

      public static Guid PROPERTY_UID_REF_REFERENCERULE = Guid.Parse("5a9ff918-cff1-4fb7-8841-7ab920b3d817");

      public static Guid PROPERTY_UID_REF_METAPROPRULE = Guid.Parse("a82ea80f-acc6-463a-9fe9-474cc526bc90");

      public static Guid PROPERTY_UID_REF_CONTEXTRULE = Guid.Parse("44a7a32f-7b66-4f5b-8b19-72e2323d1689");
      /// <summary>
      /// The remaining five UIDs are for the plain value properties; PROPERTY_UID_OPERATOR is a
      /// different value from the query class's field of the same name.
      /// </summary>
      public static Guid PROPERTY_UID_PROPERTYNAME = Guid.Parse("C72D7587-3F10-4E40-ACA5-99B9E0568180");
      public static Guid PROPERTY_UID_OPERATOR = Guid.Parse("07813c0e-1063-4d5b-b3ab-c7338671a252");
      public static Guid PROPERTY_UID_CONDITION = Guid.Parse("a1927640-aa1c-4283-b0c1-c92535496830");
      public static Guid PROPERTY_UID_ISSYSTEMRULE = Guid.Parse("4de6fa10-d1d2-4164-bdc3-33adee2149f3");
      public static Guid PROPERTY_UID_ISMETARULE = Guid.Parse("4b946d29-d9ff-4a6b-b465-0f084b61632c");
      #endregion

      public const string PROPERTY_NAME_REF_VIEWITEMRULE = "REF_VIEWITEMRULE";
      public const string PROPERTY_NAME_REF_RELATIONRULE = "REF_RELATIONRULE";
      public const string PROPERTY_NAME_REF_REFERENCERULE = "REF_REFERENCERULE";
      public const string PROPERTY_NAME_REF_METAPROPRULE = "REF_METAPROPRULE";
      public const string PROPERTY_NAME_REF_CONTEXTRULE = "REF_CONTEXTRULE";
      public const string PROPERTY_NAME_PROPERTYNAME = "PROPERTYNAME";
      /// <summary>
      /// Same name string as the query OPERATOR; the two differ in UID, namespace and type (Integer
      /// here, String there).
      /// </summary>
      public const string PROPERTY_NAME_OPERATOR = "OPERATOR";
      public const string PROPERTY_NAME_CONDITION = "CONDITION";
      public const string PROPERTY_NAME_ISSYSTEMRULE = "ISSYSTEMRULE";
      public const string PROPERTY_NAME_ISMETARULE = "ISMETARULE";

      // METAPROPERTIES
      public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
      {
         // A new list is created on each call, and nothing is kept between calls.
         var systemDataPackage = new CYVIVEXClassList<MetaProperty>();

         // Each reference property follows the same three steps after creation: a sortable index,
         // a description, and SetMetaReferenceID with REF_RULE_GUID, so all five refer to the same
         // rule target. A new rule reference should repeat all three steps.
         var ref_viewitemrule = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
            environment, PropertyTypes.MetaReference,
            PROPERTY_NAME_REF_VIEWITEMRULE,
            NS_SYSTEM, PROPERTY_UID_REF_VIEWITEMRULE, false,
            0);
         ref_viewitemrule.IndexType = PropertyIndexTypes.SortableIndex;
         ref_viewitemrule.Description = "Reference View Item Rule";
         ref_viewitemrule.SetMetaReferenceID(
            SystemDefinitions_V400.REF_RULE_GUID);
         var ref_relationRule = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
            environment, PropertyTypes.MetaReference,
            PROPERTY_NAME_REF_RELATIONRULE,
            NS_SYSTEM, PROPERTY_UID_REF_RELATIONRULE,
            false,
            0);
         ref_relationRule.IndexType = PropertyIndexTypes.SortableIndex;
         ref_relationRule.Description = "Reference Relation Rule";
         ref_relationRule.SetMetaReferenceID(
            SystemDefinitions_V400.REF_RULE_GUID);

         var ref_referenceRule = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
            environment, PropertyTypes.MetaReference,
            PROPERTY_NAME_REF_REFERENCERULE,
            NS_SYSTEM, PROPERTY_UID_REF_REFERENCERULE,
            false, 0);
         ref_referenceRule.IndexType = PropertyIndexTypes.SortableIndex;
         ref_referenceRule.Description = "Reference Reference Rule";
         ref_referenceRule.SetMetaReferenceID(
            SystemDefinitions_V400.REF_RULE_GUID);

         var ref_metaPropRule = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
            environment, PropertyTypes.MetaReference,
            PROPERTY_NAME_REF_METAPROPRULE,
            NS_SYSTEM, PROPERTY_UID_REF_METAPROPRULE,
            false, 0);
         ref_metaPropRule.IndexType = PropertyIndexTypes.SortableIndex;
         ref_metaPropRule.Description = "Reference Meta Property Rule";
         ref_metaPropRule.SetMetaReferenceID(
            SystemDefinitions_V400.REF_RULE_GUID);

         var ref_contextRule = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
            environment, PropertyTypes.MetaReference,
            PROPERTY_NAME_REF_CONTEXTRULE,
            NS_SYSTEM, PROPERTY_UID_REF_CONTEXTRULE,
            false, 0);
         ref_contextRule.IndexType = PropertyIndexTypes.SortableIndex;
         ref_contextRule.Description = "Reference Context Rule";
         ref_contextRule.SetMetaReferenceID(
            SystemDefinitions_V400.REF_RULE_GUID);

         // From here on the properties are plain values from the general factory, with the same
         // false flag and 0 as the references above.
         var string_ruleItem_PropertyName =
            SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
            environment,
            PropertyTypes.String,
              PROPERTY_NAME_PROPERTYNAME,
              NS_SYSTEM,
              PROPERTY_UID_PROPERTYNAME,
            false,
              0);
         string_ruleItem_PropertyName.Description = "Property Name";

         // Typed Integer, so a rule item's operator is held as a number, unlike the String
         // operator in QueryMetaProperties.
         var rule_operator = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
              environment,
              PropertyTypes.Integer,
              PROPERTY_NAME_OPERATOR,
              NS_SYSTEM,
              PROPERTY_UID_OPERATOR,
            false,
              0);
         rule_operator.Description = "Operator Rule Item";

         var string_ruleItem_Condition =
            SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
            environment,
            PropertyTypes.String,
            PROPERTY_NAME_CONDITION,
            NS_SYSTEM,
            PROPERTY_UID_CONDITION,
            false,
              0);
         string_ruleItem_Condition.Description = "Condition";

         // ISSYSTEMRULE and ISMETARULE are separate Boolean flags; nothing in this method ties one
         // to the other.
         var boolean_systemRule = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
            environment,
            PropertyTypes.Boolean,
              PROPERTY_NAME_ISSYSTEMRULE,
              NS_SYSTEM,
              PROPERTY_UID_ISSYSTEMRULE,
            false,
              0);
         boolean_systemRule.Description =
            "Defines the given rule as System rule";

         var boolean_isMetaRule = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
            environment,
            PropertyTypes.Boolean,
              PROPERTY_NAME_ISMETARULE,
              NS_SYSTEM,
              PROPERTY_UID_ISMETARULE,
            false,
              0);
         boolean_isMetaRule.Description = "Checks Metaclass";
         // The five references are added first, then the value properties in creation order, so
         // the returned list begins with the references.
         systemDataPackage.Add(ref_viewitemrule);
         systemDataPackage.Add(ref_relationRule);
         systemDataPackage.Add(ref_referenceRule);
         systemDataPackage.Add(ref_metaPropRule);
         systemDataPackage.Add(ref_contextRule);
         systemDataPackage.Add(string_ruleItem_PropertyName);
         systemDataPackage.Add(rule_operator);
         systemDataPackage.Add(string_ruleItem_Condition);
         systemDataPackage.Add(boolean_systemRule);
         systemDataPackage.Add(boolean_isMetaRule);

         return systemDataPackage;
      }
   }
}
