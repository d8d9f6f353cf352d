/*
 * Reads a file into a DataExchangeBluePrint for the given MetaClass and returns it through
 * BluePrint. Result is true only when deserialization returns an object.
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
    public class DoImport : NativeActivity<bool>, IUBIKActivity
    {
        public InArgument<string> FileName { get; set; }
        public InArgument<MetaClass> CYVIVEXObject { get; set; }
        public OutArgument<DataExchangeBluePrint> BluePrint { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            bool result = false;
            string fileName = FileName.Get(context);
            MetaClass meta = CYVIVEXObject.Get(context);

            DataExchangeBluePrint imported = null;

            // When the meta class is null or the file name is empty, BluePrint is never set and
            // the result is false.
            if (meta != null && fileName != "")
            {
                imported = CYVIVEXDataexchangeSerializer.DeSerializeExchangeSourceFromFile(meta, fileName);
                // The blueprint is assigned even when it is null, so a failed read clears the
                // output.
                result = (imported != null);
                BluePrint.Set(context, imported);
            }
            else
                result = false;

            Result.Set(context, result);
        }
    }
}
