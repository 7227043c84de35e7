/*
 * An abstract dictionary that adds lookup with a fallback value and a value-to-key view built on
 * first request.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace MobileFramework.Utility
{
    public abstract class ReversableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        private Dictionary<TValue, TKey> reversed;

        public ReversableDictionary()
        {
        }

        public TValue Decode(TKey key, TValue notFound)
        {
            TValue value;
            // A null key throws from TryGetValue rather than returning notFound.
            if (!this.TryGetValue(key, out value))
            {
                return notFound;
            }
            return value;
        }

        public Dictionary<TValue, TKey> ReversedDictionary
        {
            get
            {
                // Built once and cached, so pairs added after the first read are not reflected.
                // When several keys share a value, only the first one enumerated is kept.
                if (reversed == null)
                {
                    reversed = new Dictionary<TValue, TKey>();
                    foreach(var kvp in this)
                    {
                        if (!reversed.ContainsKey(kvp.Value))
                        {
                            reversed.Add(kvp.Value, kvp.Key);
                        }
                    }
                }
                return reversed;
            }
        }
    }
}
