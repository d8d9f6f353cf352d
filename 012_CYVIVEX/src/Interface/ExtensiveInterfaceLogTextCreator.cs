/*
 * Builds debug log entries for proxy updates that failed or carry warnings.
 * LogExtensiveInterfaceLog filters the results and assembles one text per proxy from its meta
 * class, its external primary keys and a breakdown of per-value codes. CreateErrorLogText lists
 * hard errors grouped by code, and CreateWarningLogText lists the two warning codes
 * NoImportValueAvailable and ImportValueOutdated. Both helpers append to the same StringBuilder
 * passed by reference, so errors come before warnings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using CYVIVEX.Kernel;

namespace CYVIVEX.Interface
{
    internal class ExtensiveInterfaceLogTextCreator : IExtensiveInterfaceLogTextCreator
    {
        /// <summary>
        /// Concatenates every external primary key as "Name - Value;", e.g. keys Nr=5 and Site=A
        /// give "Nr - 5;Site - A;"; a proxy without keys yields an empty string.
        /// </summary>
        private string CreateExternalKeyText(ProxyUpdateInformationBase proxyUpdateInfo)
        {
            StringBuilder result = new StringBuilder();

            foreach (var extPrimKey in proxyUpdateInfo.ProxyInstance.ExternalPrimaryKeys())
            {
                result.Append(string.Format("{0} - {1};", extPrimKey.Name, extPrimKey.Value));
            }

            return result.ToString();
        }

        /// <summary>
        /// Error codes are all values other than NoError and the two warning codes. Grouping walks
        /// the enum in declaration order, so codes appear in that order whatever the order of the
        /// detail entries, and each property is listed under its own code.
        /// </summary>
        private void CreateErrorLogText(ProxyUpdateInformationBase proxyUpdateInfo, ref StringBuilder sbProxyProperties)
        {
            if (proxyUpdateInfo.DetailValueInformation.Any(x => x.ErrorCode != ProxyValueErrorCode.NoError
                                                                && x.ErrorCode != ProxyValueErrorCode.NoImportValueAvailable
                                                                && x.ErrorCode != ProxyValueErrorCode.ImportValueOutdated))
            {
                sbProxyProperties.Append("\tImport NOT OK with following codes:" + Environment.NewLine);

                // Enum.GetValues yields every defined code; codes that no detail entry uses are
                // skipped by the Any check.
                foreach (ProxyValueErrorCode errCd in Enum.GetValues(typeof(ProxyValueErrorCode)))
                {
                    if (errCd != ProxyValueErrorCode.NoError
                        && errCd != ProxyValueErrorCode.NoImportValueAvailable
                        && errCd != ProxyValueErrorCode.ImportValueOutdated
                        && (proxyUpdateInfo.DetailValueInformation.Any(psdi => psdi.ErrorCode == errCd)))
                    {
                        sbProxyProperties.Append("\t\tProxyValueErrorCode: " + errCd.GetEnumDescription() + Environment.NewLine);

                        foreach (ProxySyncValueInformation propSyncInf in proxyUpdateInfo.DetailValueInformation.Where(psdi => psdi.ErrorCode == errCd))
                        {
                            sbProxyProperties.Append("\t\t\t" + 
                                propSyncInf.ProxyMetaProperty.Name +
                                " (" + propSyncInf.ProxyMetaProperty.Description +
                                ")," + Environment.NewLine);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a header when at least one warning code is present, then one block for each
        /// warning code that actually occurs, with NoImportValueAvailable first.
        /// </summary>
        private void CreateWarningLogText(ProxyUpdateInformationBase proxyUpdateInfo, ref StringBuilder sbProxyProperties)
        {
            if (proxyUpdateInfo.DetailValueInformation.Any(x => (x.ErrorCode == ProxyValueErrorCode.NoImportValueAvailable)
                                                                || x.ErrorCode == ProxyValueErrorCode.ImportValueOutdated))
            {
                sbProxyProperties.Append(Environment.NewLine + "\tImport OK with following warning codes:" + Environment.NewLine);

                if (proxyUpdateInfo.DetailValueInformation.Any(x => x.ErrorCode == ProxyValueErrorCode.NoImportValueAvailable))
                {
                    sbProxyProperties.Append("\t\tProxyValueErrorCode: " + ProxyValueErrorCode.NoImportValueAvailable.GetEnumDescription() + Environment.NewLine);

                    foreach (ProxySyncValueInformation propSyncInf in proxyUpdateInfo.DetailValueInformation.Where(psdi => psdi.ErrorCode == ProxyValueErrorCode.NoImportValueAvailable))
                    {
                        sbProxyProperties.Append("\t\t\t" + 
                                propSyncInf.ProxyMetaProperty.Name +
                                " (" + propSyncInf.ProxyMetaProperty.Description +
                                ")," + Environment.NewLine);
                    }
                }

                if (proxyUpdateInfo.DetailValueInformation.Any(x => x.ErrorCode == ProxyValueErrorCode.ImportValueOutdated))
                {
                    sbProxyProperties.Append("\t\tProxyValueErrorCode: " + ProxyValueErrorCode.ImportValueOutdated.GetEnumDescription() + Environment.NewLine);

                    foreach (ProxySyncValueInformation propSyncInf in proxyUpdateInfo.DetailValueInformation.Where(psdi => psdi.ErrorCode == ProxyValueErrorCode.ImportValueOutdated))
                    {
                        sbProxyProperties.Append("\t\t\t" + 
                                propSyncInf.ProxyMetaProperty.Name +
                                " (" + propSyncInf.ProxyMetaProperty.Description +
                                ")," + Environment.NewLine);
                    }
                }
            }
        }

        /// <summary>
        /// A result is logged when it has no detail information, when any detail code differs from
        /// NoError (warnings included), or when the overall update code is not NoError. Results
        /// with only NoError detail codes and a NoError update code produce no entry.
        /// </summary>
        public void LogExtensiveInterfaceLog(IList<ProxyUpdateInformationBase> results)
        {
            foreach (var proxyUpdateInfo in results)
            {
                if (((proxyUpdateInfo.DetailValueInformation == null) || (proxyUpdateInfo.DetailValueInformation.Any(x => x.ErrorCode != ProxyValueErrorCode.NoError))
                     || (proxyUpdateInfo.ErrorCode != ProxyUpdateErrorCode.NoError)))
                {
                    //extract meta proxy information
                    MetaClass metaProxy = proxyUpdateInfo.ProxyInstance.MetaClass;

                    var extPrimKeys = CreateExternalKeyText(proxyUpdateInfo);

                    //extract detail proxy information
                    StringBuilder sbProxyProperties = new StringBuilder();

                    // A result with null detail information still gets the header line but no
                    // property breakdown; this check keeps the helpers' Any calls from running on
                    // null, which would throw.
                    if (proxyUpdateInfo.DetailValueInformation != null)
                    {
                        CreateErrorLogText(proxyUpdateInfo, ref sbProxyProperties);
                        CreateWarningLogText(proxyUpdateInfo, ref sbProxyProperties);
                    }

                    // The header line joins the meta class name and description, the key text, the
                    // proxy ID and the update code description; the property breakdown follows on
                    // the next lines.
                    string logText = string.Format("MetaProxy: " + metaProxy.Name + " (" + metaProxy.Description + ")" +
                                                   " - Proxy ExternalPrimaryKey: " + extPrimKeys.ToString() + " with ID: " + proxyUpdateInfo.ProxyInstance.ID +
                                                   ", ProxyUpdateErrorCode: " + proxyUpdateInfo.ErrorCode.GetEnumDescription() +
                                                   Environment.NewLine + sbProxyProperties.ToString());

                    // Every matching result becomes a separate debug entry with event number
                    // 30000.
                    CYVIVEXKernel.LogDebugOutput(MethodBase.GetCurrentMethod(), 30000,
                                  logText,
                                  this);
                }
            }

        }
    }
}
