/*
 * Converter for service objects shown as expandable grid entries; it always allows conversion to
 * string. GetFilteredProperties asks the base converter for the object's properties and splits
 * them into exposed ones and hidden ones by their property type. fetchGridEnvironment finds the
 * environment of the grid's selected object by reflection, going from the context to an OwnerGrid
 * property and then to SelectedObject. Both helpers depend on the context object having an
 * OwnerGrid property; without it the scope stays undefined and the environment is null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class ServiceExpandableObjectConverter : ExpandableObjectConverter
    {
        [ExcludeFromCodeCoverage]
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            { return true; }
            return base.CanConvertTo(context, destinationType);
        }

        [ExcludeFromCodeCoverage]
        protected virtual PropertyDescriptor[] GetFilteredProperties(ITypeDescriptorContext context, object value, Attribute[] attributes, Type[] excludedTypes)
        {
            // Discards the hidden properties and keeps only the exposed array.
            return GetFilteredProperties(context, value, attributes, excludedTypes, out _);
        }

        /// <summary>
        /// A null context throws on context.GetType(), and a null excludedTypes throws when the
        /// list is built. Neither is caught here, unlike in fetchGridEnvironment.
        /// </summary>
        [ExcludeFromCodeCoverage]
        protected virtual PropertyDescriptor[] GetFilteredProperties(ITypeDescriptorContext context, object value, Attribute[] attributes, Type[] excludedTypes, out PropertyDescriptorCollection hiddenProperties)
        {
            PropertyDescriptorCollection descrs = base.GetProperties(context, value, attributes);
            List<PropertyDescriptor> exposedProperties = new List<PropertyDescriptor>();
            List<PropertyDescriptor> hiddenProp = new List<PropertyDescriptor>();
            List<Type> exTyps = new List<Type>(excludedTypes);
            PropertyScopes currentScope = PropertyScopes.ScopeUndefined;

            // The scope is read only when the context has an OwnerGrid property whose value
            // implements IUBIKScopeComponent; otherwise it stays ScopeUndefined.
            PropertyInfo ownerGridProp = context.GetType().GetProperty("OwnerGrid");
            if (ownerGridProp != null)
            {
                object gridObj = ownerGridProp.GetValue(context, null);
                if (gridObj is IUBIKScopeComponent)
                    currentScope = ((IUBIKScopeComponent)gridObj).Scope;
            }

            // Each descriptor lands in exactly one list. For example, with excludedTypes holding
            // typeof(string), every string-typed property goes to hidden and all others go to
            // exposed.
            foreach (PropertyDescriptor descr in descrs)
            {
                if (currentScope == PropertyScopes.ScopeUndefined)
                {
                    if (!exTyps.Contains(descr.PropertyType))
                    { exposedProperties.Add(descr); }
                    else
                    { hiddenProp.Add(descr); }
                }
                else
                {
                    // If several PropertyScope attributes are present, the last one in the
                    // collection wins. Each of the three branches below applies the same
                    // excludedTypes test.
                    PropertyScopes attScope = PropertyScopes.ScopeUndefined;
                    foreach (Attribute attr in descr.Attributes)
                    {
                        if (attr is Kernel.Attributes.PropertyScope)
                        {
                            attScope = ((Kernel.Attributes.PropertyScope)attr).Value;
                        }
                    }
                    if (attScope != PropertyScopes.ScopeUndefined)
                    {
                        if (!exTyps.Contains(descr.PropertyType))
                        { exposedProperties.Add(descr); }
                        else
                        { hiddenProp.Add(descr); }
                    }
                    else
                    {
                        if (!exTyps.Contains(descr.PropertyType))
                        { exposedProperties.Add(descr); }
                        else
                        { hiddenProp.Add(descr); }
                    }
                }
            }

            // The hidden ones are returned through the out parameter, so a caller can still reach
            // them separately.
            hiddenProperties = new PropertyDescriptorCollection(hiddenProp.ToArray());
            return exposedProperties.ToArray();
        }

        /// <summary>
        /// Returns null instead of throwing. This covers a null context, a missing OwnerGrid or
        /// SelectedObject property, a selected object that is not a BaseClass, and any exception
        /// raised by the reflection calls.
        /// </summary>
        protected CYVIVEXEnvironment fetchGridEnvironment(ITypeDescriptorContext context)
        {
            try
            {
                PropertyInfo pinfo = context.GetType().GetProperty("OwnerGrid");
                if (pinfo != null)
                {
                    object obj = pinfo.GetValue(context, null);
                    if (obj != null)
                    {
                        PropertyInfo pinfo2 = obj.GetType().GetProperty("SelectedObject");
                        if (pinfo2 != null)
                        {
                            object obj2 = pinfo2.GetValue(obj, null);
                            if (obj2 != null && obj2 is BaseClass)
                            { return (obj2 as BaseClass).Environment; }
                        }
                    }
                }
                return null;
            }
            catch
            { return null; }
        }
    }
}
