using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    /// <summary>
    /// Method to trigger metadefinition syncronisazion
    /// </summary>
    [Serializable]
    [DataContract]
    public class UpdateMetaDefinitions : PushDTO
    {
    }
}
