/*
 * Serializes a DataExchangeSource passed as CYVIVEXObject to a file. Result is true only when the
 * serializer reports success, and false when the object is missing or of another type, or when the
 * file name is empty.
 */
using System;
using System.Activities;

using CYVIVEX.Kernel;
using CYVIVEX.DataExchange;
using CYVIVEX.Service;
using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.WorkflowBase;

namespace CYVIVEX.WorkflowBase.Activities.Interface
{
    [Category("Z Obsolete Activities")]
    public class DoExport : NativeActivity<bool>, IUBIKActivity
    {

        public InArgument<string> FileName { get; set; }
        public InArgument<BaseClass> CYVIVEXObject { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            bool result = false;
            string fileName = FileName.Get(context);
            // The "as" cast gives null for any BaseClass that is not a DataExchangeSource, which
            // leads to a false result.
            DataExchangeSource eSource = CYVIVEXObject.Get(context) as DataExchangeSource;

            // Only the empty string is rejected here; any other value, null included, goes
            // straight to the serializer.
            if (eSource != null && fileName != "")
            {
                result = CYVIVEXDataexchangeSerializer.SerializeExchangeSourceToFile(eSource, fileName);
            }
            else
                result = false;


            Result.Set(context, result);
        }
    }
}
