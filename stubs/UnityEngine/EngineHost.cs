// The host's part of the Unity engine stand-in (not Unity API): runs frames and the script life cycle,
// registers scenes and resources, and passes clicks, as the engine and its player would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal sealed class Timer
		{
			internal MonoBehaviour owner;
			internal string method;
			internal double due;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Timer> invokes = new List<Timer>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(Animator, string)> triggers = new List<(Animator, string)>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		internal static string pendingScene;
		internal static Vector2? guiClick;
		static long frame;

		// Every address given to Application.OpenURL.
		public static readonly List<string> OpenedUrls = new List<string>();

		public static void AddScene(string name, Action builder) => scenes[name] = builder;

		// A GameObject registered here is a prefab: out of the scene, not found and not updated.
		public static void AddResource(string path, Object asset)
		{
			if (asset is GameObject prefab)
				prefab.inScene = false;
			resources[path] = asset;
		}

		public static void ClickGui(Vector2 point) => guiClick = point;

		// One frame of 0.02 s, in Unity's order.
		public static void Step()
		{
			// Time.time advances a fixed 0.02 s per Step, and FixedUpdate runs exactly once per
			// frame; in Unity, Time.time follows real frame time and FixedUpdate can run zero, one
			// or several times in a frame.
			Time.time = (float)(++frame * 0.02);
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			Each("FixedUpdate");
			Each("Update");
			foreach (Timer timer in invokes.ToArray())
				if (timer.due <= Time.time + 0.001 && invokes.Remove(timer) && timer.owner && !Call(timer.owner, timer.method))
					Debug.LogError("Trying to Invoke method: " + timer.owner.GetType().Name + "." + timer.method + " couldn't be called.");
			foreach (Coroutine routine in coroutines.ToArray())
				if (!routine.owner || !routine.owner.gameObject.activeInHierarchy)
					coroutines.Remove(routine);
				else if (routine.resumeAt <= Time.time + 0.001)
					Advance(routine);
			Each("LateUpdate");
			Each("OnGUI");
			guiClick = null;
			foreach ((Animator animator, string trigger) in triggers)
				animator.SetBool(trigger, false);
			triggers.Clear();
			foreach (Object o in pendingDestroy.ToArray())
				DestroyNow(o);
			pendingDestroy.Clear();
			if (pendingScene != null)
				LoadScene();
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / Time.fixedDeltaTime); i++)
				Step();
		}

		// Destroys everything and forgets timers, scenes and assets; time goes back to 0 and the saved
		// PlayerPrefs are read again, as at a new start.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				DestroyNow(go);
			objects.Clear();
			pendingDestroy.Clear();
			invokes.Clear();
			coroutines.Clear();
			triggers.Clear();
			resources.Clear();
			scenes.Clear();
			OpenedUrls.Clear();
			pendingScene = null;
			guiClick = null;
			frame = 0;
			Time.time = 0f;
			Application.loadedLevelName = "";
			PlayerPrefs.Reload();
		}

		static void LoadScene()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.inScene && go.transform.parent == null && !go.keepOnLoad)
					DestroyNow(go);
			Application.loadedLevelName = name;
			if (scenes.TryGetValue(name, out Action build))
				build();
			else
				Debug.LogError("Scene '" + name + "' couldn't be loaded");
		}

		static void DestroyNow(Object o)
		{
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.components)
					c.destroyed = true;
				go.transform.parentTransform?.children.Remove(go.transform);
				go.transform.parentTransform = null;
				objects.Remove(go);
			}
			else if (o is Component c)
				c.gameObject.components.Remove(c);
			o.destroyed = true;
		}

		internal static List<GameObject> SceneObjects() => objects.FindAll(g => g.InScene && g.activeInHierarchy);

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.components)
					if (c is MonoBehaviour b && b.enabled)
						found.Add(b);
			return found;
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && b)
					Call(b, message);
		}

		// Awake for each script not yet awake, once its object is active in the scene.
		internal static void Wake(GameObject go)
		{
			if (!go.InScene || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && !b.awoken)
				{
					b.awoken = true;
					Call(b, "Awake");
				}
			foreach (Transform child in go.transform.children.ToArray())
				Wake(child.gameObject);
		}

		internal static MethodInfo FindMethod(Type type, string name, bool withArgument)
		{
			if (methods.TryGetValue((type, name, withArgument), out MethodInfo found))
				return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = Array.Find(t.GetMethods(flags), m => m.Name == name && m.GetParameters().Length == (withArgument ? 1 : 0));
			if (found == null && withArgument)
				found = FindMethod(type, name, false);
			return methods[(type, name, withArgument)] = found;
		}

		// Calls a script's method by name, private too, as Unity's messages do; an exception is logged.
		internal static bool Call(MonoBehaviour target, string name, object argument = null)
		{
			MethodInfo method = FindMethod(target.GetType(), name, argument != null);
			if (method == null)
				return false;
			try
			{
				object result = method.Invoke(target, method.GetParameters().Length == 1 ? new[] { argument } : null);
				if (result is IEnumerator routine)
					StartCoroutine(target, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		static void Advance(Coroutine coroutine)
		{
			bool running;
			try
			{
				running = coroutine.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				running = false;
			}
			// Any yielded value other than WaitForSeconds resumes in the next Step, after Update.
			// Unity treats some of these differently: for example, WaitForEndOfFrame resumes at
			// the end of the same frame.
			if (!running)
				coroutines.Remove(coroutine);
			else
				coroutine.resumeAt = Time.time + (coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : 0.01);
		}

		// Instantiate: copies the tree with its components, its children where they were relative to it;
		// references inside the tree point at the copies.
		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = position.HasValue ? rotation : source.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, (Component)pair.Value, map);
			Wake(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
				if (!(c is Transform))
				{
					Component n = c.CopyForClone();
					n.gameObject = copy;
					copy.components.Add(n);
					map[c] = n;
				}
			foreach (Transform child in source.transform.children)
			{
				Transform childCopy = CopyTree(child.gameObject, map).transform;
				childCopy.parentTransform = copy.transform;
				copy.transform.children.Add(childCopy);
			}
			return copy;
		}

		// Scripts get their public fields copied, as Unity serializes them; engine components, already copied,
		// have their references into the tree pointed at the copies.
		static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
		{
			bool script = source is MonoBehaviour;
			for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (script ? field.IsPublic : field.GetValue(source) is Object)
						field.SetValue(copy, Remap(field.GetValue(source), map));
			if (source is Behaviour b)
				((Behaviour)copy).enabled = b.enabled;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object copy) ? copy : o;
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}
}
