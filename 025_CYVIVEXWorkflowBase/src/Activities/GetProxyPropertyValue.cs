/*
 * Reads a named value from the import or export side of a proxy. The abstract base holds the
 * shared inputs and the guarded lookup. GetProxyPropertyValue<T> calls that lookup, maps the value
 * and optional time stamp onto its outputs, and returns whether the proxy had the value.
 */
using System;
using System.Activities;

using CYVIVEX.Interface;
using CYVIVEX.Kernel;
using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.WorkflowBase.Designers;

namespace CYVIVEX.WorkflowBase.Activities
{
    public abstract class GetProxyExportImportValue : NativeActivity<bool>
    {
        [RequiredArgument]
        public InArgument<global::CYVIVEX.Interface.Proxy> ProxyObject { get; set; }

        [RequiredArgument]
        public InArgument<string> PropertyName { get; set; }
        public InArgument<bool> Import { get; set; }

        public OutArgument<DateTime> TimeStamp { get; set; }


        /// <summary>
        /// Both outs are set to their defaults first, so a null proxy or an empty name returns
        /// false with value default(T) and a null time stamp.
        /// </summary>
        protected bool GetProxyPropertyValue<T>(Proxy proxy, string propName, bool import, out T value, out DateTime? timeStamp)
        {
            bool result = false;

            value = default(T);
            timeStamp = default(DateTime?);

            if (proxy != null && !String.IsNullOrEmpty(propName))
            {
                // An import value of false selects the export side.
                if (import)
                    result = proxy.TryGetImportValue<T>(propName, out value, out timeStamp);
                else
                    result = proxy.TryGetExportValue<T>(propName, out value, out timeStamp);
            }

            return result;
        }
    }


    [Category("CYVIVEX Data Exchange")]
    [DisplayName("GetProxyPropertyValue")]
    [System.ComponentModel.Designer(typeof(CYVIVEXDefaultActivityDesigner))]
    public class GetProxyPropertyValue<T> : GetProxyExportImportValue, IUBIKActivity
    {
        public OutArgument<T> Value { get; set; }


        protected override void Execute(NativeActivityContext context)
        {
            bool result = false;
            global::CYVIVEX.Interface.Proxy proxy = ProxyObject.Get(context);
            string name = PropertyName.Get(context);
            bool import = Import.Get(context);
            T value;
            DateTime? ts;

            result = GetProxyPropertyValue<T>(proxy, name, import, out value, out ts);

            if (result)
            {
                Value.Set(context, value);

                // The time stamp output is written only for a found value that has a time stamp;
                // otherwise it stays unassigned.
                if (ts.HasValue)
                {
                    TimeStamp.Set(context, ts);
                }
            }

            this.Result.Set(context, result);
        }
    }
}
