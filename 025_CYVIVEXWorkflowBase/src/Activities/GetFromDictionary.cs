/*
 * Reads a value from a string-keyed dictionary into the Value output, either untyped or cast to T,
 * with Result telling whether the key was found. Both activities skip the lookup for a null, empty
 * or whitespace key and report false.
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
    public class GetFromDictionary : NativeActivity<bool>, IUBIKActivity
    {

        [RequiredArgument]
        public InArgument<IDictionary<string, object>> Dictionary { get; set; }        
 
        [RequiredArgument]
        public InArgument<string> Key { get; set; }

        public OutArgument<object> Value { get; set; }


         protected override void Execute(NativeActivityContext context)
         {
             IDictionary<string, object> dictionary = Dictionary.Get(context);
             string key = Key.Get(context);
             object value ;

             bool success = false;

             if (!string.IsNullOrWhiteSpace(key))
             {
                 success = dictionary.TryGetValue(key, out value);
                 // Value is only written when the key is found. A key that is present but mapped
                 // to null still counts as a hit and sets Value to null.
                 if(success ) 
                     Value.Set(context, value);
             }

             this.Result.Set(context, success);
         }
    }
    [@Category("CYVIVEX Collection")]
    [@DisplayName("GetFromDictionary<T>")]
    [Designer(typeof(CYVIVEXDefaultActivityDesigner))]
    public class GetFromDictionary<T> : NativeActivity<bool>, IUBIKActivity
    {

        [RequiredArgument]
        public InArgument<IDictionary<string, object>> Dictionary { get; set; }        
 
        [RequiredArgument]
        public InArgument<string> Key { get; set; }

        public OutArgument<T> Value { get; set; }


         protected override void Execute(NativeActivityContext context)
         {
             IDictionary<string, object> dictionary = Dictionary.Get(context);
             string key = Key.Get(context);
             object value ;

             bool success = false;

             if (!string.IsNullOrWhiteSpace(key))
             {
                 // The lookup itself matches the untyped version; only the conversion of the found
                 // value differs.
                 success = dictionary.TryGetValue(key, out value);
                 if (success)
                 {
                     // The cast throws InvalidCastException when the stored value is not a T, and
                     // a null entry throws when T is a value type. Either way the activity faults
                     // instead of returning false.
                     Value.Set(context, (T)value);
                 }
             }

             this.Result.Set(context, success);
         }
    }
}
