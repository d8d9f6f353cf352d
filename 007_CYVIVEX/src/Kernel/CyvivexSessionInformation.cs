/*
 * Session information contracts: a session's application, context, timing, location, client and
 * token state, plus the session identity and token validity codes.
 */
using Interfaces = CYVIVEX.Kernel.Interfaces;
using DTO_V223 = CYVIVEX.Kernel.Content.Service.DTO.V223;
using System;
namespace CYVIVEX.Kernel
{
    public interface ICyvivexSessionInformation
    {
        IUBIKSession Session { get; }
        string Application { get; }
        string Context { get; }
        DateTime? OnlineSince { get; }
        DateTime? LastPing { get; }
        GeoInformation? GeoData { get; }
        bool Disconnecting { get; }
        IClientInformation ClientInformation { get; }
        TokenValidity TokenValidity { get; }
    }

    public enum TokenValidity
    {
        /// <summary>
        /// Codes skip 1; expired is 2, locked 3, unknownError 4.
        /// </summary>
        ok = 0, expired = 2, locked = 3, unknownError = 4
    }
    public interface IUBIKSession
    {
        Guid UID { get; }
        /// <summary>
        /// LoginID and SatelliteID are nullable, so a session may carry neither.
        /// </summary>
        Guid? LoginID { get; }
        Guid? SatelliteID { get; }
        bool AdminSession { get; }
    } 
}
