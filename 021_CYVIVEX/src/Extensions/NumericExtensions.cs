using System;

namespace CYVIVEX.Extensions
{
    public static class NumericExtensions
    {
        /// <summary>
        /// Checks if the int variable is an even number.
        /// </summary>
        /// <param name="number">The number to check.</param>
        /// <returns>True if number is an even number otherwise false.</returns>
        public static bool IsEven(this int number)
        {
            // The remainder of a negative odd number is -1, not 1, so comparing with 0 handles
            // both signs, e.g. -3 gives false.
            return (number % 2) == 0;
        }

        /// <summary>
        /// Checks if the double variable is an even number after truncation.
        /// </summary>
        /// <param name="number">The number to check.</param>
        /// <returns>True if the double number is an even number after truncation.</returns>
        public static bool IsEven(this double number)
        {
            // The cast truncates toward zero, so 2.9 and -2.5 count as even (2 and -2).
            return ((int)number % 2) == 0;
        }

        /// <summary>
        /// Converts the number to radian.
        /// </summary>
        /// <param name="val">The degree value.</param>
        /// <returns>The value in radian.</returns>
        public static double ToRadian(this double val)
        {
            // 90 degrees gives about 1.5708 (π/2).
            return Math.PI/180 * val;
        }

        /// <summary>
        /// Converts the number to degrees.
        /// </summary>
        /// <param name="val">The radian value.</param>
        /// <returns>The value in degrees.</returns>
        public static double ToDegrees(this double val)
        {
            return 180 / Math.PI * val;
        }

        public static double Abs(this double val)
        {
            return Math.Abs(val);
        }

        /// <summary>
        /// The tolerance is absolute, not relative, and the check is strictly less-than. A NaN on
        /// either side always gives false.
        /// </summary>
        public static bool EqualsEpsilon(this double val, double val2, double epsilon = 0.000000000000001)
        {
            return (Abs(val2 - val) < epsilon);
        }

        public static bool IsZeroEpsilon(this double val, double epsilon = 0.000000000000001)
        {
            return Abs(val) < epsilon;
        }
    }
}
