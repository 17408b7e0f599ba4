// Replacement for the object-pool script, written from its callers: a pool of inactive copies for
// each template that asked for one.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPoolExtensions {
	static Dictionary<Component, List<Component>> pools = new Dictionary<Component, List<Component>>();
	static Dictionary<Component, Component> templates = new Dictionary<Component, Component>();

	/// <summary>Registers a pool for the template; again is a no-op.</summary>
	public static void CreatePool<T>(this T prefab) where T : Component {
		if (!pools.ContainsKey(prefab)) pools[prefab] = new List<Component>();
	}

	/// <summary>
	/// Takes an inactive copy from the template's pool, or makes one, at the position, active. A
	/// template with no pool is copied each time.
	/// </summary>
	public static T Spawn<T>(this T prefab, Vector3 position) where T : Component {
		List<Component> pool;
		if (!pools.TryGetValue(prefab, out pool)) return Object.Instantiate(prefab, position);
		if (pool.Count == 0) {
			T copy = Object.Instantiate(prefab, position);
			templates[copy] = prefab;
			return copy;
		}
		T obj = (T)pool[pool.Count - 1];
		pool.RemoveAt(pool.Count - 1);
		obj.transform.position = position;
		obj.gameObject.SetActive(true);
		return obj;
	}

	/// <summary>Puts a pooled copy back, inactive; anything else is destroyed.</summary>
	public static void Recycle<T>(this T obj) where T : Component {
		Component prefab;
		if (templates.TryGetValue(obj, out prefab)) {
			obj.gameObject.SetActive(false);
			pools[prefab].Add(obj);
		} else {
			Object.Destroy(obj.gameObject);
		}
	}
}
