/*
 * Queue of values that can also be found by key: dict maps keys to values, list keeps their order,
 * and Next takes the front value out of both. Values are matched with Equals, which
 * SingleDownloader overrides to compare Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace jalriNor.Net
{
    /// <summary>
    /// 一个结合了Dictionary和List的数据结构
    /// </summary>
    public class DictionaryAndList<TKey, TValue>
    {
        Dictionary<TKey, TValue> dict;
        List<TValue> list;

        public DictionaryAndList()
        {
            dict = new Dictionary<TKey, TValue>();
            list = new List<TValue>();
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return dict.TryGetValue(key, out value);
        }

        public void Add(TKey key, TValue value)
        {
            // A value already in list is skipped without adding its key, and a new value under an
            // existing key makes dict.Add throw.
            if (!list.Contains(value))
            {
                dict.Add(key, value);
                list.Add(value);
            }
        }

        public void Insert(int index, TKey key, TValue value)
        {
            dict.Add(key, value);
            list.Insert(index, value);
        }

        public void Remove(TKey key)
        {
            TValue value = default(TValue);
            if (dict.TryGetValue(key, out value))
            {
                dict.Remove(key);
                list.Remove(value);
            }
        }

        public TValue Next
        {
            get
            {
                if (list.Count > 0)
                {
                    TValue value = list[0];
					list.Remove(value);                    
					// The key is found by scanning dict for the first entry whose value equals the
					// front one; on an empty list Next returns default.
					KeyValuePair<TKey, TValue> keyValue = dict.First((kvp) => { return kvp.Value.Equals(value); });
                    dict.Remove(keyValue.Key);
                    return value;
                }
                return default(TValue);
            }
        }

        public int Count
        {
            get { return list.Count; }
        }
    }
}
