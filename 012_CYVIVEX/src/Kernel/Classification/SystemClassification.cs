/*
 * Serves as the common base for the system classifications. It sets the UID and environment at
 * construction, reports the classification-interface class type, and marks every instance as a
 * system object that is not relation data. Subclasses override Inheritance to name a parent.
 * IsAutonomousMetaPropertyID checks all classification interfaces for an autonomous classification
 * that claims a given property UID.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Kernel.Classes.Comparer;

namespace CYVIVEX.Kernel.Classification
{
    public abstract class SystemClassification : SystemDesignMetaClass
    {
        public SystemClassification(Guid uid, CYVIVEXEnvironment environment)
        {
            InitUidAndEnvironment(uid, environment);
        }

        public override MetaClassTypes ClassType { get => MetaClassTypes.ClassificationInterface; set => throw new NotSupportedException(); }
        
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public override MetaClass MetaClass
        {
            get
            {
                BaseClass metaClass;
                // Returns the environment's METACLASS system object when it is a MetaClass, and
                // null otherwise.
                Environment.TryGetSystemObject(SystemObjects.METACLASS, out metaClass);
                if (metaClass != null && metaClass is MetaClass)
                    return (MetaClass)metaClass;
                
                return null;
            }
        }

        public override bool IsRelationData => false;

        public override string RuntimeInterfaceName(string prefix)
        {
            // For example, prefix "I" and Name "Task" give "ITask". InheritanceString applies this
            // to the parent.
            return prefix + this.Name;
        }

        public static bool IsAutonomousMetaPropertyID(CYVIVEXEnvironment environment, Guid uid)
        {
            // Walks every classification interface. The first AutonomousClassification whose
            // IsAutonmousPropertyUID accepts uid returns true; if none does, the result is false.
            var ifaces = environment.CYVIVEXDataFactory().MetaClasses(MetaClassTypes.ClassificationInterface);
            foreach (var iface in ifaces)
            {
                if (iface is AutonomousClassification && ((AutonomousClassification)iface).IsAutonmousPropertyUID(uid))
                    return true;
            }
            return false;
        }

        private Dictionary<string, MetaProperty> m_metaProperties;

        public virtual string InheritanceString(string prefix)
        {
            MetaClass inheritance = Inheritance;
            if (inheritance != null)
                return inheritance.RuntimeInterfaceName(prefix);

            return null;
        }

        public override int CompareTo(object obj)
        {
            BaseClass objItem = obj as BaseClass;
            NameComparer com = new NameComparer();
            // Orders classifications by NameComparer. An obj that is not a BaseClass is passed to
            // it as null.
            return com.Compare(this, objItem);
        }



        public override bool IsSystemObject => true;
    }
}
