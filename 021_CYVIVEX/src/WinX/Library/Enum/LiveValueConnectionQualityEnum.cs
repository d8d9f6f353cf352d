/*
 * Grades connection quality from Bad (-100) up to Good (10); None is 0.
 */
using System;

namespace CYVIVEX.WinX.Library.Enum
{
    public enum LiveValueConnectionQualityEnum
    {
        Good = 10,
        Ok = 1,
        None = 0,
        Questionable = -10,
        Bad = -100
    }
}
