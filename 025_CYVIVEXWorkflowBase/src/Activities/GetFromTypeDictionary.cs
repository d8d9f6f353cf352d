/*
 * Fetches the entry stored under the Type key typeof(T) from a type-keyed dictionary and returns
 * it cast to T in Value. Result tells whether the key was present.
 */
using System;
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
    [@DisplayName("GetFromTypeDictionary<T>")]
    [Designer(typeof(CYVIVEXDefaultActivityDesigner))]
    public class GetFromTypeDictionary<T> : NativeActivity<bool>, IUBIKActivity
    {

        [RequiredArgument]
        public InArgument<IDictionary<Type, object>> Dictionary { get; set; }        
 
        public OutArgument<T> Value { get; set; }


         protected override void Execute(NativeActivityContext context)
         {
             IDictionary<Type, object> dictionary = Dictionary.Get(context);
             object value ;

             Type key = typeof(T);
             bool success = false;

             if (key != null)
             {
                 // There is no Key argument: the lookup key is always typeof(T) itself. A stored
                 // value that is not a T makes the cast below throw InvalidCastException.
                 success = dictionary.TryGetValue(key, out value);
                 if(success ) 
                     Value.Set(context, (T)value);
             }

             this.Result.Set(context, success);
         }

         
      
    }
}
