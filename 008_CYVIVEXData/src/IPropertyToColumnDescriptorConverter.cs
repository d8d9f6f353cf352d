/*
 * Declares conversion of base property descriptors into database column descriptors, singly or as
 * an array.
 */
using System.Collections.Generic;

namespace CYVIVEX.Data
{
    using CYVIVEX.Kernel;
    using CYVIVEX.Data.SQLServer;

    public interface IPropertyToColumnDescriptorConverter
    {
        DBColumnDescriptor ConvertToColumnDescriptor(IBasePropertyDescriptor propColumn);
        DBColumnDescriptor[] ConvertToColumnDescriptors(IEnumerable<IBasePropertyDescriptor> propColumns);
    }
}
