/*
 * Turns property descriptors into DBColumnDescriptor objects for the SQL layer. The column name
 * comes from the factory's ColumnNameManager and the database type from the property type. The
 * value, string length limit, auto-increase flag and change-log data are then copied onto the
 * descriptor. Instances are created through a virtual hook, so derived converters can supply other
 * descriptor types.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;
using CYVIVEX.Data.SQLServer;
using System.Data;
using System.Security.Permissions;
using CYVIVEX.Interface;

namespace CYVIVEX.Data
{
    internal class PropertyToColumnDescriptorConverter : IPropertyToColumnDescriptorConverter
    {
        public PropertyToColumnDescriptorConverter(SQLDataFactory factory)
        {
            Factory = factory;
        }

        protected SQLDataFactory Factory { get; set; }

        /// <summary>
        /// Creates every non-geography descriptor here, and the query converter also uses it for ID
        /// columns.
        /// </summary>
        protected virtual DBColumnDescriptor CreateNewColumnDescriptorInstance(string columnName, object value, DbType type)
        {
            return new DBColumnDescriptor(columnName, value, type);
        }
        
        public virtual DBColumnDescriptor ConvertToColumnDescriptor(IBasePropertyDescriptor propColumn)
        {
            DBColumnDescriptor cd = null;
            var columnName = Factory.ColumnNameManager.CreateName(propColumn);
            var type = DBColumnDescriptor.TranslateToDataBaseType(propColumn.PropertyType);

            // Geography is checked before IsNull, so a geography property always gets a
            // GeographyColumnDescriptor carrying the database time zone.
            if(propColumn.PropertyType == PropertyTypes.Geography)
            {
                cd = new GeographyColumnDescriptor(columnName, (Kernel.Geography.Geography)propColumn.Value, Factory.DatabaseTimeZone);
            }
            else if (propColumn.IsNull)
            {
                cd = CreateNewColumnDescriptorInstance(columnName, null, type);
            }
            else
            {
                cd = CreateNewColumnDescriptorInstance(columnName, propColumn.Value, type);
            }

            cd.MaxStringLength = propColumn.MaxStringLength;

            // auto increase flag
            string nameName;
            
            // The flag is assigned only when the NAME system string is found. The property whose
            // name equals it is marked for auto-increase and all others get false. If the lookup
            // fails, the descriptor keeps its own default.
            if (Factory.Environment.TryGetSystemString(SystemStrings.NAME, out nameName))
            {
                cd.AutoIncreaseValue = propColumn.Name == nameName;
            }

            // adding change log values if required
            cd.LogChangedValue = propColumn.LogChangedValue;
            // The previous value, change-log timestamps and validation login are copied only when
            // logging is on for this property.
            if (cd.LogChangedValue)
            {
                cd.PreviousValue = propColumn.PreviousValue;
                cd.ChangeLogTS = propColumn.ChangeLogTS;
                cd.ValidationTS = propColumn.ChangeLogValidationTS;
                cd.ValidationLogin = propColumn.ChangeLogValidationLogin;
            }
            
            return cd;
        }

        /// <summary>
        /// Converts each descriptor in enumeration order, and the array keeps that order.
        /// </summary>
        public virtual DBColumnDescriptor[] ConvertToColumnDescriptors(IEnumerable<IBasePropertyDescriptor> propColumns)
        {
            var cdList = new List<DBColumnDescriptor>();
            foreach (IBasePropertyDescriptor pColumn in propColumns)
            {
                cdList.Add(ConvertToColumnDescriptor(pColumn));
            }
            return cdList.ToArray();
        }
    }
}
