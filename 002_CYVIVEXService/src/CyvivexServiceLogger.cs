/*
 * Writes service-call records through CYVIVEXKernel.LogService when LogWebServiceExecution is on,
 * pairing argument values with the called method's parameter names by position. CyvivexContent
 * values and arrays are logged as XML text. The call's result is included only when
 * LogWebServiceResult is also on; otherwise null is passed in its place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service
{
    internal static class CyvivexServiceLogger
    {
        public static bool LogWebServiceResult { get; set; }
        public static bool LogWebServiceExecution { get; set; }

        #region Logging Tools

        /// <summary>
        /// Only CyvivexContent and CyvivexContent[] are serialized. Anything else, or a serialization
        /// failure (logged under 840), yields an empty string.
        /// </summary>
        private static string ConvertDataShipmentToXML(object shipment)
        {
            string returnValue = "";
            if (shipment is CyvivexContent || shipment is CyvivexContent[])
            {
                // The serializer is built for the runtime type, so a single item and an array each
                // get their own XML shape.
                XmlSerializer serializer = new XmlSerializer(shipment.GetType());
                try
                {
                    using (StringWriter writer = new StringWriter())
                    {
                        serializer.Serialize(writer, shipment);
                        returnValue = writer.ToString();
                    }
                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(840, null, ex);
                }
            }
            return returnValue;
        }

        public static void LogServiceCall(int logID, MethodBase method, object[] paramValues, object result)
        {
            if (LogWebServiceExecution)
            {
                Dictionary<string, object> logInfo = new Dictionary<string, object>();
                // Convert it to XML
                try
                {
                    if (paramValues != null)
                    {
                        int count = 0;
                        // Values are matched to parameters by index, and parameters beyond the
                        // supplied values are skipped. Example: GetHierarchyDeltas passes three
                        // values for its five parameters, so appName, contextName and args are
                        // logged, while authentication and version are not.
                        foreach (ParameterInfo param in method.GetParameters())
                        {
                            if (count < paramValues.Length)
                            {
                                object realValue = paramValues[count];
                                if (realValue is CyvivexContent || realValue is CyvivexContent[])
                                {
                                    realValue = ConvertDataShipmentToXML(realValue);
                                }
                                logInfo.Add(param.Name, realValue);
                            }
                            count++;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure while collecting keeps the entries added so far, and the call is
                    // still logged.
                    CYVIVEXKernel.LogException(841, null, ex);
                }
                if (LogWebServiceResult)
                {
                    CYVIVEXKernel.LogService(method, logID, logInfo, result);
                }
                else
                {
                    CYVIVEXKernel.LogService(method, logID, logInfo, null);
                }
            }
        }
        #endregion Logging Tools
    }
}
