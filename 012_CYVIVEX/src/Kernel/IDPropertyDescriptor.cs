/*
 * Query criterion fixed to an ID column, with index -1 and a local object reference type. Setting
 * IDColumn to false throws NotSupportedException; setting it to true does nothing.
 */
using System;

namespace CYVIVEX.Kernel
{
    public class IDPropertyDescriptor : QueryPropertyDescriptor
    {
        public IDPropertyDescriptor(String name, Guid value, QuerySearchItemOperator searchOperator, bool logicalAnd) :
        base(name, -1, true, value, PropertyTypes.LocalObjectReferenceProperty, searchOperator, logicalAnd)
        {
        }

        public override bool IDColumn
        {
            get { return true; }
            set
            {
                if (!value)
                {
                    throw new NotSupportedException();
                }
            }
        }
    }
}
