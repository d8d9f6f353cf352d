/*
 * Converts query property descriptors into column descriptors that carry a comparison operator.
 * Single-join and logical descriptors become descriptors that pair the property's column with the
 * column of the property it is compared against. ID columns keep their bare name and the Guid
 * type. Other query properties go through the base conversion and also get the like flag.
 * Descriptors that are not query descriptors are passed to the base class unchanged.
 */
using System;

using CYVIVEX.Kernel;
using CYVIVEX.Data.SQLServer;
using System.Data;

namespace CYVIVEX.Data
{
    internal class QueryPropertyToColumnDescriptorConverter : PropertyToColumnDescriptorConverter
    {
        public QueryPropertyToColumnDescriptorConverter(SQLDataFactory factory)
            : base(factory)
        { }

        public override DBColumnDescriptor ConvertToColumnDescriptor(IBasePropertyDescriptor propColumn)
        {
            if (propColumn is IQueryPropertyDescriptor)
            {
                DBColumnDescriptor cd = null;

                // Single-join is tested before logical, so a descriptor implementing both is
                // treated as a single join. The cast selects the private overload below rather
                // than re-entering this override.
                if (propColumn is ISingleJoinQueryPropertyDescriptor)
                {
                    cd = ConvertToColumnDescriptor((ISingleJoinQueryPropertyDescriptor)propColumn);
                }
                else if (propColumn is ILogicalQueryPropertyDescriptor)
                {
                    cd = ConvertToColumnDescriptor((ILogicalQueryPropertyDescriptor)propColumn);
                }
                else
                {
                    // ID columns skip the base path, so they get no prefixed name, length limit,
                    // auto-increase flag or change-log data.
                    if (propColumn.IDColumn)
                    {
                        cd = CreateNewColumnDescriptorInstance(propColumn.Name, propColumn.Value, DbType.Guid);
                    }
                    else
                    {
                        cd = base.ConvertToColumnDescriptor(propColumn);
                        cd.LikeOperator = ((IQueryPropertyDescriptor)propColumn).LikeComparison;
                    }

                }

                if (cd != null)
                {
                    // The operator from the query descriptor is copied onto the result of
                    // whichever branch ran above.
                    cd.Operator = ((IQueryPropertyDescriptor)propColumn).Operator;
                }
                return cd;
            }
            else
            {
                return base.ConvertToColumnDescriptor(propColumn);
            }
        }

        /// <summary>
        /// Returns null for a null argument. Otherwise it names both columns through
        /// ColumnNameManager and passes on the property type and the database time zone.
        /// </summary>
        private DBColumnDescriptor ConvertToColumnDescriptor(ILogicalQueryPropertyDescriptor colDescriptor)
        {
            if (colDescriptor != null)
                return new LogicalColumnDescriptor(
                     Factory.ColumnNameManager.CreateName(colDescriptor), 
                     Factory.ColumnNameManager.CreateName(colDescriptor.CompareProperty),
                     colDescriptor.PropertyType,
                     Factory.DatabaseTimeZone);
            return null;
        }

        private DBColumnDescriptor ConvertToColumnDescriptor(ISingleJoinQueryPropertyDescriptor colDescriptor)
        {
            if (colDescriptor != null)
            {
                var descriptor =  new SingleJoinColumnDescriptor(
                    Factory.ColumnNameManager.CreateName(colDescriptor), 
                    Factory.ColumnNameManager.CreateName(colDescriptor.CompareProperty),
                    colDescriptor.PropertyType,
                    Factory.DatabaseTimeZone);
                // The single-join query travels with the descriptor in addition to the two column
                // names.
                descriptor.Query = colDescriptor.SingleJoin;
                return descriptor;
            }
            return null;
        }
    }
}
