using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library;
#if WINDOWS_UWP || WINDOWS_PHONE_APP || WINDOWS_PHONE_APP  
using CYVIVEX.Platform;
#endif

namespace CYVIVEX.Kernel.Classification
{    
    internal class FreeTextQueryClassification : QueryClassification, IFreeTextQueryClassification
    {
        public static Guid GUID = new Guid("FB668267-1C7B-4DB0-B373-6A16CA3FF6CB");
        public const string FREETEXT_PROPERTY_NAME = "FREETEXT";

        public FreeTextQueryClassification(string sessionId) : base(sessionId)
        {
        }

        public void SetFreeText(IContent content, string freeText)
        {
            TrySetValue(content, freeText, FREETEXT_PROPERTY_NAME);
        }

        public override Guid ClassificationUID
        {
            get
            {
                return GUID;
            }
        }

        protected override IEnumerable<string> PropertiesToPreload
        {
            get
            {
                List<string> props = new List<string>();
                props.Add(FREETEXT_PROPERTY_NAME);
                props.AddRange(base.PropertiesToPreload);
               
                return props;
            }
        }

    }
}
