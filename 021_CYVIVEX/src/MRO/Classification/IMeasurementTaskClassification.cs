/*
 * Extends the task classification for measurement tasks. It reads the current and the previous
 * measured value, each as a nullable double with its validation time and unit. It can also read
 * each value as a display string with its unit.
 */
using System;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.MRO.Classification
{
    public interface IMeasurementTaskClassification : ITaskClassification
    {
        bool TryGetCurrentValue(IContent content, out double? currentValue, out DateTime? validationTS, out string unit);
        bool TryGetCurrentDisplayValue(IContent content, out string currentDisplayValue, out string unit);
        bool TryGetPreviousValue(IContent content, out double? previousValue, out DateTime? validationTS, out string unit);
        bool TryGetPreviousDisplayValue(IContent content, out string currentDisplayValue, out string unit);
    }
}
