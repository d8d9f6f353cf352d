using System;

namespace CYVIVEX.Extensions
{
    /// <summary>
    /// A Collection of useful extensions for Numerics.
    /// </summary>
    public static class NumericExtensions
    {
        /// <summary>
        /// Determines whether the input value is even.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <returns>True if the value is even; otherwise false.</returns>
        public static bool IsEven(this int number)
        {
            // For negative odd numbers the C# remainder is -1, which still correctly gives false.
            return number % 2 == 0;
        }

        /// <summary>
        /// Determines whether the input value is even.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <returns>True if the value is even; otherwise false.</returns>
        public static bool IsEven(this double number)
        {
            // Truncates toward zero first, so 3.9 counts as odd, 2.5 as even and -2.5 as even. NaN
            // or out-of-range values give an unspecified int.
            return (((int)number) % 2 == 0);
        }


        /// <summary>
        /// Determines whether the given value equals the current value, true if they do, false if they do not.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="maxDiff">The allowed error of difference.</param>
        /// <returns>True if both values are close enough together; otherwise false.</returns>
        public static bool IsEqualTo(this double firstValue, double secondValue, double maxDiff = 0.000001)
        {
            // The difference is absolute, not relative, so the default of 1e-6 is too strict for
            // large magnitudes. Any NaN gives false.
            return (Math.Abs(secondValue - firstValue) <= maxDiff);
        }

        /// <summary>
        /// Converts the degree into a radian.
        /// </summary>
        /// <param name="val">The value.</param>
        /// <returns>The radian of the degree.</returns>
        public static double ToRadian(this double val)
        {
            // Degrees times pi/180. For example, 180 gives pi.
            return (Math.PI / 180d) * val;
        }

        /// <summary>
        /// Convert the radian into a degree.
        /// </summary>
        /// <param name="val">The value.</param>
        /// <returns>The degree of the radian.</returns>
        public static double ToDegrees(this double val)
        {
            return (180.0d / Math.PI) * val;
        }

        /// <summary>
        /// Returns the absolute value.
        /// </summary>
        /// <param name="val">The value.</param>
        /// <returns>The positive value.</returns>
        public static double Abs(this double val)
        {
            return Math.Abs(val);
        }

        /// <summary>
        /// Equals the epsilon.
        /// </summary>
        /// <param name="val">The value.</param>
        /// <param name="val2">The val2.</param>
        /// <param name="epsilon">The epsilon.</param>
        /// <returns></returns>
        public static bool EqualsEpsilon(this double val, double val2, double epsilon = 0.000000000000001)
        {
            // The comparison is strict and the epsilon is 1e-15, so for values beyond about 10
            // only exact equality passes.
            return (val2 - val).Abs() < epsilon;
        }

        /// <summary>
        /// Determines whether [is zero epsilon] [the specified val].
        /// </summary>
        /// <param name="val">The val.</param>
        /// <param name="epsilon">The epsilon.</param>
        /// <returns></returns>
        public static bool IsZeroEpsilon(this double val, double epsilon = 0.000000000000001)
        {
            return val.Abs() < epsilon;
        }

        /// <summary>
        /// Returns the nullable value parameter value if it is not null, otherwise it returns the provided default value.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <param name="defaultValue">The default int value.</param>
        /// <returns>
        /// The nullable value if not null, otherwise the provided default value.
        /// </returns>
        public static int GetValueOrDefault(this int? value, int defaultValue = 0)
        {
            // Behaves like Nullable.GetValueOrDefault(defaultValue). Instance members win over
            // extensions, so calls with an argument bind to the built-in method.
            return !value.HasValue ? defaultValue : value.Value;
        }

        /// <summary>
        /// Returns the nullable value parameter value if it is not null, otherwise it returns the provided default value.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <param name="defaultValue">The default double value.</param>
        /// <returns>
        /// The nullable value if not null, otherwise the provided default value.
        /// </returns>
        public static double GetValueOrDefault(this double? value, double defaultValue = 0)
        {
            return !value.HasValue ? defaultValue : value.Value;
        }

        /// <summary>
        /// Returns the nullable value parameter value if it is not null, otherwise it returns the provided default value.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>
        /// The nullable value if not null, otherwise the provided default value.
        /// </returns>
        public static T GetValueOrDefault<T>(this T? value, T defaultValue) where T:struct
        {
            return !value.HasValue ? defaultValue : value.Value;
        }
    }
}
