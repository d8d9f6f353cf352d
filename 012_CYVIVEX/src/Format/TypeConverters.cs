/*
 * Supplies property-grid text and child rows for CYVIVEX kernel objects through
 * ExpandableObjectConverter subclasses. Each ConvertTo override handles only a string target with
 * a matching value type and passes everything else to the base converter. Single objects show a
 * name, a description or a display value, and collections show their count followed by a label.
 * The filtering GetProperties overrides first use reflection to ask the context for an OwnerGrid,
 * and read its Scope when that grid is an IUBIKScopeComponent. Each row is then judged by its
 * PropertyScope attribute or by the property value it carries. The change-log list converter
 * builds its rows itself instead, one per array element.
 */
using System;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Format
{
    /// <summary>
    /// Nested TypeConverter classes that give property grids a one-line summary for CYVIVEX objects
    /// and, in several cases, filter the expandable child rows by the grid's property scope.
    /// </summary>
    class TypeConverters
    {
        /// <summary>
        /// Summarises a single property and filters its child rows by scope.
        /// </summary>
        internal class PropertyConverter : System.ComponentModel.ExpandableObjectConverter
        {
            public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
            {
                // Only string output for BaseProperty values is handled here; other requests go to
                // the base converter at the end.
                if ((destType == typeof(string)) && (value is BaseProperty))
                {
                    BaseProperty prop = (BaseProperty)value;
                    // A reference property shows the object it points to, or the literal "NULL"
                    // when nothing is linked. Every other property shows DisplayValue().
                    if (prop is CYVIVEX.Content.ReferenceProperty)
                    {
                        BaseClass linkedObj = ((CYVIVEX.Content.ReferenceProperty)prop).LinkedObject;
                        if (linkedObj != null) return linkedObj.ToString();
                        else return "NULL";
                    }
                    else
                        return prop.DisplayValue();

                }

                // Non-string targets and other value types fall back to the base
                // ExpandableObjectConverter.
                return base.ConvertTo(context, culture, value, destType);
            }
            /// <summary>
            /// Keeps every row while the grid scope is ScopeUndefined. Otherwise, rows without a
            /// PropertyScope attribute are kept, and tagged rows are kept only when their tag
            /// equals the grid scope. Under ScopeACM, for example, a row tagged ScopeACM stays and
            /// a row tagged with any other scope is dropped.
            /// </summary>
            public override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, object value, Attribute[] attributes)
            {
                System.ComponentModel.PropertyDescriptorCollection pdC = base.GetProperties(context, value, attributes);

                // get the scope value
                System.Collections.Generic.List<System.ComponentModel.PropertyDescriptor> filteredList = new System.Collections.Generic.List<System.ComponentModel.PropertyDescriptor>();
                PropertyScopes scope = PropertyScopes.ScopeUndefined;
                // OwnerGrid is found by reflection on the runtime type of the context. A context
                // without that property, or one whose grid is not an IUBIKScopeComponent, leaves
                // the scope undefined and so removes nothing.
                System.Reflection.PropertyInfo oInfo = context.GetType().GetProperty("OwnerGrid");
                if (oInfo != null)
                {
                    object obj = oInfo.GetValue(context, null);
                    if (obj is IUBIKScopeComponent) scope = (obj as IUBIKScopeComponent).Scope;
                }

                // The base descriptors keep their order, because rows are only removed and never
                // reordered.
                foreach (System.ComponentModel.PropertyDescriptor pdesc in pdC)
                {
                    if (scope == PropertyScopes.ScopeUndefined)
                        filteredList.Add(pdesc);
                    else
                    {
                        PropertyScopes propScope = PropertyScopes.ScopeUndefined;
                        // interogates Property attributes for scope
                        foreach (Attribute att in pdesc.Attributes)
                        {
                            // If a descriptor has several PropertyScope attributes, the last one
                            // seen wins, because each match overwrites propScope.
                            if (att is Kernel.Attributes.PropertyScope)
                                propScope = (att as Kernel.Attributes.PropertyScope).Value;
                        }

                        if (propScope != PropertyScopes.ScopeUndefined)
                        {
                            if (propScope == scope) filteredList.Add(pdesc);
                        }
                        else
                            filteredList.Add(pdesc);
                    }
                }
                // A new collection is returned, and the base collection is left as it was.
                return new System.ComponentModel.PropertyDescriptorCollection(filteredList.ToArray());
            }
        }
        /// <summary>
        /// Filters the child rows of a BaseClass, applying a stricter rule for ScopeACM than the
        /// other filtering converters do.
        /// </summary>
        internal class BaseClassConverter : System.ComponentModel.ExpandableObjectConverter
        {
            public override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, object value, Attribute[] attributes)
            {
                System.ComponentModel.PropertyDescriptorCollection pdC = base.GetProperties(context, value, attributes);

                // get the scope value
                System.Collections.Generic.List<System.ComponentModel.PropertyDescriptor> filteredList = new System.Collections.Generic.List<System.ComponentModel.PropertyDescriptor>();
                PropertyScopes scope = PropertyScopes.ScopeUndefined;
                System.Reflection.PropertyInfo oInfo = context.GetType().GetProperty("OwnerGrid");
                if (oInfo != null)
                {
                    object obj = oInfo.GetValue(context, null);
                    if (obj is IUBIKScopeComponent) scope = (obj as IUBIKScopeComponent).Scope;
                }

                foreach (System.ComponentModel.PropertyDescriptor pdesc in pdC)
                {
                    // An undefined grid scope keeps every row, as in the other filtering
                    // converters.
                    if (scope == PropertyScopes.ScopeUndefined)
                        filteredList.Add(pdesc);
                    else
                    {
                        PropertyScopes propScope = PropertyScopes.ScopeUndefined;
                        // interogates Property attributes for scope
                        foreach (Attribute att in pdesc.Attributes)
                        {
                            if (att is Kernel.Attributes.PropertyScope)
                                propScope = (att as Kernel.Attributes.PropertyScope).Value;
                        }

                        // Under ScopeACM only rows tagged ScopeACM survive, so untagged rows are
                        // dropped here, unlike in PropertyConverter.
                        if (scope == PropertyScopes.ScopeACM)
                        {
                            if (propScope == scope) filteredList.Add(pdesc);
                        }
                        else
                        {
                            // Under any other defined scope, untagged rows stay, and tagged rows
                            // stay when their tag matches the grid scope or is ScopeACM. ScopeACM
                            // rows therefore appear in every defined scope. With a grid scope S,
                            // rows tagged S, tagged ScopeACM or untagged remain, and rows tagged
                            // any other scope are removed.
                            if (propScope != PropertyScopes.ScopeUndefined)
                            {
                                if (propScope == scope || propScope == PropertyScopes.ScopeACM) filteredList.Add(pdesc);
                            }
                            else
                                filteredList.Add(pdesc);
                        }
                    }
                }
                return new System.ComponentModel.PropertyDescriptorCollection(filteredList.ToArray());
            }
        }
        /// <summary>
        /// Summarises a property list by count and filters its element rows by the values they
        /// carry rather than by attributes.
        /// </summary>
        internal class PropertyListConverter : System.ComponentModel.ExpandableObjectConverter
        {
            /// <summary>
            /// Reporting string support lets the grid ask ConvertTo for the count summary.
            /// </summary>
            public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType)
            {
                if (destinationType == typeof(string))
                    return true;
                return base.CanConvertTo(context, destinationType);
            }
            public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
            {
                if ((destType == typeof(string)) && (value is CYVIVEXPropertyList<BaseProperty>))
                {
                    // A list of 3 properties, for example, shows "3 Property(s)".
                    return ((CYVIVEXPropertyList<BaseProperty>)value).Count.ToString() + " Property(s)";
                }

                return base.ConvertTo(context, culture, value, destType);
            }
            public override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, object value, Attribute[] attributes)
            {
                System.ComponentModel.PropertyDescriptorCollection pdC = base.GetProperties(context, value, attributes);

                // get the scope value
                System.Collections.Generic.List<System.ComponentModel.PropertyDescriptor> filteredList = new System.Collections.Generic.List<System.ComponentModel.PropertyDescriptor>();
                PropertyScopes scope = PropertyScopes.ScopeUndefined;
                System.Reflection.PropertyInfo oInfo = context.GetType().GetProperty("OwnerGrid");
                if (oInfo != null)
                {
                    object obj = oInfo.GetValue(context, null);
                    if (obj is IUBIKScopeComponent) scope = (obj as IUBIKScopeComponent).Scope;
                }

                foreach (System.ComponentModel.PropertyDescriptor pdesc in pdC)
                {
                    if (scope == PropertyScopes.ScopeUndefined)
                        filteredList.Add(pdesc);
                    else
                    {
                        // Each row's value is read with a null component. When the scope is
                        // defined, rows whose value is not a BaseProperty are dropped, because
                        // neither branch below adds them.
                        BaseProperty propertyValue = (pdesc.GetValue(null) as BaseProperty);
                        if (propertyValue != null)
                        {
                            // ScopeACM keeps every BaseProperty row, while other defined scopes
                            // hide properties whose MetaProperty is marked IsSignature.
                            if (scope == PropertyScopes.ScopeACM)
                                filteredList.Add(pdesc);
                            else
                            {
                                if (!propertyValue.MetaProperty.IsSignature) filteredList.Add(pdesc);
                            }
                        }
                    }
                }
                return new System.ComponentModel.PropertyDescriptorCollection(filteredList.ToArray());
            }
        }
        /// <summary>
        /// Shows a rule by its Description text.
        /// </summary>
        internal class IRuleConverter : System.ComponentModel.ExpandableObjectConverter
        {
            public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
            {
                if ((destType == typeof(string)) && (value is IRule))
                {
                    return ((IRule)value).Description;
                }

                return base.ConvertTo(context, culture, value, destType);
            }
        }
        /// <summary>
        /// The list converters from here on share one pattern: each matches one collection type and
        /// prints its Count followed by a label. A CYVIVEXClassList&lt;MetaProperty&gt; with 4
        /// entries, for example, shows "4 MetaProperty(s)". Their child rows come unfiltered from
        /// the base converter.
        /// </summary>
        internal class MetaPropertyListConverter : System.ComponentModel.ExpandableObjectConverter
        {
            public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
            {
                if ((destType == typeof(string)) && (value is CYVIVEXClassList<MetaProperty>))
                {
                    return ((CYVIVEXClassList<MetaProperty>)value).Count.ToString() + " MetaProperty(s)";
                }

                return base.ConvertTo(context, culture, value, destType);
            }
        }
        internal class RelationsListConverter : System.ComponentModel.ExpandableObjectConverter
        {
            public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
            {
                if ((destType == typeof(string)) && (value is CYVIVEXClassList<Relationship>))
                {
                    return ((CYVIVEXClassList<Relationship>)value).Count.ToString() + " Relation(s)";
                }

                return base.ConvertTo(context, culture, value, destType);
            }
        }
        internal class RulesListConverter : System.ComponentModel.ExpandableObjectConverter
        {
            /// <summary>
            /// Matches CYVIVEXList&lt;IRule&gt;, which is a different list type from the
            /// CYVIVEXClassList used by its neighbours.
            /// </summary>
            public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
            {
                if ((destType == typeof(string)) && (value is CYVIVEXList<IRule>))
                {
                    return ((CYVIVEXList<Kernel.IRule>)value).Count.ToString() + " Rule(s)";
                }

                return base.ConvertTo(context, culture, value, destType);
            }
        }
        internal class DocumentListConverter : System.ComponentModel.ExpandableObjectConverter
        {
            public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
            {
                if ((destType == typeof(string)) && (value is CYVIVEXClassList<CYVIVEX.Document.DocumentClass>))
                {
                    return ((CYVIVEXClassList<CYVIVEX.Document.DocumentClass>)value).Count.ToString() + " Document(s)";
                }

                return base.ConvertTo(context, culture, value, destType);
            }
        }
        internal class SelectiveListItemsListConverter : System.ComponentModel.ExpandableObjectConverter
        {
            public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
            {
                if ((destType == typeof(string)) && (value is CYVIVEXClassList<SelectiveItem>))
                {
                    return ((CYVIVEXClassList<SelectiveItem>)value).Count.ToString() + " Item(s)";
                }

                return base.ConvertTo(context, culture, value, destType);
            }
        }
        internal class WorkflowListConverter : System.ComponentModel.ExpandableObjectConverter
        {
            public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
            {
                if ((destType == typeof(string)) && (value is CYVIVEXClassList<Workflow>))
                {
                    return ((CYVIVEXClassList<Workflow>)value).Count.ToString() + " Workflow(s)";
                }

                return base.ConvertTo(context, culture, value, destType);
            }
        }
        /// <summary>
        /// Matches lists of RelationalObject and labels their entries as actions.
        /// </summary>
        internal class ActionListConverter : System.ComponentModel.ExpandableObjectConverter
        {
            public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
            {
                if ((destType == typeof(string)) && (value is CYVIVEXClassList<RelationalObject>))
                {
                    return ((CYVIVEXClassList<RelationalObject>)value).Count.ToString() + " Action(s)";
                }

                return base.ConvertTo(context, culture, value, destType);
            }
        }
        /// <summary>
        /// Matches the same CYVIVEXClassList&lt;MetaClass&gt; type as MetaclassListConverter, and
        /// only the label differs. The converter attached to a property therefore decides the
        /// wording shown.
        /// </summary>
        internal class ClassificationInterfaceListConverter : System.ComponentModel.ExpandableObjectConverter
        {
            public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
            {
                if ((destType == typeof(string)) && (value is CYVIVEXClassList<MetaClass>))
                {
                    return ((CYVIVEXClassList<MetaClass>)value).Count.ToString() + " Classification(s)";
                }

                return base.ConvertTo(context, culture, value, destType);
            }
        }
        internal class MetaclassListConverter : System.ComponentModel.ExpandableObjectConverter
        {
            public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
            {
                if ((destType == typeof(string)) && (value is CYVIVEXClassList<MetaClass>))
                {
                    return ((CYVIVEXClassList<MetaClass>)value).Count.ToString() + " Metaclass(es)";
                }

                return base.ConvertTo(context, culture, value, destType);
            }
        }
        internal class BaseClassListConverter : System.ComponentModel.ExpandableObjectConverter
        {
            public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
            {
                if ((destType == typeof(string)) && (value is CYVIVEXClassList<BaseClass>))
                {
                    return ((CYVIVEXClassList<BaseClass>)value).Count.ToString() + " object(s)";
                }

                return base.ConvertTo(context, culture, value, destType);
            }
        }
        /// <summary>
        /// Shows a metaclass by its Name and applies the same scope filter as PropertyConverter to
        /// its rows.
        /// </summary>
        internal class MetaClassConverter : System.ComponentModel.ExpandableObjectConverter
        {
            /// <summary>
            /// Declaring string support makes the grid request the Name summary.
            /// </summary>
            public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType)
            {
                if (destinationType == typeof(string))
                    return true;
                return base.CanConvertTo(context, destinationType);
            }

            public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
            {
                if ((destType == typeof(string)) && (value is CYVIVEX.Kernel.MetaClass))
                {
                    return (value as CYVIVEX.Kernel.MetaClass).Name;
                }

                return base.ConvertTo(context, culture, value, destType);
            }
            public override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, object value, Attribute[] attributes)
            {
                System.ComponentModel.PropertyDescriptorCollection pdC = base.GetProperties(context, value, attributes);

                // get the scope value
                System.Collections.Generic.List<System.ComponentModel.PropertyDescriptor> filteredList = new System.Collections.Generic.List<System.ComponentModel.PropertyDescriptor>();
                PropertyScopes scope = PropertyScopes.ScopeUndefined;
                System.Reflection.PropertyInfo oInfo = context.GetType().GetProperty("OwnerGrid");
                if (oInfo != null)
                {
                    object obj = oInfo.GetValue(context, null);
                    if (obj is IUBIKScopeComponent) scope = (obj as IUBIKScopeComponent).Scope;
                }

                foreach (System.ComponentModel.PropertyDescriptor pdesc in pdC)
                {
                    if (scope == PropertyScopes.ScopeUndefined)
                        filteredList.Add(pdesc);
                    else
                    {
                        PropertyScopes propScope = PropertyScopes.ScopeUndefined;
                        // interogates Property attributes for scope
                        foreach (Attribute att in pdesc.Attributes)
                        {
                            if (att is Kernel.Attributes.PropertyScope)
                                propScope = (att as Kernel.Attributes.PropertyScope).Value;
                        }

                        // Uses the same rule as PropertyConverter: untagged rows always stay, and
                        // tagged rows stay only when they match the grid scope.
                        if (propScope != PropertyScopes.ScopeUndefined)
                        {
                            if (propScope == scope) filteredList.Add(pdesc);
                        }
                        else
                            filteredList.Add(pdesc);
                    }
                }
                return new System.ComponentModel.PropertyDescriptorCollection(filteredList.ToArray());
            }
        }
        /// <summary>
        /// Shows a metaproperty as its name and description joined by a comma and a space, so a
        /// name "Length" with description "Overall length" becomes "Length, Overall length".
        /// </summary>
        internal class MetaPropertyConverter : System.ComponentModel.ExpandableObjectConverter
        {
            public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
            {
                if ((destType == typeof(string)) && (value is CYVIVEX.Kernel.MetaProperty))
                {
                    CYVIVEX.Kernel.MetaProperty m = (CYVIVEX.Kernel.MetaProperty)value;
                    return m.Name + ", " + m.Description;
                }
                return base.ConvertTo(context, culture, value, destType);
            }
        }
        /// <summary>
        /// Shows a query item by its Name.
        /// </summary>
        internal class QueryItemConverter : System.ComponentModel.ExpandableObjectConverter
        {
            public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
            {
                if ((destType == typeof(string)) && (value is CYVIVEX.Kernel.QueryItem))
                {
                    return (value as CYVIVEX.Kernel.QueryItem).Name;
                }
                return base.ConvertTo(context, culture, value, destType);
            }
        }
        /// <summary>
        /// Shows a selective list by its Name.
        /// </summary>
        internal class SelectiveListConverter : System.ComponentModel.ExpandableObjectConverter
        {
            public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
            {
                if ((destType == typeof(string)) && (value is CYVIVEX.Kernel.SelectiveList))
                {
                    return (value as CYVIVEX.Kernel.SelectiveList).Name;
                }
                return base.ConvertTo(context, culture, value, destType);
            }
        }
        /// <summary>
        /// Uses the change log's own ToString as the summary.
        /// </summary>
        internal class PropertyValueChangeLogConverter : System.ComponentModel.ExpandableObjectConverter
        {
            public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
            {
                if ((destType == typeof(string)) && (value is CYVIVEX.Kernel.ChangeLog.PropertyValueChangeLog))
                {
                    return (value as CYVIVEX.Kernel.ChangeLog.PropertyValueChangeLog).ToString();
                }

                return base.ConvertTo(context, culture, value, destType);
            }
        }
        /// <summary>
        /// Summarises an array of change logs by its length and lists each element as its own row.
        /// </summary>
        internal class PropertyValueChangeLogListConverter : System.ComponentModel.ExpandableObjectConverter
        {
            public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
            {
                // An array of 2 entries, for example, shows "2 ChangeLog(s)".
                if ((destType == typeof(string)) && (value is CYVIVEX.Kernel.ChangeLog.PropertyValueChangeLog[]) && value.GetType().IsArray)
                {
                    return (value as CYVIVEX.Kernel.ChangeLog.PropertyValueChangeLog[]).Length.ToString() + " ChangeLog(s)";
                }

                return base.ConvertTo(context, culture, value, destType);
            }
            /// <summary>
            /// Rows are built here instead of being taken from the base converter. Each element
            /// gets a CYVIVEXListPropertyDescriptor over the array and its position, named by
            /// index, so 3 entries give rows "[0]", "[1]" and "[2]". A value that is not a
            /// change-log array gives an empty collection.
            /// </summary>
            public override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, object value, Attribute[] attributes)
            {
                base.GetProperties(context, value, attributes);

                System.Collections.Generic.List<System.ComponentModel.PropertyDescriptor> filteredList = new System.Collections.Generic.List<System.ComponentModel.PropertyDescriptor>();

                if (value is CYVIVEX.Kernel.ChangeLog.PropertyValueChangeLog[])
                {
                    // index follows the element position and must advance once per element, so
                    // that each row's name and position stay matched.
                    int index = 0;
                    foreach (CYVIVEX.Kernel.ChangeLog.PropertyValueChangeLog pValue in (value as CYVIVEX.Kernel.ChangeLog.PropertyValueChangeLog[]))
                    {
                        CYVIVEXListPropertyDescriptor UBPD = new CYVIVEXListPropertyDescriptor(value as CYVIVEX.Kernel.ChangeLog.PropertyValueChangeLog[], index, "[" + index.ToString() + "]");
                        filteredList.Add(UBPD);
                        index += 1;
                    }
                }

                return new System.ComponentModel.PropertyDescriptorCollection(filteredList.ToArray());
            }
        }
    }
}
