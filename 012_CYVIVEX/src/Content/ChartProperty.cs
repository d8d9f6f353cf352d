/*
 * Keeps a ChartData object in memory and stores it in the database as a serialized string. Values
 * loaded from storage are deserialized when they are non-blank strings, and become null otherwise.
 */
using System;

namespace CYVIVEX.Content
{
    using CYVIVEX.Service;
    using CYVIVEX.Service.DTO.V262;

    class ChartProperty : Property<ChartData>
    {
        internal override void InitSetValue(Object value)
        {
            ChartData data = null;
            // A non-string value or a blank string fails this check, so the property is
            // initialized with null instead of throwing.
            if (!String.IsNullOrWhiteSpace(value as String))
            {
                data = CYVIVEXSerializer.DeSerializeObject<ChartData>((String)value);
            }

            base.InitSetValue(data);
        }

        internal override void InitSetIndexValue(Int32 index, Object value)
        {
            ChartData data = null;
            if (!String.IsNullOrWhiteSpace(value as String))
            {
                data = CYVIVEXSerializer.DeSerializeObject<ChartData>((String)value);
            }

            base.InitSetIndexValue(index, data);
        }

        /// <summary>
        /// Serializes the current ChartData on each call, so later changes to the object are picked
        /// up; a null value stays null in the database.
        /// </summary>
        internal override Object GetDatabaseValue()
        {
            if (IsNull() == false)
            {
                return CYVIVEXSerializer.SerializeObject<ChartData>((ChartData)base.GetValue());
            }
            return null;
        }

        internal override Object GetDatabaseValue(Int32 index)
        {
            if (IsNull(index) == false)
            {
                return CYVIVEXSerializer.SerializeObject<ChartData>((ChartData)base.GetValue(index));
            }
            return null;
        }
    }
}
