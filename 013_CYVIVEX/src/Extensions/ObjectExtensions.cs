using System;

namespace CYVIVEX.Extensions
{
    /// <summary>
    /// Contains Extensions for objects.
    /// </summary>
    public static class ObjectExtensions
    {

        /// <summary>
        /// Converts a nullable object into a boolean.
        /// </summary>
        /// <param name="input">The input object.</param>
        /// <param name="defaultValue">The default value, if the Input Object is null.</param>
        /// <returns>The boolean  value of the object.</returns>
        public static Boolean ToBool(this object input, Boolean defaultValue = false)
        {
            // Types other than bool, int, double and string fall through to defaultValue. For
            // example, a long 1 still returns the default.
            var res = defaultValue;

            if (input != null)
            {
                if (input is bool)
                    res = (bool)input;
                else if (input is int)
                    res = (int)input != 0;
                else if (input is double)
                    res = (double)input != 0;
                else if (input is string)
                {
                    // TryParse sets res to false on failure, so the default has to be restored
                    // afterwards.
                    var success = Boolean.TryParse(input as string, out res);
                    if (!success)
                        res = defaultValue;
                }

            }

            return res;
        }
        
    }
}
