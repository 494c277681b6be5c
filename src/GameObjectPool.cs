/*
 * Recycles copies of a prefab through two parallel lists, one holding each copy and one marking
 * whether its slot is free, kept in step by index. Instantiate reuses the first free slot or
 * creates a new copy, FreeObject and FreeAll deactivate copies and mark them free, and Clear
 * destroys every copy.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectPool {

	public GameObjectPool(GameObject prefab) : this(0, prefab, null) { }

	public GameObjectPool(int capacity, GameObject prefab, Transform parent) {
		Prefab = prefab;
		m_parent = parent;
		for (int i = 0; i < capacity; i++) {
			GameObject obj = Object.Instantiate(Prefab, m_parent);
			obj.SetActive(false);
			m_objs.Add(obj);
			m_freeSlots.Add(true);
		}
	}

	public GameObject Prefab {
		get;
		set;
	}

	public GameObject Instantiate() {
		// The first free slot wins, so lower indices are reused first.
		int index = m_freeSlots.IndexOf(true);
		if (index < 0) {
			GameObject obj = Object.Instantiate(Prefab, m_parent);
			m_objs.Add(obj);
			m_freeSlots.Add(false);
			return obj;
		} else {
			// A reused copy takes the prefab's own active flag, as a fresh copy would.
			m_objs[index].SetActive(Prefab.activeSelf);
			m_freeSlots[index] = false;
			return m_objs[index];
		}
	}

	public void FreeObject(GameObject obj) {
		// An object not in this pool gives -1, so the next line throws
		// ArgumentOutOfRangeException.
		int index = m_objs.IndexOf(obj);
		m_freeSlots[index] = true;
		obj.SetActive(false);
	}

	public void FreeAll() {
		for(int i = 0; i < m_freeSlots.Count; ++i) {
			// Destroyed copies test false in Unity, so they are skipped and their slot stays taken.
			if(m_objs[i]) {
				m_objs[i].SetActive(false);
				m_freeSlots[i] = true;
			}
		}
	}

	public void Clear() {
		foreach(GameObject o in m_objs) {
			Object.Destroy(o);
		}
		// Both lists are cleared together so their indices stay aligned.
		m_objs.Clear();
		m_freeSlots.Clear();
	}

	private Transform m_parent;
	private List<GameObject> m_objs = new List<GameObject>();
	private List<bool> m_freeSlots = new List<bool>();
}
