/*
 * Keeps a Geography value and converts it to the data factory's database geography object when it
 * is written to storage; a null value is written as null.
 */
using System;

namespace CYVIVEX.Content
{
    using CYVIVEX.Kernel.Geography;
    
    class GeographyProperty : Property<Geography>
    {
        #region obsolete internals
        internal override object GetDatabaseValue()
        {
            if (this.IsNull() == false)
            {
                return Environment.CYVIVEXDataFactory().ConvertToDatabaseGeographyObject(Value);
            }

            return null;
        }

        internal override object GetDatabaseValue(int index)
        {
            if (this.IsNull(index) == false)
            {
                return Environment.CYVIVEXDataFactory().ConvertToDatabaseGeographyObject(GetIndexValue(index));
            }

            return null;
        }
        #endregion
    }
}
