/*
 * Names a property and an optional index; the single-argument constructor sets Index to NO_INDEX,
 * which is -1. IDColumn is a plain flag here, which QueryPropertyDescriptor fills from its
 * extraOrdinaryProperty argument.
 */
using System;

namespace CYVIVEX.Kernel
{
    public class MainPropertyDescriptor : IPropertyDescriptor
    {
        public const int NO_INDEX = -1;
        public const int VAL_INDEX = 100;
        public const int VAL_USER_INDEX = 101;

        public virtual String Name
        {
            get;
            set;
        }

        public virtual int Index
        {
            get;
            set;
        }

        public MainPropertyDescriptor(string name)
        {
            Name = name;
            Index = NO_INDEX;
        }
        public MainPropertyDescriptor(string name, int index)
        {
            Name = name;
            Index = index;
        }


		public virtual bool IDColumn { get; set; }
	}

}
