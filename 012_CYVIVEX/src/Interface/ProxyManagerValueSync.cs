using System;
using Ubikl = CYVIVEX.Kernel;

namespace CYVIVEX.Interface
{
    public partial class ProxyManager
    {
        /// <summary>
        /// Import direction: the proxy's import value (type TProxy) is converted to the target property's
        /// type (TCyvivex) and written to the target. An empty import value and a target value that was
        /// changed after the import (bidirectional modes) are reported as warnings and count as success;
        /// read, conversion and write failures count as failures.
        /// </summary>
        private bool SyncProxyToTargetValue<TProxy, TCyvivex>(Proxy proxy, ProxyPropertyImportInformation importInfo, out ProxyValueErrorCode errorCode)
        {
            string proxyPropertyName = importInfo.MetaProperty.Name;
            TProxy proxyValue;
            DateTime? interfaceTimeStamp;
            bool read = importInfo.Index == -1
                ? proxy.TryGetImportValue<TProxy>(proxyPropertyName, out proxyValue, out interfaceTimeStamp)
                : proxy.TryGetImportValue<TProxy>(proxyPropertyName, importInfo.Index, out proxyValue, out interfaceTimeStamp);
            if (!read)
            {
                errorCode = ProxyValueErrorCode.GetImportValueFailed;
                return false;
            }
            if (proxyValue == null)
            {
                errorCode = ProxyValueErrorCode.NoImportValueAvailable;
                return true;
            }

            Ubikl.BaseProperty targetProperty;
            if (!proxy.Target.TryGetProperty(importInfo.TargetPropertyname, out targetProperty))
            {
                errorCode = ProxyValueErrorCode.NoPropertyOnTargetAvailable;
                return false;
            }
            if (IsBidirictionalOutDated(proxy, importInfo, interfaceTimeStamp, false, targetProperty))
            {
                errorCode = ProxyValueErrorCode.ImportValueOutdated;
                return true;
            }

            TCyvivex targetValue;
            if (!Ubikl.PropertyValueUtility.TryConvert<TProxy, TCyvivex>(proxyValue, importInfo.TargetPropertyType, out targetValue))
            {
                errorCode = ProxyValueErrorCode.ConvertProxyValueFailed;
                return false;
            }

            bool written = importInfo.TargetIndex == -1
                ? proxy.Target.TrySetValue<TCyvivex>(importInfo.TargetPropertyname, targetValue)
                : proxy.Target.TrySetValue<TCyvivex>(importInfo.TargetPropertyname, importInfo.TargetIndex, targetValue);
            errorCode = written ? ProxyValueErrorCode.NoError : ProxyValueErrorCode.SetValueFailed;
            return written;
        }

        /// <summary>
        /// Export direction: the target property's value (type TCyvivex) is converted to the proxy
        /// property's type (TProxy) and written to the proxy's export value, stamped with the time the
        /// target property was last changed.
        /// </summary>
        private bool SyncTargetValueToProxy<TProxy, TCyvivex>(Proxy proxy, ProxyPropertyImportInformation importInfo, out ProxyValueErrorCode errorCode)
        {
            Ubikl.BaseProperty targetProperty;
            if (!proxy.Target.TryGetProperty(importInfo.TargetPropertyname, out targetProperty))
            {
                errorCode = ProxyValueErrorCode.NoPropertyOnTargetAvailable;
                return false;
            }

            TCyvivex targetValue;
            bool read = importInfo.TargetIndex == -1
                ? proxy.Target.TryGetValue<TCyvivex>(importInfo.TargetPropertyname, out targetValue)
                : proxy.Target.TryGetValue<TCyvivex>(importInfo.TargetPropertyname, importInfo.TargetIndex, out targetValue);
            if (!read)
            {
                errorCode = ProxyValueErrorCode.GetValueFailed;
                return false;
            }

            TProxy proxyValue = default(TProxy);
            if (targetValue != null && !Ubikl.PropertyValueUtility.TryConvert<TCyvivex, TProxy>(targetValue, importInfo.MetaProperty.PropertyType, out proxyValue))
            {
                errorCode = ProxyValueErrorCode.ConvertProxyValueFailed;
                return false;
            }

            string proxyPropertyName = importInfo.MetaProperty.Name;
            DateTime? changed = new DateTime?(targetProperty.UTS);
            bool written = importInfo.Index == -1
                ? proxy.TrySetExportValue<TProxy>(proxyPropertyName, proxyValue, changed)
                : proxy.TrySetExportValue<TProxy>(proxyPropertyName, importInfo.Index, proxyValue, changed);
            errorCode = written ? ProxyValueErrorCode.NoError : ProxyValueErrorCode.SetValueFailed;
            return written;
        }
    }
}
