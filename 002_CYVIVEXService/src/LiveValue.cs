/*
 * Holds a live value together with its quality, a quality description, an optional read timestamp
 * and an optional age, as plain settable properties for ILiveValueInformation.
 */
using System;
using CYVIVEX.Interface.LiveValues;

namespace CYVIVEX.Service
{
    public class LiveValue : ILiveValueInformation
    {
        public object Value
        {
            get; set;
        }

        public QualityTypes Quality
        {
            get; set;
        }

        public string QualityDescription
        {
            get; set;
        }

        public DateTime? ReadTimeStamp
        {
            get; set;
        }

        public int? Age
        {
            get; set;
        }
    }
}
