/*
 * Static helpers that walk a Unity transform hierarchy recursively to toggle activity, rendering,
 * colliders and layers, to find objects by tag, layer or name, to destroy objects, and to call
 * methods by name through reflection. The tree walks visit a node before its children, depth
 * first, and the single-result finders return the first match in that order. The message helpers
 * differ in reach: sendMessage calls at most one component, dispatchMessage calls every matching
 * component on one object and stops at a false result, and the ToChildren and ToParents variants
 * repeat dispatchMessage along the tree. Most MonoBehaviour and Transform overloads only forward
 * to another overload.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class GOUtil
{
	public static void active(GameObject self, bool v)
	{
		self.active = v;
		foreach (Transform i in self.transform)
		{
			active(i, v);
		}
	}

	public static void active(Transform self, bool v)
	{
		self.gameObject.active = v;

		foreach (Transform i in self)
		{
			active(i, v);
		}
	}

    public static void active(MonoBehaviour self, bool v)
    {
        self.gameObject.active = v;

        foreach (Transform i in self.transform)
        {
            active(i, v);
        }
    }

	/// <summary>
	/// 启用或禁用组件
	/// </summary>
	public static void enabled(Behaviour behaviour,bool v)
	{
		// GetComponentsInChildren includes components on this object itself and, by default, skips
		// inactive GameObjects, so components in inactive branches keep their state.
		Behaviour[] behaviours=behaviour.GetComponentsInChildren<Behaviour>();
		foreach (Behaviour b in behaviours)
		{
			b.enabled=v;
		}
	}
    /// <summary>
    /// 改变渲染控件状态
    /// </summary>
    public static void visible(Behaviour behaviour, bool v)
    {
        // Hides by disabling Renderers and Colliders on this object and its active descendants;
        // unlike the GameObject overload, the objects stay active and their scripts keep running.
        Renderer[] renderers = behaviour.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers)
        {
            r.enabled = v;
        }
        Collider[] colliders = behaviour.GetComponentsInChildren<Collider>();
        foreach (Collider c in colliders)
        {
            c.enabled = v;
        }

    }

	/// <summary>
	/// 改变渲染控件状态
	/// </summary>
	public static void visible(Transform self, bool v)
	{
		Renderer[] renderers = self.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in renderers)
		{
			r.enabled = v;
		}
		Collider[] colliders = self.GetComponentsInChildren<Collider>();
		foreach (Collider c in colliders)
		{
			c.enabled = v;
		}

	}

	public static void visible(GameObject self, bool v)
	{
		// Uses SetActive instead of component flags, does nothing for a null object, and skips the
		// call when the state already matches.
		if (self != null && self.activeSelf != v)
		{
			self.SetActive(v);
		}
	}

	public static void visibleWithOutCollider(Behaviour behaviour, bool v)
    {
        // Only Renderers change, so Colliders keep receiving hits while the object is invisible.
        Renderer[] renderers = behaviour.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers)
        {
            r.enabled = v;
        }
    }

	public static void visibleWithOutCollider(Transform self, bool v)
	{
		Renderer[] renderers = self.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in renderers)
		{
			r.enabled = v;
		}
	}

	public static void setLayer(Transform self, int layer)
    {
        self.gameObject.layer = layer;
        foreach (Transform i in self)
        {
            setLayer(i, layer);
        }
    }

	/// <summary>
	/// 运行同层次结点的方法,无返回值
	/// </summary>
	public static void invoke(object self, string fun, params object[] values)
	{
		// Looks up an instance method of any visibility on the runtime type of self; a name shared
		// by overloads makes GetMethod throw AmbiguousMatchException, and a name that is not found
		// throws below.
		MethodInfo mi = self.GetType().GetMethod(fun, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		if (mi != null)
		{
			mi.Invoke(self, values);
		}
		else
		{
			throw new Exception("cannot find the fun:" + fun + "  self=" + self);
		}
	}

	/// <summary>
	/// 至多执行一个方法
	/// </summary>
	public static bool sendMessage(GameObject self, string fun, params object[] values)
	{
		// Components are tried in GetComponents order; the first whose type has fun is invoked and
		// the rest are skipped, whatever that method returns.
		MonoBehaviour[] behaviours = self.GetComponents<MonoBehaviour>();

		foreach (MonoBehaviour behaviour in behaviours)
		{
			MethodInfo mi = behaviour.GetType().GetMethod(fun, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.FlattenHierarchy);
			if (mi != null)
			{
				mi.Invoke(behaviour, values);
				return true;
			}
		}
		return false;
	}
	public static bool sendMessage(MonoBehaviour self, string fun, params object[] values)
	{
		return sendMessage(self.gameObject, fun, values);
	}
	public static bool sendMessage(Transform self, string fun, params object[] values)
	{
		return sendMessage(self.gameObject, fun, values);
	}

	/// <summary>
	/// 尝试执行所有结点方法
	/// </summary>
	public static bool dispatchMessage(GameObject self, string fun, params object[] values)
	{
		MonoBehaviour[] behaviours = self.GetComponents<MonoBehaviour>();

		foreach (MonoBehaviour behaviour in behaviours)
		{
			// Skips entries that Unity reports as null, such as destroyed components.
			if (behaviour == null)
			{
				continue;
			}
			MethodInfo mi = behaviour.GetType().GetMethod(fun, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.FlattenHierarchy);
			if (mi != null)
			{
				// A void method makes Invoke return null, which counts as success; any other
				// result is cast to bool, so a handler returning another type throws
				// InvalidCastException. Example: A returns true and B returns false, so C is never
				// called and the result is false.
				object o = mi.Invoke(behaviour, values);
				if (o == null)
				{
					continue;
				}
				if (!(bool)o)
				{
					return false;
				}
			}
		}
		return true;
	}
	public static bool dispatchMessage(Transform self, string fun, params object[] values)
	{
		return dispatchMessage(self.gameObject, fun, values);
	}
	public static bool dispatchMessage(MonoBehaviour self, string fun, params object[] values)
	{
		return dispatchMessage(self.gameObject, fun, values);
	}


	/// <summary>
	/// 将消息发送给该层次结点所有的孩子结点
	/// </summary>
	public static bool dispatchMessageToChildren(Transform self, string fun, params object[] values)
	{
		// Visits each child, then that child's subtree, before the next sibling; self gets no
		// message, and the first false ends the whole walk.
		foreach (Transform i in self)
		{
			if (!dispatchMessage(i, fun, values))
			{
				return false;
			}
			if (!dispatchMessageToChildren(i, fun, values))
			{
				return false;
			}
		}
		return true;
	}
	public static bool dispatchMessageToChildren(MonoBehaviour self, string fun, params object[] values)
	{
		return dispatchMessageToChildren(self.transform, fun, values);
	}


	/// <summary>
	/// 将消息发送给该层次结点所有的父亲结点
	/// </summary>
	public static bool dispatchMessageToParents(Transform self, string fun, params object[] values)
	{
		// Returns true at the root, and false as soon as a parent's handler returns false.
		if (self.parent == null)
		{
			return true;
		}
		// Starts at the nearest parent, so self itself is not messaged.
		if (!dispatchMessage(self.parent, fun, values))
		{
			return false;
		}
		return dispatchMessageToParents(self.parent, fun, values);
	}

	public static bool dispatchMessageToParents(MonoBehaviour self, string fun, params object[] values)
	{
		return dispatchMessageToParents(self.transform, fun, values);
	}





	public static Transform findObjectByTag(Transform self, string tag)
    {
        // Checks self first, so a matching root is returned even when descendants also match.
        if (self.CompareTag(tag))
        {
            return self;
        }
        foreach (Transform i in self)
        {
            Transform t =findObjectByTag( i, tag);
            if (t != null)
            {
                return t;
            }
        }
        return null;
    }

    public static List<Transform> findObjectsByTag(Transform self, string tag)
    {
        List<Transform> t = new List<Transform>();
        findObjectsByTag(self, tag, t);
        return t;
    }

    /// <summary>
    /// Appends into the caller's list, so repeated calls with the same list accumulate results.
    /// </summary>
    public static void findObjectsByTag(Transform self, string tag, List<Transform> list)
    {
        if (self.CompareTag(tag))
        {
            list.Add(self);
        }
        foreach (Transform i in self)
        {
            findObjectsByTag(i, tag, list);
        }
    }

    public static Transform findObjectByLayer(Transform self, int layerMask)
    {
        // layerMask is a bit mask: layer 5 matches when bit 1<<5, which is 32, is set.
        if ((1 << self.gameObject.layer & layerMask) > 0)
        {
            return self;
        }
        foreach (Transform i in self)
        {
            Transform t = findObjectByLayer(i, layerMask);
            if (t != null)
            {
                return t;
            }
        }
        return null;
    }


    public static List<Transform> findObjectsByLayer(Transform self, int layerMask)
    {
        List<Transform> t = new List<Transform>();
        findObjectsByLayer(self, layerMask, t);
        return t;
    }

    public static void findObjectsByLayer(Transform self, int layerMask, List<Transform> list)
    {
        // Shift binds tighter than &, so this tests bit number layer of layerMask.
        if ((1 << self.gameObject.layer & layerMask) > 0)
        {
            list.Add(self);
        }
        foreach (Transform i in self)
        {
            findObjectsByLayer(i, layerMask, list);
        }
    }

    public static Transform findObjectByName(Transform self, string name)
    {
        // Exact, case-sensitive comparison; with duplicate names, only the first in pre-order is
        // returned.
        if (self.name == name)
        {
            return self;
        }
        foreach (Transform i in self)
        {
            Transform t = findObjectByName(i, name);
            if (t != null)
            {
                return t;
            }
        }
        return null;
    }

    public static List<Transform> findObjectsByName(Transform self, string name)
    {
        List<Transform> t = new List<Transform>();
        findObjectsByName(self, name, t);
        return t;
    }

    public static void findObjectsByName(Transform self, string name, List<Transform> list)
    {
        if (self.name == name)
        {
            list.Add(self);
        }
        foreach (Transform i in self)
        {
            findObjectsByName(i, name, list);
        }
    }


    public static void destroyChildren(Transform self)
    {
		// Object.Destroy is deferred to the end of the current frame, so the children stay
		// attached while the loop runs, and self is kept.
		foreach (Transform i in self)
		{
			UnityEngine.Object.Destroy(i.gameObject);
		}
    }

	public static void destroyChildren(MonoBehaviour self)
	{
		destroyChildren(self.transform);
	}

	public static void destroyGO(GameObject go)
	{
		UnityEngine.Object.Destroy(go);
	}

    public static void destroyGO(Transform self)
    {
        destroyGO(self.gameObject);
    }

    public static void destroyGO(MonoBehaviour self)
    {
        destroyGO(self.gameObject);
    }

    public static T getComponentFromParents<T>(Transform self)  where T : Component
    {
        // Checks self before climbing, and returns null once the root has no T.
        T t = self.GetComponent<T>();
        if (t != null)
        {
            return t;
        }
        if (self.parent == null)
        {
            return null;
        }
        else
        {
            return getComponentFromParents<T>(self.parent);
        }
    }
}
