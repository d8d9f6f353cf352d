/*
 * Removes a key from a string-keyed dictionary and returns whether an entry was removed. The Key
 * value is passed to Remove as it is, with no check for an empty key.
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
    public class RemoveFromDictionary : NativeActivity<bool>, IUBIKActivity
    {

        [RequiredArgument]
        public InArgument<IDictionary<string, object>> Dictionary { get; set; }        
 
        [RequiredArgument]
        public InArgument<string> Key { get; set; }

         protected override void Execute(NativeActivityContext context)
         {
             IDictionary<string, object> dictionary = Dictionary.Get(context);
             string value = Key.Get(context);

             // Result is false when the key was absent, and the dictionary is then left unchanged.
             this.Result.Set(context, dictionary.Remove(value));
         }

         
      
    }
}
