/*
 * Contract for fetching a session's change notifications over a caller's SqlConnection, either
 * those since a timestamp or those newer than a last-read number.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using System.Data.SqlClient;

namespace CYVIVEX.Data.DynamicLiveMode.DAO
{
    public interface IChangeNotificationDAO
    {
        List<ChangeNotification> SelectSince(Guid mySession, DateTime lastRead, SqlConnection connection);
        List<ChangeNotification> SelectNewer(Guid mySession, long lastReadNNR, SqlConnection connection);
    }
}
