/*
 * Launch request: an action, string parameters, and getters for its context Guid, values and
 * profile.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface ILaunchUri
    {
        string Action { get; }
        Dictionary<string, string> Parameters { get; }

        Guid GetActionContext();
        List<object> GetActionValues();
        string GetProfile();
    }
}
