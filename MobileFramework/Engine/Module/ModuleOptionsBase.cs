/*
 * Option store shared by module options: a list of flag keys, a map of named values and one custom
 * object. Flags are added without duplicates and can be checked or removed. Map values are read
 * with a cast and a default, and a default that is not null is stored on a miss.
 */
using System;
using System.Collections.Generic;

namespace MobileFramework.Engine.Module
{
    public abstract class ModuleOptionsBase
    {
        public ModuleOptionsBase() : base()
        {
            this.optionsKeys = new List<String>();
            this.optionsMap = new Dictionary<String, Object>();
        }
        private List<String> optionsKeys;
        private Dictionary<String, Object> optionsMap;
        private Object optionsCustom;

        /// <summary>
        /// Write-only; read it back through GetCustom&lt;T&gt;.
        /// </summary>
        public Object Custom
        {
            set { this.optionsCustom = value; }
        }
        public T GetCustom<T>()
        {
            // A wrong type throws InvalidCastException; an unset value gives null for reference
            // types and throws for value types.
            return (T)optionsCustom;
        }
        public Boolean ContainKey(String key)
        {
            return this.optionsKeys.Contains(key);
        }
        /// <summary>
        /// Duplicates are ignored, so the list behaves as a set.
        /// </summary>
        public void AddKey(String key)
        {
            if (!this.optionsKeys.Contains(key))
            {
                this.optionsKeys.Add(key);
            }
        }
        public void RemoveKey(String key)
        {
            if (this.optionsKeys.Contains(key))
            {
                this.optionsKeys.Remove(key);
            }
        }
        public T GetMapValue<T>(string key, T defaultValue = default(T))
        {
            try
            {
                // A missing key or a wrong type throws, and the catch falls back to the default.
                return (T)optionsMap[key];
            }
            catch (Exception)
            {
                // A non-null default is stored, so the first default wins: GetMapValue("n", 5) on
                // an empty map stores 5, and a later GetMapValue("n", 9) returns 5.
                if (defaultValue != null)
                {
                    optionsMap[key] = defaultValue;
                }
                return defaultValue;
            }
        }
        /// <summary>
        /// Adds or overwrites the value.
        /// </summary>
        public void AddMapValue(String key, Object value)
        {
            if (this.optionsMap.ContainsKey(key))
            {
                this.optionsMap[key] = value;
            }
            else
            {
                this.optionsMap.Add(key, value);
            }
        }
    }
}
