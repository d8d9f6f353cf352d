/*
 * Writes a named value into the import or export side of a proxy. The abstract base holds the
 * shared inputs and the guarded write. SetProxyPropertyValue<T> reads Value, TimeStamp and Export
 * and returns the proxy's success flag as Result.
 */
using System;
using System.Activities;

using CYVIVEX.Interface;
using CYVIVEX.Kernel;
using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.WorkflowBase.Designers;

namespace CYVIVEX.WorkflowBase.Activities
{
    public abstract class SetProxyExportImportValue : NativeActivity<bool>
    {
        [RequiredArgument]
        public InArgument<global::CYVIVEX.Interface.Proxy> ProxyObject { get; set; }

        [RequiredArgument]
        public InArgument<string> PropertyName { get; set; }
        public InArgument<DateTime?> TimeStamp { get; set; }
        public InArgument<bool> Export { get; set; }


        /// <summary>
        /// Export true writes the export side and false writes the import side. This is the reverse
        /// sense of Import in the getter base, where false reads the export side.
        /// </summary>
        protected bool SetProxyPropertyValue<T>(Proxy proxy, string propName, bool export, T value, DateTime? timeStamp)
        {
            bool result = false;


            // A null proxy or an empty name returns false without calling the proxy; the time
            // stamp, null included, is passed through unchanged.
            if (proxy != null && !String.IsNullOrEmpty(propName))
            {
                if (export)
                    result = proxy.TrySetExportValue(propName, value, timeStamp);
                else
                    result = proxy.TrySetImportValue(propName, value, timeStamp);
            }

            return result;
        }
    }


    [Category("CYVIVEX Data Exchange")]
    [DisplayName("SetProxyPropertyValue")]
    [System.ComponentModel.Designer(typeof(CYVIVEXDefaultActivityDesigner))]
    public class SetProxyPropertyValue<T> : SetProxyExportImportValue, IUBIKActivity
    {
        public InArgument<T> Value { get; set; }


        protected override void Execute(NativeActivityContext context)
        {
            bool result = false;
            global::CYVIVEX.Interface.Proxy proxy = ProxyObject.Get(context);
            string name = PropertyName.Get(context);
            T val = Value.Get(context);
            DateTime? ts = TimeStamp.Get(context);
            bool export = Export.Get(context);

            result = SetProxyPropertyValue<T>(proxy, name, export, val, ts);

            this.Result.Set(context, result);
        }
    }
}
