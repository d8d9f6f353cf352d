/*
 * Builds the query-related meta properties of the system model, all placed in the namespace that
 * appends ".Query" to the system namespace. DefineSystemMetaProperties makes seven properties
 * through SystemDesignMetaProperty.CreateSystemDesignMetaProperty, each from a name constant and a
 * UID constant declared in this class, and gives each a description. It returns a new list on
 * every call, filled with the results of fresh factory calls, in the order of the Add calls at its
 * end.
 */
namespace CYVIVEX.Data.SystemDefinitions
{
   using System;
   using CYVIVEX.Kernel;
   public class QueryMetaProperties
   {

      #region Namespace Constants
      /// <summary>
      /// Being const, this is fixed at compile time, so NS_SYSTEM must itself be a const; the
      /// result is the system namespace followed by ".Query".
      /// </summary>
      public const string NS_SYSTEM_QUERY = SystemDefinitions_V400.NS_SYSTEM + ".Query";
      #endregion

      #region Property UIDS

      /// <summary>
      /// Each UID below pairs with the name constant of the same suffix, and the two are passed
      /// together to the factory in DefineSystemMetaProperties; keep each pair in step when adding
      /// or renaming a property.
      /// </summary>
      public static Guid PROPERTY_UID_ISNULL = Guid.Parse("CA5C42D4-C5E8-44CE-B264-C8B4DB3CDB1E");

      public static Guid PROPERTY_UID_OPERATOR = Guid.Parse("A6CEB469-E5B4-4616-8E41-1E1B0D908FEA");

      public static Guid PROPERTY_UID_LIKECOMPARISON = Guid.Parse("12BC4484-D32B-42EC-BBAA-F2860CB2858F");

      public static Guid PROPERTY_UID_INDEX = Guid.Parse("0760A72B-9313-4159-BCA0-3E15B3863C3B");

      public static Guid PROPERTY_UID_LOGICALAND = Guid.Parse("668AB5EB-68CE-4814-B65F-7082E3ED7E81");

      public static Guid PROPERTY_UID_FILTERVALUE = Guid.Parse("3946FF69-4A5D-4C62-AB68-A7C6BD5B1E44");

      public static Guid PROPERTY_UID_FILTERCLASS = Guid.Parse("326D3239-5BCC-4C81-84FA-F6DE2F71AC63");
      #endregion

      /// <summary>
      ///  Property Name
      /// </summary>
      public const string PROPERTY_NAME_ISNULL = "ISNULL";

      public const string PROPERTY_NAME_OPERATOR = "OPERATOR";

      public const string PROPERTY_NAME_LIKECOMPARISON = "LIKECOMPARISON";

      public const string PROPERTY_NAME_INDEX = "INDEX";
      public const string PROPERTY_NAME_LOGICALAND = "LOGICALAND";
      public const string PROPERTY_NAME_FILTERVALUE = "FILTERVALUE";
      public const string PROPERTY_NAME_FILTERCLASS = "FILTEROBJECT";

      // METAPROPERTIES
      public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
      {
         var systemDataPackage = new CYVIVEXClassList<MetaProperty>();

         // Arguments in order are the environment, the value type, the name, the namespace, the
         // UID, a flag passed as false for every property in this file, and an integer that rises
         // from 0 here to 5 at filterValue.
         var isNull = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
              environment,
              PropertyTypes.Boolean,
              PROPERTY_NAME_ISNULL,
              NS_SYSTEM_QUERY,
              PROPERTY_UID_ISNULL,
            false,
           0);
         isNull.Description = "Isnull";

         // Typed String here, unlike the Integer OPERATOR property in RuleMetaProperties, which
         // shares the name string but has its own UID and namespace.
         var an_operator = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
              environment,
              PropertyTypes.String,
              PROPERTY_NAME_OPERATOR,
              NS_SYSTEM_QUERY,
              PROPERTY_UID_OPERATOR,
            false,
           1);
         an_operator.Description = "Operator Queryitem";

         var likeComparison = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
              environment,
              PropertyTypes.Boolean,
              PROPERTY_NAME_LIKECOMPARISON,
              NS_SYSTEM_QUERY,
              PROPERTY_UID_LIKECOMPARISON,
            false,
           2);
         likeComparison.Description = "Compare LIKE";

         var an_index = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
              environment,
              PropertyTypes.Integer,
              PROPERTY_NAME_INDEX,
              NS_SYSTEM_QUERY,
              PROPERTY_UID_INDEX,
            false,
           3);
         an_index.Description = "Index";

         var logicalAnd = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
              environment,
              PropertyTypes.Boolean,
              PROPERTY_NAME_LOGICALAND,
              NS_SYSTEM_QUERY,
              PROPERTY_UID_LOGICALAND,
            false,
           4);
         logicalAnd.Description = "Logical AND";

         var filterValue = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
              environment,
              PropertyTypes.String,
              PROPERTY_NAME_FILTERVALUE,
              NS_SYSTEM_QUERY,
              PROPERTY_UID_FILTERVALUE,
            false,
           5);
         filterValue.Description = "Filtervalue";

         // The only reference-typed property in this file, so it alone needs two more steps after
         // the factory call: a sortable index, and a target set through SetMetaReferenceID, here
         // the system metaclass reference UID.
         var filterClass = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
           environment, PropertyTypes.MetaReference,
           PROPERTY_NAME_FILTERCLASS,
              NS_SYSTEM_QUERY,
              PROPERTY_UID_FILTERCLASS,
            false,
           0);
         filterClass.IndexType = PropertyIndexTypes.SortableIndex;
         filterClass.Description = "Filtered MetaClass";
         filterClass.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_METACLASS);
         // The Add order fixes the order of the returned list, with filterClass added last.
         systemDataPackage.Add(isNull);
         systemDataPackage.Add(an_operator);
         systemDataPackage.Add(likeComparison);
         systemDataPackage.Add(an_index);
         systemDataPackage.Add(logicalAnd);
         systemDataPackage.Add(filterValue);

         systemDataPackage.Add(filterClass);
         return systemDataPackage;
      }
   }
}
