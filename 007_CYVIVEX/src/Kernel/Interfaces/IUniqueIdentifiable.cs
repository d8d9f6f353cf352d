/*
 * Identity contract: a GUID, an integer version and a deletion flag.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Content;
namespace CYVIVEX.Kernel.Interfaces
{
    public interface IUniqueIdentifiable
    {
        Guid UID { get; }
        int Version { get; }
        bool IsDeleted { get; }
    }
}
