// Stand-in for the Unity engine (not Unity itself): the player loop. A host (the example, the tests)
// steps frames on simulated time, presses a key, clicks objects and unloads the scene through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static class UnityHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(double time, MonoBehaviour owner, string method)> invokes = new List<(double time, MonoBehaviour owner, string method)>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		/// <summary>Simulated seconds a frame.</summary>
		public const float FrameStep = 0.05f;
		public static int FrameCount { get; private set; }
		public static IEnumerable<GameObject> Objects { get { return objects.ToArray().Where(gameObject => gameObject); } }

		/// <summary>
		/// Unity's frames take varying real time; here every frame advances Time by exactly
		/// FrameStep, and Run rounds up to whole frames, so Run(1) steps 20 frames.
		/// </summary>
		public static void Run(float seconds)
		{
			for (int i = Mathf.CeilToInt(seconds / FrameStep); i > 0; i--) Step();
		}

		public static void Step()
		{
			FrameCount++;
			Time.Advance(FrameStep);
			Input.BeginFrame(FrameCount);

			var behaviours = Behaviours();
			foreach (var behaviour in behaviours)
			{
				if (!behaviour.isActiveAndEnabled || behaviour.started) continue;
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			foreach (var behaviour in behaviours)
				if (behaviour.started && behaviour.isActiveAndEnabled) Call(behaviour, "Update");

			foreach (var invoke in invokes.ToArray())
			{
				if (invoke.time > Time.now) continue;
				invokes.Remove(invoke);
				if (invoke.owner) Call(invoke.owner, invoke.method);
			}

			foreach (var coroutine in coroutines.ToArray())
				if (!coroutine.done && Ready(coroutine)) Advance(coroutine);
			coroutines.RemoveAll(coroutine => coroutine.done);

			foreach (var behaviour in behaviours)
				if (behaviour.started && behaviour.isActiveAndEnabled) Call(behaviour, "LateUpdate");

			// Unity calls OnWillRenderObject once per camera that would draw the object; this stub
			// calls it once a frame on every active behaviour with a Renderer, whatever is in
			// view, and only when some camera is active.
			Camera.current = Camera.main;
			if (Camera.current)
				foreach (var behaviour in behaviours)
					if (behaviour.isActiveAndEnabled && behaviour.GetComponent<Renderer>()) Call(behaviour, "OnWillRenderObject");
			Camera.current = null;
		}

		public static void PressKey() { Input.Press(); }

		/// <summary>Sends a click to the object's active pointer click handlers; false when none took it.</summary>
		public static bool Click(GameObject gameObject)
		{
			var clicked = false;
			// Unity's event system raycasts to find the target and sends the click to the first
			// object up the parent chain that has a handler; this stub skips the raycast and calls
			// only the handlers on the given object itself.
			foreach (var component in gameObject.components.ToArray())
			{
				var handler = component as IPointerClickHandler;
				if (handler == null || !gameObject.activeInHierarchy || (component is Behaviour behaviour && !behaviour.isActiveAndEnabled)) continue;
				handler.OnPointerClick(new PointerEventData());
				clicked = true;
			}
			return clicked;
		}

		/// <summary>Destroys every object that was not kept with DontDestroyOnLoad, as loading a scene does.</summary>
		public static void UnloadScene()
		{
			foreach (var gameObject in Objects)
				if (gameObject.transform.parent == null && !gameObject.persistent) Destroy(gameObject);
		}

		static Behaviour[] Behaviours()
		{
			var result = new List<Behaviour>();
			foreach (var gameObject in objects)
				foreach (var component in gameObject.components)
					if (component is Behaviour behaviour) result.Add(behaviour);
			return result.ToArray();
		}

		static void Hierarchy(Transform transform, List<Component> result)
		{
			result.AddRange(transform.gameObject.components);
			foreach (var child in transform.children.ToArray()) Hierarchy(child, result);
		}

		internal static void Refresh(GameObject gameObject)
		{
			var components = new List<Component>();
			Hierarchy(gameObject.transform, components);
			foreach (var component in components) Refresh(component);
		}

		/// <summary>Calls Awake on first activation, and OnEnable or OnDisable when isActiveAndEnabled changes.</summary>
		internal static void Refresh(Component component)
		{
			var behaviour = component as Behaviour;
			if (behaviour == null || behaviour.destroyed) return;
			var active = behaviour.gameObject.activeInHierarchy;
			if (!active) (behaviour as MonoBehaviour)?.StopAllCoroutines();
			if (active && !behaviour.awoken)
			{
				behaviour.awoken = true;
				Call(behaviour, "Awake");
			}
			var enabled = behaviour.isActiveAndEnabled;
			if (enabled == behaviour.notifiedEnabled) return;
			behaviour.notifiedEnabled = enabled;
			Call(behaviour, enabled ? "OnEnable" : "OnDisable");
		}

		internal static void Destroy(Object obj)
		{
			if (!obj) return;
			var gameObject = obj as GameObject;
			if (gameObject == null)
			{
				if (obj is Component component) DestroyComponents(new List<Component> { component });
				obj.destroyed = true;
				return;
			}
			var components = new List<Component>();
			Hierarchy(gameObject.transform, components);
			foreach (var component in components) component.gameObject.destroyed = true;
			DestroyComponents(components);
			gameObject.transform.SetParent(null);
			objects.RemoveAll(item => item.destroyed);
		}

		static void DestroyComponents(List<Component> components)
		{
			foreach (var component in components)
			{
				var behaviour = component as Behaviour;
				if (behaviour == null || behaviour.destroyed) continue;
				(behaviour as MonoBehaviour)?.StopAllCoroutines();
				if (behaviour.notifiedEnabled)
				{
					behaviour.notifiedEnabled = false;
					Call(behaviour, "OnDisable");
				}
			}
			foreach (var component in components)
			{
				if (component is Behaviour behaviour && behaviour.awoken && !behaviour.destroyed) Call(behaviour, "OnDestroy");
				component.destroyed = true;
				component.gameObject.components.Remove(component);
			}
		}

		/// <summary>Calls a message method by name, as Unity does: private ones and those of base classes included.</summary>
		internal static void Call(Behaviour behaviour, string name)
		{
			var key = new KeyValuePair<Type, string>(behaviour.GetType(), name);
			if (!methods.TryGetValue(key, out var method))
			{
				for (var type = key.Key; type != null && method == null; type = type.BaseType)
					method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[key] = method;
			}
			if (method == null) return;
			try
			{
				var result = method.Invoke(behaviour, null);
				if (result is IEnumerator routine && behaviour is MonoBehaviour monoBehaviour) monoBehaviour.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		static bool Ready(Coroutine coroutine)
		{
			if (coroutine.wait is Coroutine other) return other.done;
			if (coroutine.wait is WWW www) return www.isDone;
			if (coroutine.frame == FrameCount) return false;
			return !(coroutine.wait is WaitForSeconds) || Time.now >= coroutine.resumeTime;
		}

		/// <summary>Runs a coroutine to its next yield; nested enumerators run in place.</summary>
		internal static void Advance(Coroutine coroutine)
		{
			coroutine.frame = FrameCount;
			while (!coroutine.done)
			{
				var top = coroutine.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					coroutine.done = true;
					return;
				}
				if (coroutine.done) return;
				if (!moved)
				{
					coroutine.stack.Pop();
					coroutine.done = coroutine.stack.Count == 0;
					continue;
				}
				var current = top.Current;
				if (current is IEnumerator nested)
				{
					coroutine.stack.Push(nested);
					continue;
				}
				coroutine.wait = current;
				if (current is WaitForSeconds wait) coroutine.resumeTime = Time.now + wait.seconds;
				return;
			}
		}
	}
}
