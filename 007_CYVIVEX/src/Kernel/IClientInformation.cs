/*
 * Client identity: its name plus kernel and customizing versions as System.Version.
 */
using System;
using Abstract = CYVIVEX.Abstract;
namespace CYVIVEX.Kernel
{
    public interface IClientInformation
    {
        Version GetKernelVersion();
        Version GetCustomizingVersion();
        string ClientName { get; }
    }
}
