using System;

namespace CYVIVEX.Interface.LiveValues
{
    /// <summary>
    /// Quality information for CYVIVEX datapoints
    /// see: https://reference.opcfoundation.org/v104/Core/docs/GettingStarted/6.4/
    /// </summary>
    public enum QualityTypes
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = -1, // do not expose to public API
        /// <summary>
        /// Described like "Good Values
        /// </summary>
        Good = 0,
        /// <summary>
        /// Described as "Bad"
        /// </summary>
        Bad = 10,
        /// <summary>
        /// "Uncertain values
        /// "
        /// </summary>
        Uncertain = 20
    }

    /// <summary>
    /// Message from data point source driver
    /// </summary>
    public interface ILiveValueInformation
    {
        /// <summary>
        /// The value type is intentionally limited to String, Int32 and Double. 
        /// Transmitting and handling of string is expensive and data source driver need to convert each type internally.
        /// </summary>
        Object Value { get; }

        /// <summary>
        /// The assigned quality
        /// </summary>
        QualityTypes Quality { get; }

        /// <summary>
        /// Clear text representation of the quality assignment
        /// </summary>
        string QualityDescription { get; }

        /// <summary>
        /// If available the time when the data point source read the value from the source system
        /// </summary>
        DateTime? ReadTimeStamp { get; }

        /// <summary>
        /// If available the time in millisecounds of the last update
        /// </summary>
        int? Age { get; }
    }

    /// <summary>
    /// Informs about the server status
    /// </summary>
    public interface ILiveValueServerStatus
    {
        /// <summary>
        /// Running status of the live value service
        /// </summary>
        bool Running { get; }

        /// <summary>
        /// Amount of open connections
        /// </summary>
        int Connections { get; }

        /// <summary>
        /// Amount of alive data points
        /// </summary>
        int DataPoints { get; }

        /// <summary>
        /// Errors
        /// </summary>
        string[] Errors { get; }
    }
}
