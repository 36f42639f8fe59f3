using UnityEngine;

/// <summary>
/// The scene's one T, found on the first read and kept, so it stays reachable after its object is
/// deactivated. A destroyed instance is looked up again.
/// </summary>
public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T m_instance;

	public static T instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType<T>();
			}
			return m_instance;
		}
	}
}
