/*
 * A document classification that requires a URL property. FullfilledBy adds the URL check on top
 * of the base document test, and TryGetUrl reads the value through the inherited property lookup.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public class UrlDocumentClassification : DocumentClassification, IUrlDocumentClassification
    {
        public static Guid GUID = new Guid("D9890FE0-5C34-11E3-949A-0800200C9A66");
        public static string URL_PROPERTY_NAME = "URL";

        /// <summary>
        /// Content qualifies only if the base document test passes and a URL property is found; the
        /// URL value itself is discarded, so a property holding null still passes.
        /// </summary>
        public override bool FullfilledBy(CYVIVEX.Abstract.Content.IContent content)
        {
            string url;
            return base.FullfilledBy(content) && TryGetUrl(content, out url);
        }

        public override Guid ClassificationUID
        {
            get
            {
                return GUID;
            }
        }

        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                List<string> list = new List<string>();
                list.Add(URL_PROPERTY_NAME);
                list.AddRange(base.PropertyNames);
                return list;
            }

        }

        /// <summary>
        /// Returns true for a found URL property and passes its value through; otherwise url is
        /// null and the result is false.
        /// </summary>
        public bool TryGetUrl(CYVIVEX.Abstract.Content.IContent content, out string url)
        {
            url = null;
            Property<string> prop;
            if (TryGetProperty(content, URL_PROPERTY_NAME, out prop))
            {
                url = prop.Value;
                return true;
            }
            return false;
        }
    }
}
