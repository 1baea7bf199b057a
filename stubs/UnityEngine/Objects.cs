// Stand-in for the Unity engine (not Unity itself): objects, components and behaviours, with the
// lifecycle, coroutines and Invoke that UnityHost drives.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object obj) { return !ReferenceEquals(obj, null) && !obj.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Unity's Object.ToString gives the name followed by the type in parentheses; this stub
		/// gives the name alone.
		/// </summary>
		public override string ToString() { return name; }

		/// <summary>
		/// This stub destroys at once, calling OnDisable and OnDestroy before Destroy returns,
		/// whereas Unity defers the destruction until after the current frame's Update loop.
		/// </summary>
		public static void Destroy(Object obj) { UnityHost.Destroy(obj); }

		/// <summary>
		/// Unity applies DontDestroyOnLoad only to root objects and warns for a child; this stub
		/// instead keeps the whole root of a child's hierarchy.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			var gameObject = target as GameObject ?? (target as Component)?.gameObject;
			if (gameObject) gameObject.transform.root.gameObject.persistent = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var gameObject in UnityHost.Objects)
			{
				if (!gameObject.activeInHierarchy) continue;
				var component = gameObject.GetComponent<T>();
				if (component) return component;
			}
			return null;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			// Unity calls Awake and OnEnable on a ScriptableObject that CreateInstance makes; this
			// stub only runs the constructor, so no message method is called.
			return (T)Activator.CreateInstance(typeof(T), true);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool persistent;
		bool active = true;

		public Transform transform { get; private set; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			transform.gameObject = this;
			this.components.Add(transform);
			UnityHost.objects.Add(this);
			foreach (var type in components)
				if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			UnityHost.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Adds the components that the type requires and the object lacks first.</summary>
		public Component AddComponent(Type type)
		{
			if (type.IsAbstract || type == typeof(MonoBehaviour))
			{
				Debug.LogError($"AddComponent asking for invalid type '{type.Name}'.");
				return null;
			}
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Exists(item => !item.destroyed && require.type.IsInstanceOfType(item))) AddComponent(require.type);
			var component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			UnityHost.Refresh(component);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (var component in components)
				if (!component.destroyed && component is T result) return result;
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var result = new List<T>();
			Collect(transform, includeInactive, result);
			return result.ToArray();
		}

		static void Collect<T>(Transform transform, bool includeInactive, List<T> result)
		{
			if (!includeInactive && !transform.gameObject.activeInHierarchy) return;
			foreach (var component in transform.gameObject.components)
				if (!component.destroyed && component is T item) result.Add(item);
			foreach (var child in transform.children.ToArray())
				Collect(child, includeInactive, result);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		internal bool awoken, started, notifiedEnabled;
		bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				UnityHost.Refresh(this);
			}
		}

		public bool isActiveAndEnabled { get { return !destroyed && enabledValue && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
				return null;
			}
			var coroutine = new Coroutine(this, routine);
			UnityHost.coroutines.Add(coroutine);
			UnityHost.Advance(coroutine);
			return coroutine;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var coroutine in UnityHost.coroutines)
				if (coroutine.owner == this && coroutine.routine == routine) coroutine.done = true;
		}

		public void StopCoroutine(Coroutine coroutine)
		{
			if (coroutine != null && coroutine.owner == this) coroutine.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (var coroutine in UnityHost.coroutines)
				if (coroutine.owner == this) coroutine.done = true;
		}

		public void Invoke(string methodName, float time)
		{
			UnityHost.invokes.Add((Time.now + time, this, methodName));
		}

		public void CancelInvoke(string methodName)
		{
			UnityHost.invokes.RemoveAll(invoke => invoke.owner == this && invoke.method == methodName);
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double resumeTime;
		internal int frame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			stack.Push(routine);
		}
	}
}
