using UnityEngine;

/// <summary>
/// A singleton on an object of its own, made on the first read, that outlives scene loads.
/// </summary>
public class Immortal<T> : MonoBehaviour where T : MonoBehaviour, new()
{
	static T m_instance;

	public static T instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject obj = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(obj);
				m_instance = obj.AddComponent<T>();
			}
			return m_instance;
		}
	}
}
