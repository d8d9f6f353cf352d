/*
 * Collects the live-value properties of a content object and turns each into a typed
 * LiveValueAttribute; it also exposes the TYPE, SUBSCRIBE, UNIT and UI_DESCR values, which are
 * stored by property name. GetLiveValueAttributes walks Properties and keeps a property only when
 * its meta property carries the live-value attribute classification. It then converts that
 * property by its PropertyType, and the converted entries form the returned list. A property whose
 * conversion throws is logged and skipped, so the remaining properties are still returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V264;

namespace CYVIVEX.Interface.LiveValues
{
    /// <summary>
    /// This implements the in-memory class SystemMetaClass 'LIVEVALUE_DATAPOINT'.
    /// </summary>
    public class LiveValueDataPoint : CYVIVEX.Content.ContentClass
    {
        /// <summary>
        /// Gets the current System-MetaClass for SystemObject 'LIVEVALUE_DATAPOINT'. 
        /// </summary>        
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            // A null environment yields null instead of throwing.
            if (environment != null)
            {
                return environment.GetSystemMetaClass(SystemObjects.LIVEVALUE_DATAPOINT);
            }

            return null;
        }
            
		/// <summary>
		/// Gets or Sets the TYPE 
		/// </summary>        
		public virtual System.Int32 TYPE
		{
			get
			{
				Int32 val;
				// A missing or unreadable TYPE value reads as 0 rather than raising an error.
				if (TryGetPropertyValue<Int32>("TYPE", out val))
				{
					return val;
				}

				return default(Int32);
			}
			set
			{
				TrySetPropertyValue<Int32>("TYPE", value);
			}
		}

		/// <summary>
		/// Gets or Sets the TYPE as PropertyType- Enum.
		/// </summary>        
		public virtual PropertyTypes PropertyType
		{
            get
            {
                // The stored integer goes through its string form, so a TYPE of 3 is passed to the
                // converter as "3".
                return PropertyTypeUtility.ConvertToPropertyType(TYPE.ToString());
            }
		    set
            {
                // The setter stores the enum's numeric value, so PropertyType and TYPE always read
                // back the same setting.
                TYPE = (Int32)value;
            }
		}
            
		/// <summary>
		/// Gets or Sets the SUBSCRIBE 
		/// </summary>        
		public virtual System.Int32 SUBSCRIBE
		{
			get
			{
				Int32 val;
				if (TryGetPropertyValue<Int32>("SUBSCRIBE", out val))
				{
					return val;
				}

				return default(Int32);
			}
			set
			{
				TrySetPropertyValue<Int32>("SUBSCRIBE", value);
			}
		}

		/// <summary>
		/// Gets or Sets the UNIT 
		/// </summary>        
		public virtual System.String UNIT
		{
			get
			{
				String val;
				if (TryGetPropertyValue<String>("UNIT", out val))
				{
					return val;
				}

				return default(String);
			}
			set
			{
				TrySetPropertyValue<String>("UNIT", value);
			}
		}
            
		/// <summary>
		/// Gets or Sets the UI_DESCR 
		/// </summary>        
		public virtual System.String UI_DESCR
		{
			get
			{
				String val;
				if (TryGetPropertyValue<String>("UI_DESCR", out val))
				{
					return val;
				}

				return default(String);
			}
			set
			{
				TrySetPropertyValue<String>("UI_DESCR", value);
			}
		}

        /// <summary>
        /// Serialize LiveValue.DataPoint.
        /// </summary>
        /// <returns>List of resource-serialized values (<see cref="LiveValueAttribute"/>).</returns>
        public virtual List<LiveValueAttribute> GetLiveValueAttributes()
        {
            List<LiveValueAttribute> retVal = new List<LiveValueAttribute>();
            
            // Properties without the live-value classification are ignored, and a null result from
            // CreateLiveValueAttribute is left out of the list.
            foreach (var item in Properties)
            {
                if (IsLiveValueAttributeProperty(item))
                {
                    // Only the conversion is inside the try block, so an exception thrown by
                    // IsLiveValueAttributeProperty is not caught here.
                    try
                    {
                        LiveValueAttribute subscriptionInfo = CreateLiveValueAttribute(item);

                        if (subscriptionInfo != null)
                        {
                            retVal.Add(subscriptionInfo);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one property is logged with code 6121, and the loop
                        // continues with the next property.
                        CYVIVEXKernel.LogException(6121, this, ex);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// A property qualifies when its meta property's classification interfaces include a
        /// SystemClassification whose UID equals LiveValueAttributeClassification.GUID.
        /// </summary>
        private bool IsLiveValueAttributeProperty(BaseProperty property)
        {
            if (property == null)
            {
                throw new ArgumentNullException("Property must not be null!");
            }


            // A null interface list means the property is not a live-value attribute, and the
            // method returns false.
            CYVIVEXClassList<MetaClass> classificationInterfaces = property.MetaProperty.ClassificationInterfaces;

            if(classificationInterfaces != null)
            {
                // OfType skips any classification entry that is not a SystemClassification.
                foreach (SystemClassification item in classificationInterfaces.OfType<SystemClassification>())
                {
                    if (item.UID.Equals(LiveValueAttributeClassification.GUID))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the value by property name as T and wraps it with the property's name and
        /// description. It returns null when the value can't be read as T, and the caller then
        /// drops the property.
        /// </summary>
        private LiveValueAttribute CreateLiveValueAttribute<T>(BaseProperty property)
        {
            T value;
            if (TryGetValue<T>(property.Name, out value))
            {
                return new LiveValueAttribute<T>()
                {
                    Value = value
                    ,Key = property.Name
                    ,Description = property.Description
                };
            }

            return null;
        }

        

        protected virtual LiveValueAttribute CreateLiveValueAttribute(BaseProperty property)
        {
            if (property == null)
            {
                throw new ArgumentNullException("Property must not be null!");
            }

            // Boolean, Integer, Double, GeoLocation and Long values are converted as they stand.
            // Strings must be non-empty and DateTimes must be later than DateTime.MinValue, and
            // every other type gives null.
            switch (property.PropertyType)
            {
                case PropertyTypes.Boolean:
                    return CreateLiveValueAttribute<bool>(property);
                case PropertyTypes.String:
                    string str;
                    // The value is read here only to test for emptiness; the generic helper reads
                    // it again to build the attribute.
                    if (TryGetValue<string>(property.Name, out str) && !string.IsNullOrEmpty(str))
                    {
                        return CreateLiveValueAttribute<string>(property);
                    }
                    break;
                case PropertyTypes.Integer:
                    return CreateLiveValueAttribute<int>(property);
                case PropertyTypes.Double:
                    return CreateLiveValueAttribute<double>(property);
                case PropertyTypes.DateTime:
                    DateTime dateTime;
                    // An unset date equal to DateTime.MinValue breaks out of the switch, so that
                    // property yields no attribute.
                    if (TryGetValue(property.Name, out dateTime) && dateTime > DateTime.MinValue)
                    {
                        return CreateLiveValueAttribute<DateTime>(property);
                    }
                    break;
                case PropertyTypes.GeoLocation:
                    return CreateLiveValueAttribute<GeoData>(property);
                case PropertyTypes.Long:
                    return CreateLiveValueAttribute<Int64>(property);
                default:
                    return null;
            }

            // Reached only when the String or DateTime filter rejects the value.
            return null;
        }
    }
}
