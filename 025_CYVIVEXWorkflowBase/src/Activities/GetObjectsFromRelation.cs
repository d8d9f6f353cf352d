/*
 * Workflow activities that return the children a parent object relates to through one
 * relationship, optionally with per-child RelationData. The abstract base holds the Parent and
 * RelationData arguments and two helpers. The concrete activities resolve the Relationship either
 * by name on the parent or from a SystemObjects value in the parent's environment. They then call
 * GetChildren and, only when RelationData is bound, GetRelationData. The named variant turns any
 * failure into a null Result, while the system variant lets exceptions fault the activity.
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
    /// <summary>
    /// get children from a relation
    /// </summary>
    public abstract class GetObjectsFromRelation  : NativeActivity< CYVIVEXClassList<RelationalObject> >
    {
        [RequiredArgument]
        public InArgument<RelationalObject> Parent { get; set; }

        public OutArgument<CYVIVEXClassList<RelationData>> RelationData { get; set; }
        
        /// <summary>
        /// Delegates to the parent's RelatesTo. A null parent yields null rather than an exception.
        /// </summary>
        protected CYVIVEXClassList<RelationalObject> GetChildren(RelationalObject parent, Relationship relation)
        {
            if (parent != null)
            {
                CYVIVEXClassList<RelationalObject> children = parent.RelatesTo(relation);
                return children;
            }
            else return null;
        }
        
        /// <summary>
        /// Builds one RelationData per child, in the order of the children, by asking the parent
        /// for the data of each parent-relation-child link. The children list must not be null,
        /// since the foreach would throw.
        /// </summary>
        protected CYVIVEXClassList<RelationData> GetRelationData
            (RelationalObject parent, CYVIVEXClassList<RelationalObject> children, Relationship relation)
        {
             CYVIVEXClassList<RelationData> relationData = new CYVIVEXClassList<RelationData>();
             foreach (RelationalObject child in children)
             {
                 relationData.Add(parent.GetRelationDataObject(relation, child));
             }
             
            return relationData;
        }

    }

    [@Category("CYVIVEX Relations")]
    [Designer(typeof(CYVIVEXRelationActivityDesigner))]
    public class GetObjectsFromNamedRelation  : GetObjectsFromRelation, IUBIKActivity
    {
        [RequiredArgument]
        public InArgument<string> RelationName {get; set;}

        protected override void Execute(NativeActivityContext context)
        {
            RelationalObject parent = Parent.Get(context);
            string name = RelationName.Get(context);

            try
            {
                // First throws when no relation has this exact name. The catch below maps that
                // exception, and any other failure including a null parent, to a null Result.
                Relationship relationName = parent.Relations.First(s => s.Name == name);

                CYVIVEXClassList<RelationalObject> children = GetChildren(parent, relationName);

                Result.Set(context, children);

                // Relation data is only gathered when the workflow binds the output, which saves
                // one lookup per child otherwise.
                if (RelationData.Expression != null)
                    RelationData.Set(context, GetRelationData(parent, children, relationName));
            }
            catch 
            {
                // Relation was not found - no children
                Result.Set(context, null);
            }
        }
    }

    [@Category("CYVIVEX Relations")]
    [Designer(typeof(CYVIVEXRelationActivityDesigner))]
    public class GetObjectsFromSystemRelation : GetObjectsFromRelation, IUBIKActivity
    {
        [RequiredArgument]
        public InArgument<SystemObjects> Relation {get; set;}

        protected override void Execute(NativeActivityContext context)
        {
            RelationalObject parent = Parent.Get(context);
            SystemObjects system = Relation.Get(context);
            // There is no catch here, so a null parent faults the activity instead of yielding
            // null.
            Relationship relationName = parent.Environment.GetSystemRelation(system);

            CYVIVEXClassList<RelationalObject> children = GetChildren(parent, relationName);

            Result.Set(context, children);

            if (RelationData.Expression != null)
                RelationData.Set(context, GetRelationData(parent, children, relationName));

        }
    }
}
