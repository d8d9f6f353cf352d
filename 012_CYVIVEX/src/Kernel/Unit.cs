using System;

namespace CYVIVEX.Kernel
{
	/// <summary>
	/// a metric unit for physical or technical measures
	/// </summary>
	public class Unit : CYVIVEX.Content.ContentClass
	{
	    public string Symbol { get; set; }

        public virtual CYVIVEXClassList<UnitItem> UnitItems
        {
            get
            {
                // Lists the unit items that reference this unit.
                return this.ReferencedByObjects(UnitItem.SystemMetaClass(Environment)).ConvertToUnitItems();
            }
        }



        /// <summary>
        /// Gets or sets a flag indicating whether this unit is a defined SI Unit 
        /// </summary>
        /// <value>
        /// true, if this unit is a defined SI unit. False otherwise.
        /// </value>
        public virtual bool IsSIUnit
        {
            get
            {
                bool value;
                if (this.TryGetPropertyValue(SystemStrings.SIUNIT, out value))
                {
                    return value;
                }
                // A unit without the SI flag property counts as not SI.
                return false;
            }
            set
            {
                this.TrySetPropertyValue(SystemStrings.SIUNIT, value);
            }
        }
    }
}
