/*
 * Registry that maps keys to objects over a Dictionary. Find returns null for a missing key
 * instead of throwing, and RefineNull removes entries whose value is null.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPoolDictionary<T, K> where K : class{

    protected Dictionary<T, K> dictObject = new Dictionary<T, K>();

    public int Count
    {
        get
        {
            return dictObject.Count;
        }
    }

    public Dictionary<T, K>.ValueCollection Values
    {
        get
        {
            return dictObject.Values;
        }
    }

    public void Add(T _key, K _object)
    {
        // Indexer assignment, so adding an existing key replaces its object instead of throwing.
        dictObject[_key] = _object;
    }

    public void Remove(T _key)
    {    
        // Removing a missing key does nothing.
        dictObject.Remove(_key);
    }

    /// <summary>
    /// Returns the stored object, or null when the key is absent.
    /// </summary>
    public K Find(T _key)
    {
        K retVal = null;
        if (dictObject.TryGetValue(_key, out retVal) == true)
            return retVal;
        else
            return null;
    }

    public bool Contains(T _key)
    {
        return dictObject.ContainsKey(_key);
    }

    /// <summary>
    /// Linear scan over all values.
    /// </summary>
    public bool ContainsObject(K _object)
    {
        return dictObject.ContainsValue(_object);
    }

    /// <summary>
    /// Collects keys first, because removing entries while enumerating Keys would throw.
    /// </summary>
    public void RefineNull()
    {
        List<T> removeList = new List<T>();
        foreach (var key in dictObject.Keys)
        {
            if (dictObject[key] == null)
                removeList.Add(key);
        }

        for (int i = 0; i < removeList.Count; i++)
            dictObject.Remove(removeList[i]);       
    }


}
