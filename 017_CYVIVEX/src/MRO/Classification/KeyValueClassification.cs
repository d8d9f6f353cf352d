/*
 * Reads an integer KEY property from content that carries this classification's ID.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.MRO.Classification
{
    internal class KeyValueClassification : BaseClassification, IKeyValueClassification
    {
        public static Guid GUID = new Guid("C09BC8B7-FBC2-4D1A-8502-4FC8EB284E5F ");
        
        private const string KEY_PROPERTY_NAME = "KEY";

        public KeyValueClassification(string sessionId) : base(sessionId)
        {
        }

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        /// <summary>
        /// Returns true only when the KEY property exists and holds a value. Otherwise key stays
        /// -1, so callers should test the result, not the key.
        /// </summary>
        public bool TryGetKey(IContent content, out int key)
        {
            key = -1;
            IProperty<int?> keyProperty;
            if (TryGetProperty(content, KEY_PROPERTY_NAME, out keyProperty))
            {
                if(keyProperty.Value.HasValue)
                {
                    key = keyProperty.Value.Value;
                    return true;
                }
            }
            return false;
        }
    }
}
