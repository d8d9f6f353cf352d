/*
 * Wraps a private List as an IList that is also its own ICustomTypeDescriptor, so data binding
 * sees each element as a property. AddRange, AddUnique, AddRangeUnique, RemoveAll and the indexer
 * setter call the virtual Add, Insert, RemoveAt, Remove and Contains rather than the inner list,
 * so an override sees these changes too. Reads such as Find, FindAll, Exists, FindIndex, GetRange
 * and the enumerator go straight to the inner list.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using CYVIVEX.Format;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Every mutating member is virtual so subclasses such as CYVIVEXClassList can keep side indexes
    /// in step.
    /// </summary>
    public class CYVIVEXList<GenType> : IList<GenType>, ICustomTypeDescriptor
    {
        /// <summary>
        /// Backing store; every public member reads or changes it, either directly or through the
        /// virtual members.
        /// </summary>
        private List<GenType> content = new List<GenType>();
        public virtual int Count { get { return content.Count; } }
        public virtual bool IsReadOnly { get { return false; } }

        /// <summary>
        /// Reading throws ArgumentOutOfRangeException for an index outside 0..Count-1, as List
        /// does; writing goes through Replace.
        /// </summary>
        public virtual GenType this[int index]
        {
            get { return content[index]; }
            set { Replace(index, value); }
        }

        /// <summary>
        /// Setting by index goes through the overridable RemoveAt and Insert so subclasses see the
        /// change; with CYVIVEXClassList a null value removes the old item and inserts nothing.
        /// </summary>
        private void Replace(int index, GenType value)
        {
            // Because RemoveAt runs first, the index must already exist, so the setter cannot
            // append at position Count.
            RemoveAt(index);
            Insert(index, value);
        }

        public virtual int IndexOf(GenType item)
        {
            return content.IndexOf(item);
        }

        public virtual void Insert(int index, GenType item)
        {
            content.Insert(index, item);
        }

        public virtual void RemoveAt(int index)
        {
            content.RemoveAt(index);
        }

        public virtual void Add(GenType item)
        {
            content.Add(item);
        }

        /// <summary>
        /// Calls the virtual Add once per item, so a subclass's null check or UID index applies to
        /// every element of the range.
        /// </summary>
        public virtual void AddRange(IEnumerable<GenType> items)
        {
            foreach (GenType item in items)
            {
                this.Add(item);
            }
        }

        public virtual void Clear()
        {
            content.Clear();
        }

        /// <summary>
        /// Default equality of the element type; CYVIVEXClassList replaces this with a UID lookup.
        /// </summary>
        public virtual bool Contains(GenType item)
        {
            return content.Contains(item);
        }

        public virtual void CopyTo(GenType[] array, int arrayIndex)
        {
            content.CopyTo(array, arrayIndex);
        }

        public virtual void CopyTo(GenType[] array)
        {
            content.CopyTo(array);
        }

        public virtual bool Remove(GenType item)
        {
            return content.Remove(item);
        }

        /// <summary>
        /// Hands out the inner list's enumerator, so changing the list during a foreach throws
        /// InvalidOperationException.
        /// </summary>
        public virtual IEnumerator<GenType> GetEnumerator()
        {
            return content.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public virtual void ForEach(System.Action<GenType> a)
        {
            content.ForEach(a);
        }

        /// <summary>
        /// Arbeitet wie das LINQ-Statement "Skip(index).Take(count)" gibt aber kein IEnumerable<BaseClass> sondern eine Liste zurück.
        /// Hinweis: Wenn die Zeiten der vielen Transformationen zwischen IEnumerable <-> CYVIVEXList irgendwann mal nicht mehr schön sind
        /// kann man sie durch dieses statement ersetzen.
        /// Siehe auch Contexttools.CreateTransactionDocument als Beispiel für die Ersetzung
        /// </summary>
        /// <param name="index">der Startindex</param>
        /// <param name="count">Die max Anzahl an weiter zurückzugebenden Elemente</param>
        /// <returns></returns>
        public virtual List<GenType> GetRange(int index, int count)
        {
            // The count is clamped to the elements left after index: with 10 elements, GetRange(8,
            // 5) returns the 2 elements at 8 and 9. The result is a new list, not a view.
            return content.GetRange(index, Math.Min(count, content.Count - index));
        }

        public virtual void Sort()
        {
            content.Sort();
        }

        public virtual void Sort(Comparison<GenType> comparison)
        {
            content.Sort(comparison);
        }

        public virtual void Sort(IComparer<GenType> comparer)
        {
            content.Sort(comparer);
        }

        /// <summary>
        /// Find, FindAll, Exists and FindIndex search the inner list directly in its current order,
        /// without going through any subclass lookup.
        /// </summary>
        public virtual GenType Find(Predicate<GenType> predicate)
        {
            return content.Find(predicate);
        }

        public virtual List<GenType> FindAll(Predicate<GenType> predicate)
        {
            return content.FindAll(predicate);
        }

        public virtual int RemoveAll(Predicate<GenType> predicate)
        {
            int retVal = 0;
            // Matches are gathered first so the scan is not disturbed by removal. Each one then
            // goes through the virtual Remove, which keeps subclass indexes in step. Only removals
            // that succeed are counted.
            List<GenType> found = FindAll(predicate);
            foreach (GenType type in found)
            {
                if(this.Remove(type))
                {
                    retVal++;
                }
            }

            return retVal;
        }

        public bool Exists(Predicate<GenType> predicate)
        {
            return content.Exists(predicate);
        }

        public int FindIndex(Predicate<GenType> predicate)
        {
            return content.FindIndex(predicate);
        }

        /// <summary>
        /// Returns a shallow copy, so adding to or removing from it leaves this list unchanged.
        /// </summary>
        public List<GenType> GetList()
        {
            return new List<GenType>(content);
        }

	
        /// <summary>
        /// Behaves like Add(...). The behavior, when the object is already in the datastructure, is different. 
        /// The object is not inserted in the datastructure when the uid of it is already there.
        /// </summary>
        /// <param name="newItem"></param>
        /// <returns></returns>
        public virtual bool AddUnique(GenType newItem)
        {
            if (!Contains(newItem))
            {
                Add(newItem);
                return true;
            }
            return false;
        }

        public virtual bool AddRangeUnique(IEnumerable<GenType> newItems)
        {
            return AddRangeUnique(newItems, false);
        }

        /// <summary>
        /// Keeps adding after a duplicate. With expectDuplicates false, any duplicate makes the
        /// result false and writes a debug line, by Name and UID for a BaseClass. With true,
        /// duplicates are skipped silently. A null sequence adds nothing and returns true.
        /// </summary>
        public virtual bool AddRangeUnique(IEnumerable<GenType> newItems, bool expectDuplicates)
        {
            bool success = true;
            if (newItems != null)
            {
                foreach (GenType item in newItems)
                {
                    // Viewed as object so it can be tested for BaseClass whatever GenType is.
                    object obji = item;
                    if (!AddUnique((GenType)obji))
                    {
                        if (!expectDuplicates)
                        {
                            success = false;
                            if (obji is BaseClass baseClass_obj)
                            {
                                CYVIVEXKernel.LogDebugOutput(System.Reflection.MethodBase.GetCurrentMethod(), -1, "Duplicate item: " + baseClass_obj.Name + " " + baseClass_obj.UID.ToString(), this);
                            }
                            else
                            {
                                CYVIVEXKernel.LogDebugOutput(System.Reflection.MethodBase.GetCurrentMethod(), -1, "Duplicate item: " + obji.ToString(), this);
                            }
                        }
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// These descriptor members pass true for noCustomTypeDesc, so TypeDescriptor reads the
        /// type's own metadata instead of calling back into this implementation.
        /// </summary>
        public virtual String GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public virtual AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public virtual String GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public virtual TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public virtual EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public virtual PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public virtual object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public virtual EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public virtual EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// Every element descriptor is owned by the list itself.
        /// </summary>
        public virtual object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        /// <summary>
        /// The attribute filter is ignored; the result equals GetProperties().
        /// </summary>
        public virtual PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetProperties();
        }

        /// <summary>
        /// Yields one CYVIVEXListPropertyDescriptor per element. For three items that is positions
        /// 0, 1 and 2, each built from an array of all elements as they stand at that moment.
        /// </summary>
        public virtual PropertyDescriptorCollection GetProperties()
        {
            PropertyDescriptorCollection propertyDescriptorCollection = new PropertyDescriptorCollection(null);
            for (int i = 0; i < this.Count; i++)
            {
                List<object> pdList = new List<object>();
                // The element array is rebuilt for each position, so every descriptor gets its own
                // array.
                foreach (GenType item in this)
                {
                    pdList.Add(item);
                }

                CYVIVEXListPropertyDescriptor newPd = new CYVIVEXListPropertyDescriptor(pdList.ToArray(), i);
                propertyDescriptorCollection.Add(newPd);
            }
            return propertyDescriptorCollection;
        }
    }

}
