/*
 * Adds a key/value pair to a string-keyed dictionary passed in by the workflow. The bool Result
 * tells whether this call left the given value stored under that key. A new key is always added,
 * but an existing key is only replaced when Update is true.
 */
using System.Collections.Generic;
using System.Activities;
using System.ComponentModel;
using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.Kernel;
using CYVIVEX.WorkflowBase.Designers;
using System.IO.Packaging;

namespace CYVIVEX.WorkflowBase.Activities
{
    [@Category("CYVIVEX Collection")]
    [Designer(typeof(CYVIVEXDefaultActivityDesigner))]
    public class AddToDictionary : NativeActivity<bool>, IUBIKActivity
    {

        [RequiredArgument]
        public InArgument<IDictionary<string, object>> Dictionary { get; set; }        
 
        [RequiredArgument]
        public InArgument<string> Key { get; set; }

        [RequiredArgument]
        public InArgument<object> Value { get; set; }

         [RequiredArgument]
        public InArgument<bool> Update { get; set; }


         protected override void Execute(NativeActivityContext context)
         {
             IDictionary<string, object> dictionary = Dictionary.Get(context);
             string key = Key.Get(context);
             object value = Value.Get(context);
             bool update = Update.Get(context);

             bool success = false;

             // If the key already exists and Update is false, the existing entry is left untouched
             // and Result stays false.
             if (!dictionary.ContainsKey(key))
             {
                 dictionary.Add(key, value);
                 success = true;
             }
             else
             {
                 // does object exist
                 if (update)
                 {
                     // Replacement is done as a remove followed by an add. If Remove reports
                     // false, the new value is not added and Result stays false.
                     if (dictionary.Remove(key))
                     {
                         dictionary.Add(key, value);
                         success = true;
                     }
                 }
             }

             this.Result.Set(context, success);
         }

         
      
    }
}
