/*
 * Caches values made by a creator function per key, reading without a lock and writing under one
 * by swapping in a whole new dictionary.
 */
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    internal class ThreadSafeStore<TKey, TValue>
    {
        private Dictionary<TKey, TValue> _store;
        private readonly object _lock = new object();
        private readonly Func<TKey, TValue> _creator;



        public ThreadSafeStore(Func<TKey, TValue> creator)
        {
            if (creator == null)
                throw new ArgumentNullException("creator");
            _creator = creator;
        }

        public TValue Get(TKey key)
        {
            // Reads take no lock; this relies on a published dictionary never being changed
            // afterward, since each add swaps in a new one.
            if (_store == null)
            {
                return AddValue(key);
            }
            TValue value;
            if (!_store.TryGetValue(key, out value))
            {
                return AddValue(key);
            }
            return value;
        }

        private TValue AddValue(TKey key)
        {
            // The creator runs outside the lock, so two threads may both create a value for one
            // key; only the first one stored is kept and returned.
            var value = _creator(key);
            lock (_lock)
            {
                if (_store == null)
                {
                    _store = new Dictionary<TKey, TValue> { [key] = value };
                    return value;
                }

                TValue checkValue;
                if (_store.TryGetValue(key, out checkValue))
                {
                    // Something else got to it before us, return the accepted value.
                    return checkValue;
                }

                var newStore = new Dictionary<TKey, TValue>(_store) { [key] = value };
                _store = newStore;


                return value;
            }
        }
    }
}
