/*
 * Hashing helpers. GetPropertyHash gathers an object's Version and the hash codes of chosen
 * properties into an array and hashes it through GetHashCode(object), which passes values to
 * HashCodeUtility after turning a BaseClass into a "UID~Version~DisplayString" text. Failures are
 * logged and give 0. Int2Guid packs an int into a Guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CYVIVEX.Kernel;

namespace CYVIVEX.Utility
{
    public static class ValueCompareUtility
    {
        /// <summary>
        /// Names without a matching property are skipped, e.g. ["A","B"] with only A present hashes
        /// [Version, hash of A]; null propNames hashes Version alone.
        /// </summary>
        public static int GetPropertyHash(BaseClass bc, List<string> propNames)
        {
            List<object> valueList = new List<object>();
            valueList.Add(bc.Version);

            if (propNames != null)
            {
                foreach (string propName in propNames)
                {
                    BaseProperty bp = null;
                    if (bc.TryGetProperty(propName, out bp))
                    {
                        valueList.Add(bp.GetHashCode());
                    }
                }
            }
            return GetHashCode(valueList.ToArray());
        }

        /// <summary>
        /// Null input and any exception thrown while hashing both give 0.
        /// </summary>
        public static int GetHashCode(object obj)
        {
            int hashcode = 0;
            if (obj != null)
            {
                try
                {
                    hashcode = HashCodeUtility.GetHashCode((obj is BaseClass) ? GetBaseClassString((BaseClass)obj) : obj);
                }
                catch (Exception e)
                {
                    CYVIVEXKernel.LogException(5103, null, e);
                }
            }
            return hashcode;
        }
        
        /// <summary>
        /// The hash of the values taken together, in the order given.
        /// </summary>
        public static int GetHashCode(object value1, object value2, object value3)
        {
            return GetHashCode(new object[] { value1, value2, value3 });
        }

        private static string GetBaseClassString(BaseClass bc)
        {
            if (bc != null)
            {
                string displayString = null;
                try
                {
                    displayString = bc.DisplayString;
                }
                catch (Exception e)
                {
                    CYVIVEXKernel.LogException(5102, null, e);
                    displayString = null;
                }

                // A failed or empty DisplayString falls back to the two-part "UID~Version" form.
                if (string.IsNullOrEmpty(displayString))
                {
                    return string.Format("{0}~{1}", bc.UID, bc.Version);
                }
                return string.Format("{0}~{1}~{2}", bc.UID, bc.Version, displayString);
            }

            return null;
        }
        
        /// <summary>
        /// The int's four BitConverter bytes fill the start of the Guid and the other twelve stay
        /// zero; on a little-endian machine, 1 gives 00000001-0000-0000-0000-000000000000.
        /// </summary>
        public static Guid Int2Guid(int value)
        {
            byte[] bytes = new byte[16];
            BitConverter.GetBytes(value).CopyTo(bytes, 0);
            return new Guid(bytes);
        }
    }
}
