using System;
using System.Linq;
using CYVIVEX.Content;
using CYVIVEX.Kernel;

namespace CYVIVEX.Kernel
{
    public class Tenant : ContentClass
    {
        /// <summary>
        /// Upper bound for tenant keys; a key of three characters passes and four throws.
        /// </summary>
        private static readonly Int32 MAX_KEY_LEN = 3;

        /// <summary>
        /// Hook to system meta class
        /// </summary>
        /// <param name="environment">environment</param>
        /// <returns>tenant meta class</returns>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            return environment?.GetSystemMetaClass(SystemObjects.TENANT);
        }

        /// <summary>
        /// Getting/setting tenant key. This should be an upper case three letter string.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// key must be non empty and may have a maximum length of MAX_KEY_LEN (three letters)
        /// </exception>
        public virtual String KEY
        {
            get
            {
                // A tenant without a stored key reads as an empty string rather than null.
                if (this.TryGetPropertyValue(SystemStrings.KEY, out String key))
                    return key;
                else
                    return "";
            }
            set
            {
                // Rules are checked before storing, so an invalid key leaves the previous value in
                // place.
                if (String.IsNullOrEmpty(value))
                    throw new InvalidOperationException("Key must not be empty.");
                if (value.Length > MAX_KEY_LEN)
                    throw new InvalidOperationException("Keyvalue length to long.");
                this.TrySetPropertyValue(SystemStrings.KEY, value);
            }
          
        }

        /// <summary>
        /// Getting a list of consumers assigned to this tenant
        /// </summary>
        public virtual CYVIVEXClassList<Consumer> Consumers()
        {
            CYVIVEXClassList<Consumer> consumerList = new CYVIVEXClassList<Consumer>();
            // Unique add keeps a consumer reached through several relations from appearing twice
            // in the list.
            consumerList.AddRangeUnique(this.RelatesTo(SystemObjects.RELATION_TENANT_CONSUMER).OfType<Consumer>());
            return consumerList;
        }
    }
}
