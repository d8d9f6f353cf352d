/*
 * Maps a live-value connection quality to a symbol string through a stateless switch, so it needs
 * no setup before use.
 */
using System;

namespace CYVIVEX.Library.Enum
{
    public static class LiveValueQualityLevels
    {
        /// <summary>
        /// Gets the symbol for the connection quality.
        /// </summary>
        /// <param name="markerEnum">The connection quality.</param>
        /// <returns></returns>
        public static string GetSymbol(LiveValueConnectionQualityEnum markerEnum)
        {
            switch(markerEnum)
            {
                // Bad, Questionable and None all share one symbol, which is also the fallback at
                // the end for any unlisted value.
                case LiveValueConnectionQualityEnum.Bad:
                case LiveValueConnectionQualityEnum.Questionable:
                    return "\uE1E5";
                case LiveValueConnectionQualityEnum.None:
                    return "\uE1E5";
                case LiveValueConnectionQualityEnum.Ok:
                    return "\uE1E7";
                case LiveValueConnectionQualityEnum.Good:
                    return "\uE1E9";

            }
            return "\uE1E5";
        }
    }
}
