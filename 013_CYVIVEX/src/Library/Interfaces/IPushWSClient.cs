/*
 * Initialize receives push settings; GetPushData returns an envelope for an optional last known
 * sequence ID, arguments and an auth token.
 */
using System;
using System.Threading.Tasks;
using CYVIVEX.Service.DTO.V223;

namespace CYVIVEX.Library.Interfaces
{
    public interface IPushWSClient
    {
        void Initialize(IPushClientSettings settings);
        Task<PushEnvelope> GetPushData(Guid? lastKnownPushSequenceId, PushDataArguments arguments, string authToken);
    }
}
