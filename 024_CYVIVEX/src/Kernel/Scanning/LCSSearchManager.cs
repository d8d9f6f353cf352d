/*
 * Scores a search text against a stored value by their longest common subsequence, scales the
 * score down when that subsequence covers little of the stored value, and counts it a match only
 * at or above ProbabilityThreshold.
 */
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.Library.Enum;
using System;
using CYVIVEX.Kernel.Search;

namespace CYVIVEX.Kernel.Scanning
{
    public abstract class LCSSearchManager : BaseSearchManager, ISearchManager
    {
        public const int DEFAULT_PROBABIILITY_THRESHOLD = 75;

        /// <summary>
        /// limit to filter results
        /// </summary>
        public int ProbabilityThreshold { get; set; }

        #region Construction

        public LCSSearchManager(IDataProvider provider, int probabilityThreshold = DEFAULT_PROBABIILITY_THRESHOLD)
            : base(provider)
        {
            // The threshold is not clamped; with 0, any pair of non-empty strings matches.
            ProbabilityThreshold = probabilityThreshold;
        }
        #endregion

        #region Methods

        protected override bool CompareValue(string searchText, string compareValue, out int probability)
        {
            probability = 0;
            if (!String.IsNullOrEmpty(compareValue) && !string.IsNullOrEmpty(searchText))
            {
                var lcs = LCSFinder.GetLCS(compareValue, searchText);
                probability = LCSFinder.GetMatchPercent(searchText, lcs);

                //reduce the probability when the common subsequence covers only a small part
                //of the crosschecked text
                float threshold = (float)Math.Sqrt(Math.Sqrt((double)(lcs.Length) / compareValue.Length));

                //only reduce probability below 100% - never over 100%
                if (threshold < 1)
                {
                    // The factor is the fourth root of lcs length over stored value length. An lcs
                    // of 4 in a 16-character value gives 0.25, then 0.5, then about 0.707, so a
                    // score of 100 becomes 70 (the cast truncates) and fails the default threshold
                    // of 75. Once the lcs is as long as the value, the factor is at least 1 and
                    // the score is left as it is.
                    probability = (int)(probability * threshold);
                }

                //apply LCS threshold
                if (probability >= ProbabilityThreshold)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
