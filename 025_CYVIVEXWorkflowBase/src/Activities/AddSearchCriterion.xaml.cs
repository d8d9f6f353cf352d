/*
 * Workflow activity that adds one search criterion to a Query and reports whether it was added.
 * Execute reads the four required arguments. It takes the optional Index and And only when they
 * are bound, otherwise using -1 and true, and passes everything to Query.AddSearchCriterion.
 */
using System;
using System.Activities;
using CYVIVEX.Kernel;
using CYVIVEX.WorkflowBase.Attributes;
using System.ComponentModel;
using CYVIVEX.WorkflowBase.Designers;

namespace CYVIVEX.WorkflowBase.Activities {
    [CYVIVEX.WorkflowBase.Attributes.Category("CYVIVEX Object Primitives")]
    [CYVIVEX.WorkflowBase.Attributes.DisplayName("AddSearchCriterion<T>")]
    [Designer(typeof(CYVIVEXDefaultActivityDesigner))]
    public class AddSearchCriterion<T> : NativeActivity<bool>, IUBIKActivity {
        [RequiredArgument]
        public InArgument<Query> Query { get; set; }
        [RequiredArgument]
        public InArgument<string> PropertyName { get; set; }
        [RequiredArgument]
        public InArgument<T> PropertyValue { get; set; }
        [RequiredArgument]
        public InArgument<QuerySearchItemOperator> Operator { get; set; }

        public InArgument<int> Index { get; set; }
        public InArgument<bool> And { get; set; }



        protected override void Execute(NativeActivityContext context) {
            int index = -1;
            bool and = true;

            Query qry = Query.Get(context);
            string propName = PropertyName.Get(context);
            T propValue = PropertyValue.Get(context);
            QuerySearchItemOperator oper = Operator.Get(context);

            // An unbound optional argument has a null Expression, so an unset And stays true and
            // an unset Index stays -1.
            if (And.Expression != null) {
                and = And.Get(context);
            }

            if (Index.Expression != null) {
                index = Index.Get(context);
            }

            // A Guid.Empty return counts as failure and yields false; any other Guid yields true.
            Result.Set(context, (qry.AddSearchCriterion<T>(propName, index, propValue, oper, and) == Guid.Empty) ? false : true);
        }
    }
}
