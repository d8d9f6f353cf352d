/*
 * Set of BaseClass objects built on HashSet. SaveAllItems saves each member, in the set's
 * enumeration order, with the same update info. It returns false only when a Save call fails and
 * the item still reports unsaved.
 */
using System.Collections.Generic;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel
{
    public class CYVIVEXHashSet<GenType> : HashSet<GenType> where GenType : BaseClass
    {
        private HashSet<GenType> items = null; //Liste der geladenen Klassen 

        public CYVIVEXHashSet()
        {
            this.items = new HashSet<GenType>();
        }

        public virtual bool SaveAllItems(IObjectUpdateInformation updateInfo = null)
        {
            bool state = true;
            foreach (GenType item in this)
            {
                if (!item.Save(updateInfo))
                {
                    state = state && item.IsSaved();
                }
            }
            return state;
        }
    }
}
