using System;

namespace CYVIVEX.Kernel.Search
{
    /**
     * LCSFinder
     **/
    public class LCSFinder
    {
        public LCSFinder()
        {
        }



        /// <summary>
        /// get Longest Common Subsequence of two list
        /// </summary>
        public static string GetLCS(string Target, string Match)
        {
            // If one string contains the other, the shorter is the result directly and the table
            // is skipped.
            if (Target.IndexOf(Match) >= 0)
            {
                return Match;
            }
            else if (Match.IndexOf(Target) >= 0)
            {
                return Target;
            }
            else
            {
                Char[] aTarget = Target.ToCharArray();
                Char[] aMatch = Match.ToCharArray();
                return LCS(aTarget, aMatch);
            }
        }

        private static int ConsecutiveMeasure(int k)
        {
            // Squaring rewards runs: extending a run of k matches adds (k+1)^2 - k^2, so a run of
            // 3 scores 9 while three separate matches score 3.
            return k * k;

        }

        private static string LCS(char[] list1, char[] list2)
        {
            int i, j;
            int list1Length = list1.Length, list2Length = list2.Length;

            /* Use a bottom up algorithm to build the edit table. This table stores the score
             * for the optimal solution for all pairs of sub-lists. Because the algorithm is
             * built "bottom-up", we can avoid exploring redundant calculations.
             */
            int[,] scoreMatrix = new int[list1Length + 1, list2Length + 1];
            LCSFinder.BackTracking[,] backTrackingMatrix = new LCSFinder.BackTracking[list1Length + 1, list2Length + 1];
            int[,] kMatrix = new int[list1Length + 1, list2Length + 1];

            /* First, set the scores for the trivial cases (i.e., with zero-length lists) */

            for (i = 0; i <= list1Length; i++)
            {
                scoreMatrix[i, 0] = 0;
                backTrackingMatrix[i, 0] = LCSFinder.BackTracking.UP;
            }
            for (j = 0; j <= list2Length; j++)
            {
                scoreMatrix[0, j] = 0;
                backTrackingMatrix[0, j] = LCSFinder.BackTracking.LEFT;
            }

            /* Build the edit table in a bottom-up fashion. At each cell [i.j]
             * we calculate the score for the sub-list pair (list1[1...i], list2[1...j])
             */
            for (i = 1; i <= list1Length; i++)
            {
                for (j = 1; j <= list2Length; j++)
                {
                    if (list1[i - 1].Equals(list2[j - 1]))
                    {
                        int k = kMatrix[i - 1, j - 1];
                        // The score gain grows with the current run length k, so contiguous
                        // matches are preferred over scattered ones.
                        scoreMatrix[i, j] = scoreMatrix[i - 1, j - 1] + ConsecutiveMeasure(k + 1)
                        - ConsecutiveMeasure(k);
                        backTrackingMatrix[i, j] = LCSFinder.BackTracking.UP_AND_LEFT;
                        kMatrix[i, j] = k + 1;
                        // pick less consecutive sequences
                    }
                    else
                    {
                        // A mismatch carries the diagonal score but breaks the run; kMatrix stays
                        // 0.
                        scoreMatrix[i, j] = scoreMatrix[i - 1, j - 1];
                        // cannot combine with last match
                        backTrackingMatrix[i, j] = LCSFinder.BackTracking.NEITHER;
                    }
                    // Ties favour skipping a character, which resets the run length; the later
                    // LEFT check wins over UP on equal scores.
                    if (scoreMatrix[i - 1, j] >= scoreMatrix[i, j])
                    {
                        scoreMatrix[i, j] = scoreMatrix[i - 1, j];
                        backTrackingMatrix[i, j] = LCSFinder.BackTracking.UP;
                        kMatrix[i, j] = 0;
                    }
                    if (scoreMatrix[i, j - 1] >= scoreMatrix[i, j])
                    {
                        scoreMatrix[i, j] = scoreMatrix[i, j - 1];
                        backTrackingMatrix[i, j] = LCSFinder.BackTracking.LEFT;
                        kMatrix[i, j] = 0;
                    }

                }
            }

            /* Now, construct the LCS using the backtracking table */
            i = list1Length;
            j = list2Length;
            string LCSstring = "";
            // Follows the backtracking table from the bottom-right corner; the first row and
            // column hold LEFT and UP so the walk always reaches 0,0.
            while (i > 0 || j > 0)
            {
                if (backTrackingMatrix[i, j] == LCSFinder.BackTracking.UP_AND_LEFT)
                {
                    i--; j--;
                    LCSstring = list1[i] + LCSstring;
                }
                else if (backTrackingMatrix[i, j] == LCSFinder.BackTracking.UP)
                    i--;
                else if (backTrackingMatrix[i, j] == LCSFinder.BackTracking.LEFT)
                    j--;
            }

            return LCSstring;
        }



        /// <summary>
        /// get Match Percentage
        /// </summary>
        /// <returns> Match Percentage </returns>
        public static int GetMatchPercent(string Target, string Overlap)
        {
            if (Target.Length == 0)
            {
                return 0;
            }
            else
            {
                // Integer percentage of Target covered by Overlap: an overlap of 3 in a target of
                // 4 gives 75. An empty target gives 0.
                return (100 * Overlap.Length / Target.Length);
            }
        }

        /* Helper definitions */
        public enum BackTracking //used to construct the LCS after the table is built
        {
            NEITHER = 0,
            UP = 1,
            LEFT = 2,
            UP_AND_LEFT = 3
        }
    }

}
