/*
 * Backs bindable properties with a dictionary keyed by the calling member's name, and tracks
 * whether any value changed since the last flush. Getters create the entry with a default on first
 * read. SetAndDirty compares against the stored value before replacing it, and the picker
 * overloads also push the index onto the picker. CheckDirty only ever sets the flag; Dirty(false)
 * and FlushDirty clear it.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using MobileFramework.Forms.Utility.Pickers;

namespace Module.Utility
{
    public class BindingContainer
    {
        readonly Dictionary<string, object> stock;

        public bool IsDirty
        {
            get;
            private set;
        }

        public BindingContainer()
        {
            stock = new Dictionary<string, object>();

            IsDirty = false;
        }

        /// <summary>
        /// CallerMemberName supplies the property name when called from a property accessor, so a
        /// setter stores under its own property's name.
        /// </summary>
        public void Set<T>(T value, [CallerMemberName] string propertyName = "")
        {
            if (stock.ContainsKey(propertyName))
            {
                stock.Remove(propertyName);
            }

            stock.Add(propertyName, value);
        }

        public void Set<TSource>(PickerSupportBase<TSource> picker, int value, [CallerMemberName] string propertyName = "")
        {
            picker.AttributeSelectedIndex = value;
            Set(value, propertyName);
        }

        public void SetAndDirty<T>(T value, [CallerMemberName] string propertyName = "")
        {
            // Reading first stores a default when the key is absent, so a first SetAndDirty of 0
            // into an int property compares 0 with 0 and stays clean.
            CheckDirty(Get<T>(propertyName), value);
            Set(value, propertyName);
        }

        public void SetAndDirty<TSource>(PickerSupportBase<TSource> picker, int value, [CallerMemberName] string propertyName = "")
        {
            picker.AttributeSelectedIndex = value;
            SetAndDirty(value, propertyName);
        }

        public T Get<T>([CallerMemberName] string propertyName = "")
        {
            object value;
            stock.TryGetValue(propertyName, out value);

            // A stored null counts as missing, so e.g. Get<int>() on an absent key stores and
            // returns 0; a stored value of another type makes the cast throw.
            if (value == null)
            {
                value = default(T);
                Set(value, propertyName);
            }

            return (T)value;
        }

        public T Get<T>(T defaultValue, [CallerMemberName] string propertyName = "")
        {
            object value;
            stock.TryGetValue(propertyName, out value);

            if (value == null)
            {
                value = defaultValue;
                Set(value, propertyName);
            }

            return (T)value;
        }

        public void CheckDirty<T>(T oldvalue, T value)
        {
            if (oldvalue == null && value == null)
            {
                // No change
                return;
            }
            else if (oldvalue == null && value != null)
            {
                IsDirty = true;
            }
            else if (oldvalue != null && value == null)
            {
                IsDirty = true;
            }
            else if (!value.Equals(oldvalue))
            {
                IsDirty = true; // Noticed a change
            }
        }

        public void Dirty(bool value = true)
        {
            IsDirty = value;
        }

        public void FlushDirty()
        {
            IsDirty = false;
        }
    }
}
