/*
 * Async free-space query; folder is untyped and defaults to null.
 */
using System;
using System.Threading.Tasks;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface ISystemInformation
    {
        Task<ulong> GetFreeSpace(Object folder = null);
    }
}
