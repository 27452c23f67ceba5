// Stands in for CSLA .NET's Csla.NameValueListBase<K, V>, written from the calls this product makes.
using System;
using Csla.Core;

namespace Csla
{
    /// <summary>
    /// Read-only list of key/value pairs.
    /// </summary>
    [Serializable]
    public abstract class NameValueListBase<K, V> : ReadOnlyBindingList<NameValueListBase<K, V>.NameValuePair>
    {
        [Serializable]
        public class NameValuePair
        {
            private K mKey;
            private V mValue;

            public NameValuePair(K key, V value)
            {
                mKey = key;
                mValue = value;
            }

            public K Key
            {
                get { return mKey; }
            }

            public V Value
            {
                get { return mValue; }
            }

            public override string ToString()
            {
                return mValue == null ? string.Empty : mValue.ToString();
            }
        }
    }
}
