using System.Collections.Generic;
using CYVIVEX.Service.DTO.V264;

namespace CYVIVEX.Interface.LiveValues
{
    /// <summary>
    /// A live value with the attributes its data point source reports along with it (from V264 on).
    /// </summary>
    public interface ILiveValueInformationV264 : ILiveValueInformation
    {
        List<LiveValueAttribute> Attributes { get; }
    }
}
