/*
 * Defines the system meta class for workflow objects. The constructor sets uid, environment and
 * strings, marks it as the WORKFLOW_INSTANCE system object and attaches five properties covering
 * run targets, display object, XAML and workflow category. Relation property values are then set
 * for two of them. It inherits from the system META_CLASS, reports CLASSTYPE_WORKFLOW and maps to
 * Workflow at runtime.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class WorkflowMetaClass : SystemDesignMetaClass
    {
        public static Guid UID = Guid.Parse("ea8d646c-a51a-4b7e-ac34-189effcf6f6f");
        private const string NAME = "WORKFLOW";
        private const string NAMESPACE = "System.Workflow";
        private const string DESCRIPTION = "Workflow objects";

        public WorkflowMetaClass(CYVIVEXEnvironment environment)
        {
            this.InitUidAndEnvironment(WorkflowMetaClass.UID, environment);
            this.InitStrings(WorkflowMetaClass.NAME, WorkflowMetaClass.NAMESPACE, WorkflowMetaClass.DESCRIPTION);

            SetSystemObject(SystemObjects.WORKFLOW_INSTANCE);

            this.DefineMetaProperties(new List<Guid>()
            { 
                MainSystemMetaProperties.PROPERTY_UID_RUNONINSTANCE,
                MainSystemMetaProperties.PROPERTY_UID_RUNONMETACLASS,
                MetaClassMetaProperties.PROPERTY_UID_DISPLAYOBJECT,
                MainSystemMetaProperties.PROPERTY_UID_XAML,
                MainSystemMetaProperties.PROPERTY_UID_WORKFLOW_CATEGORY
            });

			// Only XAML and workflow category get relation values here, with third arguments 3 and
			// 5; the two run-on properties and the display object property are given none in this
			// constructor.
			this.SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_XAML, SystemStrings.LINE_0, 3, -1);
            this.SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_WORKFLOW_CATEGORY, SystemStrings.LINE_0, 5, -1);
        }

        public override MetaClass Inheritance
        {
            get { return this.Environment.GetSystemMetaClass(SystemObjects.META_CLASS); }
            set { throw new NotImplementedException(); }
        }

        

        public override MetaClassTypes ClassType
        {
            get { return MetaClassTypes.CLASSTYPE_WORKFLOW; }
            set { }
        }

        /// <summary>
        /// Both runtime type methods return Workflow.
        /// </summary>
        public override Type GetRuntimeType()
        {
            return typeof(Workflow);
        }

        public override Type GetSystemRuntimeType()
        {
            return typeof(Workflow);
        }
    }  
}
