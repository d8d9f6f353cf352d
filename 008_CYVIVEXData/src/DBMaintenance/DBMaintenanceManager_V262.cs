/*
 * Adds two maintenance operations across all meta classes for which the factory allows view
 * creation. One purges records flagged as deleted, and the other rebuilds indices. Each operation
 * collects every SQL command first and then executes them all in one ExecuteDBCommands call. Any
 * exception is logged with code 999 and reported as false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data.Common;

using System.Resources;

using CYVIVEX.Kernel;
using CYVIVEX.Interface;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Data.DBMaintenance
{
    internal class DBMaintenanceManager_V262 : DBMaintenanceManager_V250, IDbMaintenanceManager_V262
    {
        #region Constructor

        public DBMaintenanceManager_V262(SQLDataFactory factory)
            : base(factory)
        {
        }

        #endregion

        /// <summary>
        /// Removes all records that have the statis deleteion set.
        /// </summary>
        /// <returns>True on success, otherwise false.</returns>
        public bool RemoveDeletedRecords()
        {
            // Classes without inheritance are held back, so their commands follow those of all
            // inheriting classes. Each such class gets its sandbox property purge before its own
            // records are removed.
            List<MetaClass> inheritanceLevel0List = new List<MetaClass>();
            List<DbCommand> commandList = new List<DbCommand>();

            foreach (MetaClass metaClass in Factory.MetaClasses())
            {
                if (Factory.ViewCreationAllowed(metaClass))
                {
                    if (metaClass.Inheritance == null)
                    {
                        inheritanceLevel0List.Add(metaClass);
                    }
                    else
                    {
                        commandList.AddRange(Factory.SqlProvider.BuildRemoveDeletedRecords(metaClass));
                    }
                }
            }

            foreach (MetaClass metaClass in inheritanceLevel0List)
            {
                commandList.AddRange(Factory.SqlProvider.BuildRemoveDeletedSandBoxPropertyRecords(metaClass));
                commandList.AddRange(Factory.SqlProvider.BuildRemoveDeletedRecords(metaClass));
            }

            bool result = true;
            try
            {
                // All commands run in one call. If it throws, the method cannot tell how many
                // commands already ran.
                Factory.SqlProvider.ExecuteDBCommands(commandList.ToArray());
                result = true;
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(999, this, e);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Builds index rebuild commands for each class allowed to have views. Sandbox property
        /// indices are rebuilt last, and failures are reported the same way as in
        /// RemoveDeletedRecords.
        /// </summary>
        public bool RecreateDBIndices()
        { 
            List<DbCommand> commandList = new List<DbCommand>();

            foreach (MetaClass metaClass in Factory.MetaClasses())
            {
                if (Factory.ViewCreationAllowed(metaClass))
                {
                    commandList.AddRange(Factory.SqlProvider.BuildRebuildIndices(metaClass));
                }
            }

            commandList.AddRange(Factory.SqlProvider.BuildRebuildIndicesForSandboxProperties());

            bool result = true;
            try
            {
                Factory.SqlProvider.ExecuteDBCommands(commandList.ToArray());

                result = true;
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(999, this, e);
                result = false;
            }

            return result;
        }
    }
}
