/*
 * Live value server lifecycle of initialize for an environment, start and stop, plus try-get
 * lookup of a data point's live value by ID and a status query.
 */
using System;
using CYVIVEX.Interface.LiveValues;
using CYVIVEX.Kernel;

namespace CYVIVEX.Injection
{
    public interface IUBIKLiveValueServer
    {
        void InitLiveValueServer(CYVIVEXEnvironment environment);

        void Startup();

        void Shutdown();

        Boolean TryGetLiveValue(Guid dataPointID, out ILiveValueInformation value);

        ILiveValueServerStatus GetStatus();
    }
}
