/*
 * Contract for reading and writing property change-log items over a SqlConnection the caller
 * passes in. Reads return all items or those for one object Guid and property name, and writes
 * take whole lists.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CYVIVEX.Kernel.ChangeLog;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.DAO
{
    public interface IChangeLogDAO
    {
        List<IPropertyChangeLogItem> SelectAll(SqlConnection connection);

        List<IPropertyChangeLogItem> SelectByObjectAndProperty(Guid objectUid, string propertyName,
            SqlConnection connection);

        void Insert(List<IPropertyChangeLogItem> items, SqlConnection connection);

        void Update(List<IPropertyChangeLogItem> items, SqlConnection connection);
    }
}
