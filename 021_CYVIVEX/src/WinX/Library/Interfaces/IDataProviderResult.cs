/*
 * Minimal result carrying a settable sender Guid and LoadData flag.
 */
using System;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IDataProviderResult
    {
        Guid Sender { get; set; }
        bool LoadData { get; set; }
    }
}
