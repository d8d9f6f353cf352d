/*
 * Lists the quality kinds of live values; Good is 0 and Unknown is -1.
 */
using System;

namespace CYVIVEX.WinX.Library.Enum
{
    public enum LiveValueOPCUAQualityTypes
    {
        Uncertain = 20,
        Bad = 10,
        Good = 0,
        Unknown = -1
    }
}
