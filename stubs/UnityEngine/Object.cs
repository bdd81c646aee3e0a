// Stand-in for the Unity engine's object model: UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. Only what the game's scripts call; EngineHost runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; } = "";

		internal virtual bool Alive => !destroyed;

		// A destroyed object compares equal to null and converts to false, as in Unity.
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && o.Alive;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object obj)
		{
			if (obj)
				EngineHost.pendingDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			// For an object under a parent this stub marks its root to be kept, whereas Unity
			// keeps only root objects and only warns when given a child.
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.Root.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) => EngineHost.Clone(original, null, Quaternion.identity);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => EngineHost.Clone(original, position, rotation);

		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				T found = go.GetComponent<T>();
				if (found != null)
					return found;
			}
			return null;
		}

		public override string ToString() => name + " (" + GetType().FullName + ")";
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, inScene = true, keepOnLoad;

		public string tag { get; set; } = "Untagged";
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			EngineHost.objects.Add(this);
		}

		internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;

		// Prefabs registered with EngineHost.AddResource are out of the scene, and so is all under them.
		internal bool InScene => !destroyed && Root.inScene;

		public bool activeSelf => active;

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			active = value;
			if (value)
				EngineHost.Wake(this);
		}

		public bool CompareTag(string value) => tag == value;

		public T AddComponent<T>() where T : Component
		{
			T component = (T)Activator.CreateInstance(typeof(T), true);
			component.gameObject = this;
			components.Add(component);
			EngineHost.Wake(this);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T found && !c.destroyed)
					return found;
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			CollectInChildren(found);
			return found.ToArray();
		}

		void CollectInChildren<T>(List<T> found)
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed)
					found.Add(t);
			foreach (Transform child in transform.children)
				if (child.gameObject.activeSelf)
					child.gameObject.CollectInChildren(found);
		}

		// Calls the method, private too, on every script of this object, as Unity does.
		public void SendMessage(string methodName, object value = null)
		{
			// This stub calls the scripts whatever the object's active state, while Unity sends no
			// messages to inactive objects.
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour b && EngineHost.Call(b, methodName, value))
					received = true;
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) => EngineHost.SceneObjects().Find(g => g.name == name);

		public static GameObject FindWithTag(string tag) => EngineHost.SceneObjects().Find(g => g.tag == tag);

		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		internal override bool Alive => !destroyed && gameObject.Alive;

		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public bool CompareTag(string value) => gameObject.CompareTag(value);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

		// A copy made by Instantiate; engine components copy their own state here.
		internal virtual Component CopyForClone() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal override Component CopyForClone() => (Component)Activator.CreateInstance(GetType(), true);

		public void Invoke(string methodName, float time) => EngineHost.invokes.Add(new EngineHost.Timer { owner = this, method = methodName, due = Time.time + time });

		public void CancelInvoke() => EngineHost.invokes.RemoveAll(t => t.owner == this);

		public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);

		public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)EngineHost.FindMethod(GetType(), methodName, false).Invoke(this, null));

		public void StopAllCoroutines() => EngineHost.coroutines.RemoveAll(c => c.owner == this);

		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		// The values relative to the parent; the world ones are made from them through the parents.
		internal Vector3 localPosition;
		/// <summary>
		/// localPosition and localRotation are internal fields in this stub, while Unity has them
		/// as public properties, so game scripts here move a transform through position, rotation,
		/// eulerAngles, Rotate or SetParent.
		/// </summary>
		internal Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
			set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;

		public Transform parent { get => parentTransform; set => SetParent(value); }
		public int childCount => children.Count;

		// The child keeps its place in the world.
		public void SetParent(Transform newParent)
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			position = worldPosition;
			rotation = worldRotation;
			EngineHost.Wake(gameObject);
		}

		public Transform GetChild(int index) => children[index];

		public Transform Find(string path)
		{
			Transform found = this;
			foreach (string part in path.Split('/'))
			{
				found = found.children.Find(c => c.name == part);
				if (found == null)
					return null;
			}
			return found;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);

		Vector3 TransformPoint(Vector3 point)
		{
			Vector3 inParent = localPosition + localRotation * new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
			return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 inParent = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
			Vector3 local = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double resumeAt;
	}
}
