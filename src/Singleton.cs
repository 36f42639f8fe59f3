/*
 * Lazily creates one instance of T with its parameterless constructor the first time instance is
 * read and returns that same object afterward.
 */
using UnityEngine;

/// <summary>
/// Non thread safe 
/// </summary>
public class Singleton<T> where T : class, new()
{
    /// <summary>
    /// Lock object shared by every read of instance for this T.
    /// </summary>
    static object _syncobj = new object();

    static volatile T m_instance = null;
    public static T instance
    {
        get
        {
            // Once the field is set, reads skip the lock and return the stored object.
            if (m_instance == null)
            {
                lock (_syncobj)
                {
                    // Creation happens inside the lock, with no second null check before it.
                    m_instance = new T();
                }
            }
            return m_instance;
        }
    }
}
