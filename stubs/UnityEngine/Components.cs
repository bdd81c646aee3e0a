// Stand-in for the Unity engine's physics, rendering, UI and sound components. There is no simulation:
// they hold the plain values the game sets and reads; the host sends trigger messages as physics would.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public Vector3 velocity { get; set; }
		public float drag { get; set; }
		public Vector3 centerOfMass { get; set; }

		public void MovePosition(Vector3 target) => position = target;
		public void MoveRotation(Quaternion target) => rotation = target;
	}

	public class Collider : Component { }

	public class SphereCollider : Collider { }

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
	}

	public class WheelCollider : Collider
	{
		public float rpm { get; set; }
		public float motorTorque { get; set; }
		public float steerAngle { get; set; }
	}

	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
	}

	public class Renderer : Component
	{
		public Material material { get; set; } = new Material();

		internal override Component CopyForClone()
		{
			Renderer copy = (Renderer)base.CopyForClone();
			copy.material = new Material { color = material.color };
			return copy;
		}
	}

	public class Camera : Behaviour
	{
		// The active camera tagged MainCamera.
		public static Camera main => EngineHost.SceneObjects().Find(g => g.CompareTag("MainCamera") && g.GetComponent<Camera>() != null)?.GetComponent<Camera>();
	}

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
		public RenderMode renderMode { get; set; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}

	// Plays from its creation; one that does not loop is no longer alive once its duration has passed.
	public class ParticleSystem : Component
	{
		public struct MainModule
		{
			internal ParticleSystem system;

			public bool loop { get => system.loop; set => system.loop = value; }
			public float duration { get => system.duration; set => system.duration = value; }
		}

		bool playing = true, loop = true;
		float duration = 5f, startTime = Time.time;

		public MainModule main => new MainModule { system = this };

		public void Play()
		{
			playing = true;
			startTime = Time.time;
		}

		public void Stop() => playing = false;
		public bool IsAlive() => playing && (loop || Time.time < startTime + duration);

		internal override Component CopyForClone()
		{
			ParticleSystem copy = (ParticleSystem)base.CopyForClone();
			copy.startTime = Time.time;
			return copy;
		}
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool mute { get; set; }
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		// The clip of the last PlayOneShot, so the host can tell what was heard.
		public AudioClip lastOneShot { get; private set; }

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip oneShot) => lastOneShot = oneShot;
	}

	// A table of parameters; a trigger reads as a true bool in the frame it was set, and the host uses it
	// up when that frame ends.
	public class Animator : Behaviour
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
		public void SetTrigger(string name)
		{
			SetBool(name, true);
			EngineHost.triggers.Add((this, name));
		}

		internal override Component CopyForClone()
		{
			Animator copy = (Animator)base.CopyForClone();
			copy.parameters = new Dictionary<string, object>(parameters);
			return copy;
		}
	}

	public static class GUI
	{
		// True when the host clicked inside the rectangle since the last OnGUI.
		public static bool Button(Rect position, string text) => EngineHost.guiClick.HasValue && position.Contains(EngineHost.guiClick.Value);
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text { get; set; } = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
	}

	public class Toggle : Behaviour
	{
		public bool isOn { get; set; }
		public bool interactable { get; set; } = true;
	}
}
