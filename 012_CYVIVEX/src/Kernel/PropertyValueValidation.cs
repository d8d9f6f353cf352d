namespace CYVIVEX.Kernel
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using CYVIVEX.Content;
    using CYVIVEX.Kernel.Attributes;
    using CYVIVEX.Utility;

    /// <summary>
    /// base class for validating a property value
    /// </summary>
    /// <remarks>
    /// validation use the concepts of an limit value, an min and max warning and min and max error
    /// warnings will give the client the chance to inform the user to proof about a specific value
    /// limits are used to decide the validation of a value
    /// </remarks>
    public abstract class PropertyValueValidation : ContentClass
    {
        /// <summary>
        /// Fixed identifier for this content class; changing it would no longer match stored
        /// references to it.
        /// </summary>
        public static Guid UID = new Guid("{554BC181-AC09-4406-ABD7-3EDC998CA5FF}");

        /// <summary>
        /// check the value is valid - conveniant function for non typed values
        /// </summary>
        /// <param name="value">the value to check</param>
        /// <param name="owner">the owning content object</param>
        /// <returns>true when value is valid</returns>
        public abstract Boolean ValidValue(Object value, ContentClass owner);

        /// <summary>
        /// check the value is over / under warning level - conveniant function for non typed values
        /// </summary>
        /// <param name="value">the value to check</param>
        /// <param name="owner">the owning content object</param>
        /// <returns>true when value is over or under warning level</returns>
        public abstract Boolean CheckValueWarning(Object value, ContentClass owner);

        /// <summary>
        /// Maps a validation slot to the system string that names its property; unknown slots give
        /// undefined.
        /// </summary>
        public static SystemStrings SystemStringForValidationValueType(ValidationValueType type)
        {
            switch (type)
            {
                case ValidationValueType.MinLimit:
                    return SystemStrings.MIN_LIMIT;
                case ValidationValueType.MinWarning:
                    return SystemStrings.MIN_WARNING;
                case ValidationValueType.MaxWarning:
                    return SystemStrings.MAX_WARNING;
                case ValidationValueType.MaxLimit:
                    return SystemStrings.MAX_LIMIT;
                default:
                    return SystemStrings.undefined;
            }
        }

        /// <summary>
        /// get the propertytype for the value properties of a metaClass which define validation values
        /// </summary>
        /// <param name="metaClass"></param>
        /// <returns>the propertytype or undefined when not possible</returns>
        protected static PropertyTypes GetPropertyTypeForValidationMetaClass(MetaClass metaClass)
        {
            //  get property of minwarning value and use it for all others, oherwise the code generator will possibly fail

            string propStr;
            if (metaClass.Environment.TryGetSystemString(SystemStrings.MIN_WARNING, out propStr))
            {
                // Assumes the named meta property exists; a missing property would raise an
                // exception here.
                return metaClass.GetMetaProperty(propStr).PropertyType;
            }

            return PropertyTypes.undefined;
        }

        /// <summary>
        /// get runtime type name for derived validation class
        /// </summary>
        /// <param name="metaClass">the metaclass (to get the propertytype from)</param>
        /// <returns>base class name</returns>
        public static String RuntimeTypeName(MetaClass metaClass)
        {
            switch (GetPropertyTypeForValidationMetaClass(metaClass))
            {
                case PropertyTypes.boolean:
                    return CodeAssemblyUtitlity.GetTypeNameWithoutGenericArity(typeof(CYVIVEX.Kernel.PropertyValueValidation<bool>))
                            + CodeAssemblyUtitlity.GetGenericArgumentsString(typeof(CYVIVEX.Kernel.PropertyValueValidation<bool>));
                case PropertyTypes.text250CharMax:
                    return CodeAssemblyUtitlity.GetTypeNameWithoutGenericArity(typeof(CYVIVEX.Kernel.PropertyValueValidation<string>))
                            + CodeAssemblyUtitlity.GetGenericArgumentsString(typeof(CYVIVEX.Kernel.PropertyValueValidation<string>));
                case PropertyTypes.integer:
                    return CodeAssemblyUtitlity.GetTypeNameWithoutGenericArity(typeof(CYVIVEX.Kernel.PropertyValueValidation<int>))
                            + CodeAssemblyUtitlity.GetGenericArgumentsString(typeof(CYVIVEX.Kernel.PropertyValueValidation<int>));
                case PropertyTypes.Long:
                    return CodeAssemblyUtitlity.GetTypeNameWithoutGenericArity(typeof(CYVIVEX.Kernel.PropertyValueValidation<long>))
                            + CodeAssemblyUtitlity.GetGenericArgumentsString(typeof(CYVIVEX.Kernel.PropertyValueValidation<long>));
                case PropertyTypes.real:
                    return CodeAssemblyUtitlity.GetTypeNameWithoutGenericArity(typeof(CYVIVEX.Kernel.PropertyValueValidation<double>))
                            + CodeAssemblyUtitlity.GetGenericArgumentsString(typeof(CYVIVEX.Kernel.PropertyValueValidation<double>));
                case PropertyTypes.dateTime:
                    return CodeAssemblyUtitlity.GetTypeNameWithoutGenericArity(typeof(CYVIVEX.Kernel.PropertyValueValidation<DateTime>))
                            + CodeAssemblyUtitlity.GetGenericArgumentsString(typeof(CYVIVEX.Kernel.PropertyValueValidation<DateTime>));
                case PropertyTypes.guid:
                    return CodeAssemblyUtitlity.GetTypeNameWithoutGenericArity(typeof(CYVIVEX.Kernel.PropertyValueValidation<Guid>))
                            + CodeAssemblyUtitlity.GetGenericArgumentsString(typeof(CYVIVEX.Kernel.PropertyValueValidation<Guid>));
                default:
                    return null;
            }
        }

        /// <summary>
        /// GeoInformation has an interface name here but no base class name in RuntimeTypeName, and
        /// unknown kinds give an empty array.
        /// </summary>
        public static String[] ImplementedInterfaceNames(MetaClass metaClass, String interfacePrefix)
        {
            switch (GetPropertyTypeForValidationMetaClass(metaClass))
            {
                case PropertyTypes.boolean:
                    return new string[]{CodeAssemblyUtitlity.GetTypeNameWithoutGenericArity(typeof(IPropertyValueValidation<bool>)) +
                            CodeAssemblyUtitlity.GetGenericArgumentsString(typeof(IPropertyValueValidation<bool>))};
                case PropertyTypes.text250CharMax:
                    return new string[] {CodeAssemblyUtitlity.GetTypeNameWithoutGenericArity(typeof(IPropertyValueValidation<string>)) +
                            CodeAssemblyUtitlity.GetGenericArgumentsString(typeof(IPropertyValueValidation<string>))};
                case PropertyTypes.integer:
                    return new string[]{CodeAssemblyUtitlity.GetTypeNameWithoutGenericArity(typeof(IPropertyValueValidation<int>)) +
                            CodeAssemblyUtitlity.GetGenericArgumentsString(typeof(IPropertyValueValidation<int>))};
                case PropertyTypes.Long:
                    return new String[] {CodeAssemblyUtitlity.GetTypeNameWithoutGenericArity(typeof(IPropertyValueValidation<long>)) +
                            CodeAssemblyUtitlity.GetGenericArgumentsString(typeof(IPropertyValueValidation<long>))};
                case PropertyTypes.real:
                    return new String[] { CodeAssemblyUtitlity.GetTypeNameWithoutGenericArity(typeof(IPropertyValueValidation<double>)) +
                            CodeAssemblyUtitlity.GetGenericArgumentsString(typeof(IPropertyValueValidation<double>))};
                case PropertyTypes.dateTime:
                    return new String[] { CodeAssemblyUtitlity.GetTypeNameWithoutGenericArity(typeof(IPropertyValueValidation<DateTime>)) +
                            CodeAssemblyUtitlity.GetGenericArgumentsString(typeof(IPropertyValueValidation<DateTime>))};
                case PropertyTypes.guid:
                    return new String[] { CodeAssemblyUtitlity.GetTypeNameWithoutGenericArity(typeof(IPropertyValueValidation<Guid>)) +
                            CodeAssemblyUtitlity.GetGenericArgumentsString(typeof(IPropertyValueValidation<Guid>))};
                case PropertyTypes.GeoInformation:
                    return new String[] { CodeAssemblyUtitlity.GetTypeNameWithoutGenericArity(typeof(IPropertyValueValidation<GeoInformation>)) +
                            CodeAssemblyUtitlity.GetGenericArgumentsString(typeof(IPropertyValueValidation<GeoInformation>))};
                default:
                    return new string[]{};
            }
        }

        /// <summary>
        /// check this property value validationclass to be usable in the given context of a contentclass object
        /// </summary>
        /// <param name="cyvivexContentObject">the object with the property to validate</param>
        /// <returns>true when the property value validation class can be used in the context, otherwise this method will return false</returns>
        [MethodCustomizing(true)]
        public virtual Boolean EnabledForContentObject(ContentClass cyvivexContentObject)
        {
            // Default false means callers use the stored limits unless a subclass opts in for the
            // object.
            return false;
        }
    }

    /// <summary>
    /// typed base class (internal use) for property value validation
    /// </summary>
    /// <typeparam name="T">the type of value validation</typeparam>
    public class PropertyValueValidation<T> : PropertyValueValidation, IPropertyValueValidation<T>, IPropertyValueValidation
    {
        #region IPropertyValueValidation<T> Member

        /// <summary>
        /// check this property value validationclass to be usable in the given context of a contentclass object
        /// </summary>
        /// <param name="cyvivexContentObject">the object with the property to validate</param>
        /// <returns>true when the property value validation class can be used in the context, otherwise this method will return false</returns>
        Boolean IPropertyValueValidation.EnabledForContentObject(IContentClass cyvivexContentObject)
        {
            // Any IContentClass that is not a ContentClass is never enabled.
            if (cyvivexContentObject != null && cyvivexContentObject is ContentClass)
            {
                return this.EnabledForContentObject(cyvivexContentObject as ContentClass);
            }

            return false;
        }

        /// <summary>
        /// get a the limit value of the property of the explicit type - all properties knwon by MetaClass of the property
        /// </summary>
        /// <param name="validationType">validation type to get</param>
        /// <param name="limitValue">out parameter to hold the limit value</param>
        /// <remarks>the limit value can be the default value - use comparison to default value to check wether a value was set</remarks>
        /// <returns>true when validation type is valid for this instance and limit value could be set</returns>
        public virtual Boolean ValidationValue(ValidationValueType validationType, out T limitValue)
        {
            limitValue = default(T);

            SystemStrings sysStrTypeRes = PropertyValueValidation.SystemStringForValidationValueType(validationType);

            if (sysStrTypeRes != SystemStrings.undefined)
            {
                if (TryGetValue<T>(sysStrTypeRes, out limitValue))
                {
                    // for some strange reason the typed call returns always null instead of default(T)
                    if ( limitValue == null )
                        limitValue = default(T);

                    // The static Equals also handles a null reference-type limit.
                    return !Object.Equals(limitValue, default(T));
                }
            }

            return false;
        }

        /// <summary>
        /// get a the limit value of the property of the explicit type where the encapsulating contentclass object of the value is given
        /// </summary>
        /// <remarks>
        /// the method can be overriden and an instance of the value can serve with the real limit values regarding the contentclass object.
        /// only call the base method when the there is no special rule applied regarding the cyvivexContentObject. 
        /// be sure to call the EnabledForContentObject method before getting the limit value
        /// </remarks>
        /// <param name="cyvivexContentObject">the object with the property to validate</param>
        /// <param name="validationType">validation type to get</param>
        /// <param name="limitValue">out parameter to hold the limit value</param>
        /// <returns>true when validation type is valid for this instance and limit value could be set</returns>
        [MethodCustomizing(true)]
        public virtual Boolean ValidationValue(ValidationValueType validationType, ContentClass cyvivexContentObject, out T limitValue)
        {
            limitValue = default(T);

            return false;
        }

        /// <summary>
        /// get a the limit value of the property of the explicit type where the encapsulating contentclass object of the value is given
        /// </summary>
        /// <remarks>
        /// the method can be overriden and an instance of the value can serve with the real limit values regarding the contentclass object. 
        /// only call the base method when the there is no special rule applied regarding the cyvivexContentObject
        /// </remarks>
        /// <param name="cyvivexContentObject">the object with the property to validate</param>
        /// <param name="validationType">validation type to get</param>
        /// <param name="limitValue">out parameter to hold the limit value</param>
        /// <returns>true when validation type is valid for this instance and limit value could be set</returns>
        Boolean IPropertyValueValidation<T>.ValidationValue(ValidationValueType validationType, IContentClass cyvivexContentObject, out T limitValue)
        {
            ContentClass cyvivexContentClass = null;
            if (cyvivexContentObject is ContentClass)
                cyvivexContentClass = cyvivexContentObject as ContentClass;

            // A non-ContentClass owner is passed on as null.
            return ValidationValue(validationType, cyvivexContentClass, out limitValue);
        }

        /// <summary>
        /// check the value is valid (limit values) - overriden method
        /// </summary>
        /// <param name="value">the value to check - can have the value null assuming null is always valid</param>
        /// <param name="owner">instance of property owner (a contentclass object)</param>
        /// <returns>true when value is valid</returns>
        public override Boolean ValidValue(Object value, ContentClass owner)
        {
            // Null is always treated as valid, and a value of the wrong type is always invalid.
            if (value == null)
                return true;

            return ((value is T) && ValidValue((T)value, owner));
        }

        /// <summary>
        /// check the value is over warning level - overriden method
        /// </summary>
        /// <param name="value">the value to check - can have the value null assuming null is always valid and always a warning</param>
        /// <param name="owner">the owning content class object</param>
        /// <returns>true when value is over or under warning level</returns>
        public override Boolean CheckValueWarning(Object value, ContentClass owner)
        {
            // Null never raises a warning, and a value of the wrong type never warns.
            if (value == null)
                return false;

            return ((value is T) && CheckValueWarning((T)value, owner));
        }

        /// <summary>
        /// check the value is valid (limit values) - conveniant function for non typed values
        /// </summary>
        /// <param name="value">the value to check</param>
        /// <param name="owner">the owning content object</param>
        /// <returns>true when value is valid</returns>
        Boolean IPropertyValueValidation.ValidValue(Object value, IContentClass owner)
        {
            ContentClass ownerContentClass = null;
            if (owner is ContentClass)
                ownerContentClass = owner as ContentClass;

            return ValidValue(value, ownerContentClass);
        }

        /// <summary>
        /// check the value is over / under warning level - conveniant function for non typed values
        /// </summary>
        /// <param name="value">the value to check</param>
        /// <param name="owner">the owning content object</param>
        /// <returns>true when value is over or under warning level</returns>
        Boolean IPropertyValueValidation.CheckValueWarning(Object value, IContentClass owner)
        {
            ContentClass ownerContentClass = null;
            if (owner is ContentClass)
                ownerContentClass = owner as ContentClass;

            return CheckValueWarning(value, ownerContentClass);
        }

        /// <summary>
        /// check the value is a valid value for the property (limit values)
        /// </summary>
        /// <remarks>
        /// calls the virtual method ValidValue(T value, ContentClass owner)
        /// </remarks>
        /// <param name="value">the value to check</param>
        /// <param name="owner">the owning content class object</param>
        /// <returns>true when the value is valid otherwise false</returns>
        Boolean IPropertyValueValidation<T>.ValidValue(T value, IContentClass owner)
        {
            ContentClass ownerContentClass = null;
            if (owner is ContentClass)
                ownerContentClass = owner as ContentClass;

            return ValidValue(value, ownerContentClass);
        }

        /// <summary>
        /// check the value is a valid value for the property (warning values)
        /// 
        /// </summary>
        /// <remarks>
        /// calls the virtual method CheckValueWarning(T value, ContentClass owner)
        /// </remarks>
        /// <param name="value">the value to check</param>
        /// <param name="owner">the owning content class object</param>
        /// <returns>true when the value is in warning level otherwise false</returns>
        Boolean IPropertyValueValidation<T>.CheckValueWarning(T value, IContentClass owner)
        {
            ContentClass ownerContentClass = null;
            if (owner is ContentClass)
                ownerContentClass = owner as ContentClass;

            return CheckValueWarning(value, ownerContentClass);
        }

        #endregion

        /// <summary>
        /// check the value is valid (limit values) - virtual method only default implementation
        /// </summary>
        /// <param name="value">the value to check - should not be null (null also might become valid)</param>
        /// <param name="owner">the owning content object</param>
        /// <returns>true when value is in min and max boundaries or no limits are set</returns>
        public virtual Boolean ValidValue(T value, ContentClass owner)
        {
            if (value != null)
            {
                Boolean minSet, maxSet;
                T minValue, maxValue;
                // Object-specific limits are used only when an owner is given and enabled for it;
                // otherwise the stored limits apply.
                if (owner != null && EnabledForContentObject(owner))
                {
                    minSet = ValidationValue(ValidationValueType.MinLimit, owner, out minValue);
                    maxSet = ValidationValue(ValidationValueType.MaxLimit, owner, out maxValue);
                }
                else {
                    minSet = ValidationValue(ValidationValueType.MinLimit, out minValue);
                    maxSet = ValidationValue(ValidationValueType.MaxLimit, out maxValue);
                }

                // Limits are inclusive: a value equal to the min or max is valid. Types not
                // implementing IComparable<T> skip the check and count as valid.
                if (minSet)
                {
                    if (value is IComparable<T> && minValue is IComparable<T> &&
                        (value as IComparable<T>).CompareTo(minValue) < 0)
                    {
                        return false;
                    }
                }

                if (maxSet)
                {
                    if (value is IComparable<T> && maxValue is IComparable<T> && 
                        (value as IComparable<T>).CompareTo(maxValue) > 0)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// check the value is valid (warning values) - virtual method only default implementation
        /// </summary>
        /// <param name="value">the value to check - should not be null (null also might become warning and therefore valid)</param>
        /// <param name="owner">the owning content object</param>
        /// <returns>true when value is in min and max boundaries or no limits are set</returns>
        public virtual Boolean CheckValueWarning(T value, ContentClass owner)
        {
            if (value != null)
            {
                Boolean minSet, maxSet;
                T minValue, maxValue;
                // Picks limits the same way as ValidValue, but for the warning slots.
                if (owner != null && EnabledForContentObject(owner))
                {
                    minSet = ValidationValue(ValidationValueType.MinWarning, owner, out minValue);
                    maxSet = ValidationValue(ValidationValueType.MaxWarning, owner, out maxValue);
                }
                else
                {
                    minSet = ValidationValue(ValidationValueType.MinWarning, out minValue);
                    maxSet = ValidationValue(ValidationValueType.MaxWarning, out maxValue);
                }

                // Warns only strictly below the min warning or above the max warning; equal values
                // do not warn.
                if (minSet)
                {
                    if (value is IComparable<T> && minValue is IComparable<T> &&
                        (value as IComparable<T>).CompareTo(minValue) < 0)
                    {
                        return true;
                    }
                }

                if (maxSet)
                {
                    if (value is IComparable<T> && maxValue is IComparable<T> &&
                        (value as IComparable<T>).CompareTo(maxValue) > 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

    }
}
