/*
 * Workflow activities that link a child object to a parent through a relationship and return the
 * resulting RelationData. The abstract base holds the shared Parent, Child and RelationData
 * arguments and the Assign helper. The two concrete activities differ only in how they resolve the
 * Relationship: by its name on the parent, or by a SystemObjects value looked up in the child's
 * environment. Result is true exactly when Assign returned relation data. A template factory
 * builds a preconfigured system-relation activity for the workflow designer.
 */
using System;
using System.Linq;
using System.Activities;
using System.ComponentModel;
using CYVIVEX.Kernel;
using CYVIVEX.Compiler;
using System.Windows.Forms;
using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.WorkflowBase.Designers;

namespace CYVIVEX.WorkflowBase.Activities
{
    public abstract class AssignToRelation : NativeActivity<bool>
    {
        [RequiredArgument]
        public InArgument<RelationalObject> Parent { get; set; }

        [RequiredArgument]
        public InArgument<RelationalObject> Child { get; set; }

        public OutArgument<RelationData> RelationData { get; set; }
        
        /// <summary>
        /// Returns null without touching either object when the parent, child or relationship is
        /// null. Otherwise it adds the relation on the parent and reads back the data object for
        /// that parent-relation-child link.
        /// </summary>
        protected RelationData Assign(RelationalObject parent, Relationship relation, RelationalObject child)
        {
            if (parent != null && child != null && relation != null)
            {
                parent.AddRelation(relation, child);
                RelationData data = parent.GetRelationDataObject(relation, child);
                return data;
            }
            else return null;
        }
 
    }

    [@Category("CYVIVEX Relations")]
    [Designer(typeof(CYVIVEXRelationActivityDesigner))]
    public class AssignToNamedRelation : AssignToRelation, IUBIKActivity
    {
            
      [RequiredArgument]
        public InArgument<string> RelationName { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            RelationalObject parent = Parent.Get(context);
            RelationalObject child = Child.Get(context);
            string name = RelationName.Get(context);
            // First throws if the parent has no relation with this exact, case-sensitive name.
            // Nothing here catches that exception, so the activity faults instead of returning
            // false.
            Relationship relationName = parent.Relations.First(s => s.Name == name);

            RelationData data = Assign(parent, relationName, child);
            RelationData.Set(context, data);
            Result.Set(context, data != null);
        }
    }

    [@Category("CYVIVEX Relations")]
    [Designer(typeof(CYVIVEXRelationActivityDesigner))]
    public class AssignToSystemRelation : AssignToRelation, IUBIKActivity
    {
        public InArgument<SystemObjects> Relation { get; set; }
       
        protected override void Execute(NativeActivityContext context)
        {
             RelationalObject parent = Parent.Get(context);
             RelationalObject child = Child.Get(context);
             SystemObjects system = Relation.Get(context);
             // The relationship is looked up in the child's environment, not the parent's. A null
             // child throws here, before Assign's null check is reached.
             Relationship relation = child.Environment.GetSystemRelation(system);

           RelationData data = Assign(parent, relation, child);
           RelationData.Set(context, data);
           Result.Set(context, data != null);
        }
    }

    /// <summary>
    /// very simple use case - forcing link between Workflow and BaseClass for all relational objects
    /// </summary>
    public class AssignWorkflowToBaseClass : System.Activities.Presentation.IActivityTemplateFactory
    {
        public Activity Create(System.Windows.DependencyObject target)
        {
            // Only DisplayName and Relation are preset, with Relation bound to a Visual Basic
            // expression naming the workflow metaclass relation. Parent and Child are left for the
            // designer user to bind.
            return new AssignToSystemRelation()
            {
                DisplayName = "AssignWorkflowToBaseClass",
                Relation = new InArgument<SystemObjects>
                {
                    Expression = new Microsoft.VisualBasic.Activities.VisualBasicValue<SystemObjects>(
                        "CYVIVEX.Kernel.SystemObjects.RELATION_METACLASS_WORKFLOW")
                }
            }; 

        }

    }
}
