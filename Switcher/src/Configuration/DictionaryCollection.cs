/*
 * Wraps a private Dictionary and sends indexer reads and writes through the virtual GetItem and
 * SetItem, from both the generic and the non-generic interface, and Clear through the virtual
 * ClearItems. A derived class can override those three to act on each of these operations. Entries
 * from all three Add entry points reach the public Add, which writes to the dictionary directly.
 * Removal, TryGetValue, ContainsKey, Contains, the key and value collections, copying and
 * enumeration all use the inner dictionary with no virtual step. The non-generic members cast
 * their object keys and values to TKey and TValue.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Switcher.Configuration
{
    /// <summary>
    /// A dictionary whose derived classes can take part in reading, writing and clearing items,
    /// the way <see cref="System.Collections.ObjectModel.Collection{T}"/> lets them for a list.
    /// Every way in, generic or not, goes through <see cref="GetItem"/>, <see cref="SetItem"/>,
    /// <see cref="ClearItems"/> and <see cref="Add(TKey, TValue)"/>.
    /// </summary>
    public class DictionaryCollection<TKey, TValue> : IDictionary<TKey, TValue>, IDictionary
    {
        /// <summary>
        /// The only storage; every member reads or writes it, either directly or through the
        /// virtual methods below.
        /// </summary>
        private readonly Dictionary<TKey, TValue> _items = new Dictionary<TKey, TValue>();

        /// <summary>
        /// Gets or sets the value stored under the specified key.
        /// </summary>
        public TValue this[TKey key]
        {
            // A missing key raises whatever GetItem raises; the base GetItem uses the dictionary
            // indexer, which throws KeyNotFoundException.
            get { return GetItem(key); }
            set { SetItem(key, value); }
        }

        public ICollection<TKey> Keys
        {
            // A live view of the inner dictionary, so it reflects later adds and removes.
            get { return _items.Keys; }
        }

        public ICollection<TValue> Values
        {
            get { return _items.Values; }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public void Add(TKey key, TValue value)
        {
            // Goes to the dictionary directly, not through SetItem, so a duplicate key throws
            // ArgumentException instead of replacing the value.
            _items.Add(key, value);
        }

        public bool ContainsKey(TKey key)
        {
            return _items.ContainsKey(key);
        }

        public bool Remove(TKey key)
        {
            // Removal calls no virtual method, so a derived class has no hook for it.
            return _items.Remove(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _items.TryGetValue(key, out value);
        }

        public void Clear()
        {
            // Routed through the virtual ClearItems so a derived class can act on clearing.
            ClearItems();
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // Changing the collection while enumerating invalidates this enumerator.
            return _items.GetEnumerator();
        }

        /// <summary>
        /// Removes every item.
        /// </summary>
        protected virtual void ClearItems()
        {
            _items.Clear();
        }

        /// <summary>
        /// Returns the value stored under the specified key.
        /// </summary>
        protected virtual TValue GetItem(TKey key)
        {
            return _items[key];
        }

        /// <summary>
        /// Stores the value under the specified key, replacing any value stored there.
        /// </summary>
        protected virtual void SetItem(TKey key, TValue value)
        {
            // Adds the key when absent and replaces the value when present, where Add throws on an
            // existing key.
            _items[key] = value;
        }

        #region ICollection<KeyValuePair<TKey, TValue>>

        bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly
        {
            get { return false; }
        }

        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
        {
            // Matches both key and value, so a pair with a stored key but another value gives
            // false.
            return ((ICollection<KeyValuePair<TKey, TValue>>)_items).Contains(item);
        }

        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<TKey, TValue>>)_items).CopyTo(array, arrayIndex);
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            // Removes only when the stored value equals the pair's value, and does not go through
            // Remove(TKey).
            return ((ICollection<KeyValuePair<TKey, TValue>>)_items).Remove(item);
        }

        #endregion

        #region IDictionary

        object IDictionary.this[object key]
        {
            // A key of another type throws InvalidCastException here, while Contains and Remove
            // below return false or do nothing for it.
            get { return this[(TKey)key]; }
            // After both casts the write passes through the generic indexer and so through
            // SetItem.
            set { this[(TKey)key] = (TValue)value; }
        }

        ICollection IDictionary.Keys
        {
            get { return _items.Keys; }
        }

        ICollection IDictionary.Values
        {
            get { return _items.Values; }
        }

        bool IDictionary.IsFixedSize
        {
            get { return false; }
        }

        bool IDictionary.IsReadOnly
        {
            get { return false; }
        }

        void IDictionary.Add(object key, object value)
        {
            // Both casts run before Add, so a wrong key or value type throws before anything is
            // stored.
            Add((TKey)key, (TValue)value);
        }

        bool IDictionary.Contains(object key)
        {
            // The type test runs first, so a key of another type, or null, gives false rather than
            // a cast failure.
            return key is TKey && ContainsKey((TKey)key);
        }

        IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            // Yields DictionaryEntry items, while the generic enumerator yields KeyValuePair
            // items.
            return ((IDictionary)_items).GetEnumerator();
        }

        void IDictionary.Remove(object key)
        {
            // Keys of another type are ignored without an error.
            if (key is TKey)
            {
                Remove((TKey)key);
            }
        }

        #endregion

        #region ICollection

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            get { return ((ICollection)_items).SyncRoot; }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)_items).CopyTo(array, index);
        }

        #endregion

        #region IEnumerable

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Non-generic enumeration reuses the generic enumerator.
            return GetEnumerator();
        }

        #endregion
    }
}
