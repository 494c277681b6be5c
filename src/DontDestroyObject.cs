/*
 * Keeps one persistent object per m_instanceID across scene loads; the static list outlives
 * scenes, so later duplicates destroy themselves.
 */
using System.Collections.Generic;
using UnityEngine;

public class DontDestroyObject : MonoBehaviour
{
	public int m_instanceID;
	static private List<int> m_instantiatedID = new List<int>();

	void Awake ()
	{
		if (!m_instantiatedID.Contains(m_instanceID))
		{
			m_instantiatedID.Add(m_instanceID);
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
