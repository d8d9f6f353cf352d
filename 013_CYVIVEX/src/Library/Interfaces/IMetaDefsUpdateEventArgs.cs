/*
 * Carries a meta definition update status and any error raised.
 */
using System;

namespace CYVIVEX.Library.Interfaces
{
    public interface IMetaDefsUpdateEventArgs
    {
        MetaDefsUpdateStatus Status { get; }
        Exception Error { get; }
    }
}
