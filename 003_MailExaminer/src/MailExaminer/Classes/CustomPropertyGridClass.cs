/*
 * Exposes a list of CustomProperty items to property-grid consumers as if each item were a real
 * property of one object. Items go in and out through Add, Remove and the indexer. GetProperties
 * with attributes wraps each item, in list order, in a CustomPropertyDescriptor. GetPropertyOwner
 * hands back this collection as the object those descriptors act on. The other
 * ICustomTypeDescriptor members defer to TypeDescriptor's default, reflection-based answers for
 * this class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;

namespace MailExaminer.Classes
{
    /// <summary>
    /// CollectionBase supplies Count and the untyped List store. The typed members here only put
    /// CustomProperty values into it, and the casts in the indexer and in GetProperties rely on
    /// that.
    /// </summary>
    public class CustomPropertyGridClass : CollectionBase, ICustomTypeDescriptor
    {
        #region Methods
        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public void Add(CustomProperty Value)
        {
            List.Add(Value);
        }

        /// <summary>
        /// Removes only the first item whose Name matches by ordinal string equality. An unmatched
        /// or null name leaves the list unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public void Remove(string Name)
        {

            foreach (CustomProperty prop in List)
            {
                if (prop.Name == Name)
                {
                    // Breaking right after the removal is required: continuing the foreach over a
                    // list that has just changed would make the enumerator throw.
                    List.Remove(prop);
                    break;
                }
            }
        }

        /// <summary>
        /// Positional access into the underlying list, so an index outside 0 to Count-1 throws from
        /// that list.
        /// </summary>
        public CustomProperty this[int index]
        {
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get { return (CustomProperty)List[index]; }
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set { List[index] = value; }
        }


        #region ICustomTypeDescriptor interface definitions
        /// <summary>
        /// Each default-behaviour member below passes true as the noCustomTypeDesc flag, which
        /// makes TypeDescriptor ignore this class's own ICustomTypeDescriptor implementation.
        /// Passing false would route the call back into these same methods and recurse without end.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public String GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public String GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// Builds the item-backed descriptors. With three items the array has three slots, and slot
        /// i wraps this[i]. The given attribute filter is handed to each descriptor rather than
        /// applied here, and an empty collection yields an empty descriptor collection.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Create a collection object to hold property descriptors
            PropertyDescriptor[] propArray = new PropertyDescriptor[Count];

            // Iterate the custom properties and create property descriptors
            for (int i = 0; i < Count; i++)
            {
                CustomProperty cp = this[i];
                propArray[i] = new CustomPropertyDescriptor(ref cp, attributes);
            }

            // return the property descriptor collection
            return new PropertyDescriptorCollection(propArray);
        }

        /// <summary>
        /// Unlike the overload above, this one returns the class's own reflected properties rather
        /// than the stored items. A consumer that calls the parameterless form therefore does not
        /// see the custom entries.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public PropertyDescriptorCollection GetProperties()
        {
            return TypeDescriptor.GetProperties(this, true);
        }

        /// <summary>
        /// Returning the collection itself makes it the component that every descriptor from
        /// GetProperties reads and writes against.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        #endregion
        #endregion
    }
}
