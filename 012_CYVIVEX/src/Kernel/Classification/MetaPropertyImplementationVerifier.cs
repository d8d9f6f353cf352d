/*
 * Base for checking that a set of meta properties covers everything a classification requires: the
 * required set is the classification object's AllMetaProperties, matched against the candidates by
 * name and property type. Candidates are put in a name-keyed dictionary, and the check either
 * stops at the first miss or collects every miss in missingProperties.
 */
using System.Collections.Generic;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;

namespace CYVIVEX.Kernel.Classification
{
    public abstract class MetaPropertyImplementationVerifier
    {
        protected MetaClass ClassificationObject { get; set; }

        protected virtual CYVIVEXClassList<MetaProperty> RequiredMetaProperties()
        {
            // Without a classification object nothing is required, so any non-null candidate set
            // passes.
            if (ClassificationObject != null)
                return ClassificationObject.AllMetaProperties;
            return new CYVIVEXClassList<MetaProperty>();
        }

        protected virtual bool ContainsAllRequiredMetaProperties(CYVIVEXClassList<MetaProperty> metaProperties,
            bool exitOnFirstMiss, out CYVIVEXClassList<MetaProperty> missingProperties)
        {
            Dictionary<string, MetaProperty> ht = null;

            // Transfer the elements to a dictionary
            if (metaProperties != null)
            {
                ht = new Dictionary<string, MetaProperty>();
                // For duplicate names the first property is kept and later ones are ignored.
                foreach (MetaProperty current in metaProperties)
                    if (!ht.ContainsKey(current.Name))
                        ht.Add(current.Name, current);
            }

            return ContainsAllRequiredMetaProperties(ht, exitOnFirstMiss, out missingProperties);
        }

        protected virtual bool ContainsAllRequiredMetaProperties(Dictionary<string, MetaProperty> metaPropertyDictionary,
            bool exitOnFirstMiss, out CYVIVEXClassList<MetaProperty> missingProperties)
        {
            // In stop-at-first-miss mode missingProperties stays null, and a null dictionary
            // returns false in either mode.
            missingProperties = null;
            if (!exitOnFirstMiss)
                missingProperties = new CYVIVEXClassList<MetaProperty>();

            // If there are no properties, leave at this point
            if (metaPropertyDictionary == null)
                return false;

            // Go through our list of required properties
            foreach (MetaProperty required in RequiredMetaProperties())
            {
                MetaProperty mp;
                // Check if it could be found
                if (metaPropertyDictionary.TryGetValue(required.Name, out mp))
                {
                    // A same-named candidate counts as missing when its type differs, unless the
                    // required type is Void, which accepts any type.
                    if (mp.PropertyType != required.PropertyType && required.PropertyType != PropertyTypes.Void)
                    {
                        if (exitOnFirstMiss)
                            return false;
                        missingProperties.Add(required);
                    }
                }
                else
                {
                    if (exitOnFirstMiss)
                        return false;
                    missingProperties.Add(required);
                }
            }

            // Pass or fail?
            if (!exitOnFirstMiss)
                return (missingProperties.Count == 0);
            return true;
        }

        /// <summary>
        /// Convenience form that stops at the first miss and discards the missing list.
        /// </summary>
        protected bool ContainsAllRequiredMetaProperties(CYVIVEXClassList<MetaProperty> metaProperties)
        {
            CYVIVEXClassList<MetaProperty> mp;

            return ContainsAllRequiredMetaProperties(metaProperties, true, out mp);
        }
    }
}
