/*
 * Holds a meta class's code as four separate snippet lists, one for each kind. Each list is
 * written with the object through its private field and read through a getter that never returns
 * null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models.Code
{
    /// <summary>
    /// The code of a meta class, as lists of snippets: event handlers, properties, methods and
    /// free custom code.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMCode
    {
        /// <summary>
        /// The DataContractSerializer does not run field initializers when it reads an object, so a
        /// list missing from the data stays null until its getter replaces it.
        /// </summary>
        [DataMember]
        private List<SMCodeSnippetEvent> _eventCodeList = new List<SMCodeSnippetEvent>();

        [DataMember]
        private List<SMCodeSnippetProperty> _propertyCodeList = new List<SMCodeSnippetProperty>();

        [DataMember]
        private List<SMCodeSnippetMethod> _methodCodeList = new List<SMCodeSnippetMethod>();

        [DataMember]
        private List<SMCodeSnippetCustom> _customCodeList = new List<SMCodeSnippetCustom>();

        public List<SMCodeSnippetEvent> EventCodeList
        {
            // The getter assigns the new list to the field, so items added through the returned
            // reference stay on the object and are written later.
            get { return _eventCodeList ?? (_eventCodeList = new List<SMCodeSnippetEvent>()); }
        }

        public List<SMCodeSnippetProperty> PropertyCodeList
        {
            get { return _propertyCodeList ?? (_propertyCodeList = new List<SMCodeSnippetProperty>()); }
        }

        public List<SMCodeSnippetMethod> MethodCodeList
        {
            get { return _methodCodeList ?? (_methodCodeList = new List<SMCodeSnippetMethod>()); }
        }

        public List<SMCodeSnippetCustom> CustomCodeList
        {
            get { return _customCodeList ?? (_customCodeList = new List<SMCodeSnippetCustom>()); }
        }
    }
}
