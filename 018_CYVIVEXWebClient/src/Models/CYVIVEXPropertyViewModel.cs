using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.WebClient.Models
{
    /// <summary>
    /// One property as a page shows it and an edit form posts it back: ID and Value are what the form sends.
    /// </summary>
    public class CYVIVEXPropertyViewModel
    {
        public string ID { get; set; }

        public string Description { get; set; }

        public PropertyTypes PropertyType { get; set; }

        /// <summary>
        /// The value as shown (selective-list text, formatted number, with the unit).
        /// </summary>
        public string DisplayValue { get; set; }

        /// <summary>
        /// The value as text in an edit field, and the text posted back.
        /// </summary>
        public string Value { get; set; }

        public object GenericValue { get; set; }

        public IWinXContent Owner { get; set; }

        public IProperty Property { get; set; }

        public bool IsWriteable
        {
            get { return Property != null && Property.MetaProperty.Lockstatus == LockStatus.Write; }
        }
    }
}
