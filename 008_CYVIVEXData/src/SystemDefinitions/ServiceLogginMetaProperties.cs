/*
 * Defines the meta properties for a logged service call, which covers the success flag, endpoint
 * and method, the parameters, headers and query parameters, the response or error, status code,
 * timestamp, duration, and a body with its types. DefineSystemMetaProperties builds fourteen
 * properties in the namespace formed by appending ".Main.Base" to the system namespace. It uses
 * CreateStringSystemDesignMetaProperty for the ten text fields and CreateSystemDesignMetaProperty
 * with an explicit type for the Boolean, Integer and DateTime ones. Each property gets a
 * description and is added, in creation order, to a new list that is returned. The class is
 * internal, so only its own assembly reaches these constants.
 */
namespace CYVIVEX.Data.SystemDefinitions
{
   using System;
   using CYVIVEX.Kernel;
   internal class ServiceLogginMetaProperties
   {

      #region Namespace Constants
      /// <summary>
      /// Const concatenation fixed at compile time: the system namespace followed by ".Main.Base".
      /// </summary>
      public const string NS_SYSTEM_MAIN_BASE = SystemDefinitions_V400.NS_SYSTEM + ".Main.Base";

      #endregion

      #region Property UIDS

      /// <summary>
      /// Fourteen UIDs follow, each paired by suffix with a PROPERTY_NAME_ constant below, and the
      /// two are passed together to one factory call.
      /// </summary>
      public static Guid PROPERTY_UID_OK = Guid.Parse("B1905BB5-2B99-419C-973D-92D3BC71EEF0");

      public static Guid PROPERTY_UID_ENDPOINT = Guid.Parse("20A35D94-FACE-4C38-B743-0A5235466A18");

      public static Guid PROPERTY_UID_METHOD_NAME = Guid.Parse("EFE9F912-C072-49D6-A7AF-EF89B81CEE4C");

      public static Guid PROPERTY_UID_METHOD_PARAMETER = Guid.Parse("D83423B4-1C4F-4F00-A0A8-84B4949B6B6A");

      public static Guid PROPERTY_UID_METHOD_HEADER = Guid.Parse("865E159A-2F6B-4E12-8031-06F7245D6403");

      public static Guid PROPERTY_UID_METHOD_QUERY_PARAMETERS = Guid.Parse("62B760F5-88A1-4352-8D98-72BE0C6892AE");

      public static Guid PROPERTY_UID_RESPONSE = Guid.Parse("D1E82D74-696B-4717-B70D-5B2041565513");

      public static Guid PROPERTY_UID_ERROR = Guid.Parse("5242D4C0-60E4-4104-B9BE-CADED88274B1");

      public static Guid PROPERTY_UID_STATUS_CODE = Guid.Parse("B43BE378-0F96-4996-B7CF-8F7D90B76804");

      public static Guid PROPERTY_UID_TS = Guid.Parse("E9715CBC-ECF6-4820-8D6F-AADD9E241AD8");

      public static Guid PROPERTY_UID_DURATION = Guid.Parse("8AA44688-DDD7-4D80-AB0E-48EC284BEC06");

      public static Guid PROPERTY_UID_BODY_TYPE = Guid.Parse("736F0FFB-20AB-4A8D-A3F6-DD8727A0B200");

      public static Guid PROPERTY_UID_BODY = Guid.Parse("2E914B08-6687-41CC-83AB-CE407D417F8E");

      public static Guid PROPERTY_UID_CONTENT_TYPE = Guid.Parse("91DF8DF6-71CB-4841-AA49-272245C88FFB");

      #endregion

      /// <summary>
      ///  Property Name 
      /// </summary>

      public const string PROPERTY_NAME_OK = "OK";

      public const string PROPERTY_NAME_ENDPOINT = "ENDPOINT";

      public const string PROPERTY_NAME_METHOD_NAME = "METHOD_NAME";

      public const string PROPERTY_NAME_METHOD_PARAMETER = "METHOD_PARAMETER";

      public const string PROPERTY_NAME_METHOD_HEADER = "METHOD_HEADER";

      public const string PROPERTY_NAME_METHOD_QUERY_PARAMETERS = "METHOD_QUERY_PARAMETERS";

      public const string PROPERTY_NAME_RESPONSE = "RESPONSE";

      public const string PROPERTY_NAME_ERROR = "ERROR";

      public const string PROPERTY_NAME_STATUS_CODE = "STATUS_CODE";

      public const string PROPERTY_NAME_TS = "TS";

      public const string PROPERTY_NAME_DURATION = "DURATION";
      public const string PROPERTY_NAME_BODY_TYPE = "BODY_TYPE";
      public const string PROPERTY_NAME_BODY = "BODY";
      public const string PROPERTY_NAME_CONTENT_TYPE = "CONTENT_TYPE";

      // METAPROPERTIES
      public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
      {
         // A new list is created on each call and filled only with the properties made below.
         var systemDataPackage = new CYVIVEXClassList<MetaProperty>();

         var ok = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
              environment,
              PropertyTypes.Boolean,
              PROPERTY_NAME_OK,
              NS_SYSTEM_MAIN_BASE,
              PROPERTY_UID_OK,
            false,
           0);
         // The description reuses the name constant rather than separate text, so renaming
         // PROPERTY_NAME_OK also changes this description.
         ok.Description = PROPERTY_NAME_OK;

         // The string factory takes no type argument. Its last integer is 255 here and for the
         // method name, body type and content type, 2000 for the parameter, header and
         // query-parameter fields, and 0 for response, error and body.
         var endpoint = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(
              environment,
              PROPERTY_NAME_ENDPOINT,
              NS_SYSTEM_MAIN_BASE,
              PROPERTY_UID_ENDPOINT,
            false,
           0,
              255);
         endpoint.Description = "Service Endpoint";

         var methodName = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(
              environment, PROPERTY_NAME_METHOD_NAME,
              NS_SYSTEM_MAIN_BASE,
              PROPERTY_UID_METHOD_NAME,
            false,
              0,
              255);
         methodName.Description = "Service Method";

         // Parameters, headers and query parameters all pass 2000, larger than the 255 used for
         // single names such as the endpoint.
         var methodParameter =
            SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(
              environment, PROPERTY_NAME_METHOD_PARAMETER,
              NS_SYSTEM_MAIN_BASE,
              PROPERTY_UID_METHOD_PARAMETER,
            false,
              0, 2000);
         methodParameter.Description = "Service Parameter";

         var methodHead = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(
              environment, PROPERTY_NAME_METHOD_HEADER,
              NS_SYSTEM_MAIN_BASE,
              PROPERTY_UID_METHOD_HEADER,
            false,
              0, 2000);
         methodHead.Description = "Service Headers";

         var methodQueryParameters =
            SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(
              environment, PROPERTY_NAME_METHOD_QUERY_PARAMETERS,
              NS_SYSTEM_MAIN_BASE,
              PROPERTY_UID_METHOD_QUERY_PARAMETERS,
            false,
              0, 2000);
         methodQueryParameters.Description = "Query Parameters";

         // Response, error and body all pass 0 as the last argument, which sets them apart from
         // the sized text fields; what 0 means is decided inside the factory.
         var response = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(
              environment, PROPERTY_NAME_RESPONSE,
              NS_SYSTEM_MAIN_BASE,
              PROPERTY_UID_RESPONSE,
            false,
              0, 0);
         response.Description = "Response";

         var error = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(
              environment,
              PROPERTY_NAME_ERROR,
              NS_SYSTEM_MAIN_BASE,
              PROPERTY_UID_ERROR,
            false,
           0, 0);
         error.Description = "Error";

         // The status code uses the general factory with Integer, like duration below, because the
         // string factory has no type parameter.
         var statusCode = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
              environment,
              PropertyTypes.Integer,
              PROPERTY_NAME_STATUS_CODE,
              NS_SYSTEM_MAIN_BASE,
              PROPERTY_UID_STATUS_CODE,
            false,
           0);
         statusCode.Description = "Status Code";

         // The timestamp is the only DateTime property in this class.
         var ts = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
            environment,
            PropertyTypes.DateTime,
              PROPERTY_NAME_TS,
              NS_SYSTEM_MAIN_BASE,
              PROPERTY_UID_TS,
            false,
              0);

         ts.Description = "Timestamp";

         var duration = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
            environment,
            PropertyTypes.Integer,
              PROPERTY_NAME_DURATION,
              NS_SYSTEM_MAIN_BASE,
              PROPERTY_UID_DURATION,
            false,
              0
            );
         // The description is the only place in this class that states the unit of the duration
         // value, milliseconds.
         duration.Description = "Duration [ms]";

         var bodyType =
            SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(
            environment, PROPERTY_NAME_BODY_TYPE,
            NS_SYSTEM_MAIN_BASE,
            PROPERTY_UID_BODY_TYPE,
            false,
            0, 255);

         bodyType.Description = "Type (Body)";
         var body = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(
            environment, PROPERTY_NAME_BODY,
              NS_SYSTEM_MAIN_BASE,
              PROPERTY_UID_BODY,
            false,
              0, 0);
         body.Description = "Body";

         var contentType =
            SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(
            environment, PROPERTY_NAME_CONTENT_TYPE,
              NS_SYSTEM_MAIN_BASE,
              PROPERTY_UID_CONTENT_TYPE,
            false,
              0, 255);
         contentType.Description = "Content Type";

         // Adds all fourteen properties in the order they were created; a property that is created
         // but left out here would not appear in the returned list.
         systemDataPackage.Add(ok);
         systemDataPackage.Add(endpoint);
         systemDataPackage.Add(methodName);
         systemDataPackage.Add(methodParameter);
         systemDataPackage.Add(methodHead);
         systemDataPackage.Add(methodQueryParameters);
         systemDataPackage.Add(response);
         systemDataPackage.Add(error);
         systemDataPackage.Add(statusCode);
         systemDataPackage.Add(ts);
         systemDataPackage.Add(duration);
         systemDataPackage.Add(bodyType);
         systemDataPackage.Add(body);
         systemDataPackage.Add(contentType);
         return systemDataPackage;
      }
   }
}
