using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.MRO.Classification
{
    /// <summary>
    /// Measurement values come with their unit and time stamp.
    /// </summary>
    public interface IMeasurementTaskClassification : ITaskClassification
    {
        /// <summary>
        /// Determines the Value and the unit of the measurement task that was tracked
        /// on the server
        /// </summary>
        /// <param name="content"></param>
        /// <param name="currentValue">The last recorded value provided if the call is succesful, otherwise null</param>
        /// <param name="validationTS">The time stamp of the measurement if the call is succesful, otherwise null</param>
        /// <param name="unit">If the call is succesful the contains the last unit, otherwise null</param>
        /// <returns>True if the current value if available</returns>
        bool TryGetCurrentValue(IContent content, out double? currentValue, out DateTime? validationTS, out string unit);


        /// <summary>
        /// Display variant of TryGetCurrentValue, returning text instead of a number.
        /// </summary>
        bool TryGetCurrentDisplayValue(IContent content, out string currentDisplayValue, out string unit); 


        /// <summary>
        /// Determines the Value and the unit of the measurement task that was tracked
        /// on the server prior to the last measurement value (if there is one)
        /// </summary>
        /// <param name="content"></param>
        /// <param name="previousValue">The previous value that was tracked by the task on the server</param>
        /// <param name="validationTS">The time stamp of the measurement if the call is succesful, otherwise null</param>
        /// <param name="unit">If the call is succesful the contains the previous unit, otherwise null</param>
        /// <returns>True if the previous value if available</returns>
        bool TryGetPreviousValue(IContent content, out double? previousValue, out DateTime? validationTS, out string unit);


        /// <summary>
        /// Display variant of TryGetPreviousValue.
        /// </summary>
        bool TryGetPreviousDisplayValue(IContent content, out string currentDisplayValue, out string unit);
    }
}
