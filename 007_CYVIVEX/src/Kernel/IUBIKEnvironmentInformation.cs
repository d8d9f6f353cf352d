/*
 * Environment version as a string, plus a non-nullable creation timestamp.
 */
using Abstract = CYVIVEX.Abstract;
using DTO_V223 = CYVIVEX.Kernel.Content.Service.DTO.V223;
using System;
namespace CYVIVEX.Kernel
{
    public interface IUBIKEnvironmentInformation
    {
        string VersionNumber { get; }
        DateTime CreationTimeStamp { get; }
    }
}
