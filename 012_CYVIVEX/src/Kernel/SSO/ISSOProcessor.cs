/*
 * Reports validity, returns assertions keyed by string, and gives the login ID.
 */
using System.Collections.Generic;

namespace CYVIVEX.Kernel.SSO
{
    public interface ISSOProcessor
    {
        bool IsValid();

        Dictionary<string, object> Assertions();

        string GetLoginID();
    }
}
