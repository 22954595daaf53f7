/*
 * Keeps entries in a linked list ordered from most to least recently used, with a dictionary from
 * key to list node for direct access. TryGet and Set move an entry to the front, and Set evicts
 * from the back when full.
 */
using System.Collections.Generic;

namespace LruPromotion
{
    /// <summary>
    /// Map of at most capacity entries; adding to a full cache drops the least recently used one.
    /// </summary>
    public class LRUCache<TKey, TValue>
    {
        private readonly int capacity;
        private readonly Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>> map = new Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>>();
        private readonly LinkedList<KeyValuePair<TKey, TValue>> order = new LinkedList<KeyValuePair<TKey, TValue>>();

        public LRUCache(int capacity)
        {
            this.capacity = capacity;
        }

        /// <summary>
        /// Unlike TryGet, this does not count as a use and leaves the order alone.
        /// </summary>
        public bool ContainsKey(TKey key)
        {
            return map.ContainsKey(key);
        }

        public bool TryGet(TKey key, out TValue value)
        {
            LinkedListNode<KeyValuePair<TKey, TValue>> node;
            if (!map.TryGetValue(key, out node))
            {
                value = default(TValue);
                return false;
            }
            // The hit moves to the front as the most recently used entry.
            order.Remove(node);
            order.AddFirst(node);
            value = node.Value.Value;
            return true;
        }

        public void Set(TKey key, TValue value)
        {
            LinkedListNode<KeyValuePair<TKey, TValue>> node;
            if (map.TryGetValue(key, out node))
            {
                // Replacing an existing key keeps the count unchanged, so nothing is evicted.
                order.Remove(node);
            }
            else if (map.Count >= capacity)
            {
                // The last node is the least recently used. With capacity 2, Set a, Set b, TryGet
                // a, Set c drops b.
                map.Remove(order.Last.Value.Key);
                order.RemoveLast();
            }
            map[key] = order.AddFirst(new KeyValuePair<TKey, TValue>(key, value));
        }
    }
}
