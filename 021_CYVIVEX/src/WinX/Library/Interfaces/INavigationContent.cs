/*
 * Navigation target: a name, a PageType and a Guid, all settable.
 */
using System;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Enum;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface INavigationContent
    {
        string Name { get; set; }
        PageType Type { get; set; }
        Guid Uid { get; set; }
    }
}
