using UnityEngine;

/// <summary>
/// Base of every manager and plugin. Instance is the live component of type T; when there is none, a
/// GameObject named after the type is made with the component and kept across scenes. The name matters:
/// the native side sends its callbacks to objects such as "OGNativeAlert" by name. A destroyed instance
/// is replaced at the next access.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_instance;

	public static T Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = (T) FindObjectOfType(typeof(T));

				if (m_instance == null)
				{
					GameObject singleton = new GameObject(typeof(T).Name);
					m_instance = singleton.AddComponent<T>();
					DontDestroyOnLoad(singleton);
				}
			}

			return m_instance;
		}
	}
}
