/*
 * Grades age from New (0) through Outdated (5) to Old (10), with Undefined as -1.
 */
using System;

namespace CYVIVEX.WinX.Library.Enum
{
    public enum AgeState
    {
        Undefined = -1,
        New = 0,
        Outdated = 5,
        Old = 10
    }
}
