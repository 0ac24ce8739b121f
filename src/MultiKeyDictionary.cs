/*
 * Maps a first key to an inner dictionary keyed by a second key.
 */
using System.Collections.Generic;
public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    /// <summary>
    /// Reading an absent outer key adds an empty inner dictionary and returns it, so the lookup
    /// never throws but does grow the map.
    /// </summary>
    new public Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!this.ContainsKey(key))
                this.Add(key, new Dictionary<T2, T3>());

            Dictionary<T2, T3> result;
            this.TryGetValue(key, out result);
            return result;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> result;
        this.TryGetValue(key1, out result);

        if (result == null)
            return false;

        return result.ContainsKey(key2);
    }
}
