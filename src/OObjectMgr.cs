using UnityEngine;
using System.Collections.Generic;

// OObjectMgr script
// Pools of copies of Resources prefabs, made once and handed out in turn
public class OObjectMgr : Singleton<OObjectMgr>
{
	// -> VARIABLES

	private Dictionary<string, List<GameObject>> m_pools = new Dictionary<string, List<GameObject>>();
	private Dictionary<string, int> m_nextIndex = new Dictionary<string, int>();

	// -> METHODS

	/// <summary>
	/// Makes count copies of the Resources prefab under parent, inactive.
	/// </summary>
	public void AddNewObject(string prefabName, int count, GameObject parent)
	{
		GameObject prefab = Resources.Load(prefabName) as GameObject;

		if (!m_pools.ContainsKey(prefabName))
		{
			m_pools[prefabName] = new List<GameObject>();
			m_nextIndex[prefabName] = 0;
		}

		for (int i = 0; i < count; i++)
		{
			GameObject obj = Instantiate(prefab);
			obj.name = prefabName;
			obj.transform.SetParent(parent.transform, false);
			obj.SetActive(false);
			m_pools[prefabName].Add(obj);
		}
	}

	/// <summary>
	/// Activates the next copy of the pool in turn at that local position; when all are out, the oldest
	/// is handed out again.
	/// </summary>
	public GameObject Spawn2D(string prefabName, Vector2 position)
	{
		List<GameObject> pool = m_pools[prefabName];
		GameObject obj = pool[m_nextIndex[prefabName]];
		m_nextIndex[prefabName] = (m_nextIndex[prefabName] + 1) % pool.Count;

		obj.SetActive(true);
		obj.transform.localPosition = new Vector3(position.x, position.y, obj.transform.localPosition.z);
		return obj;
	}

	public void ResetAll()
	{
		foreach (List<GameObject> pool in m_pools.Values)
		{
			foreach (GameObject obj in pool)
			{
				obj.SetActive(false);
			}
		}
	}
}
