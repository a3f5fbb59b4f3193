// A plain stand-in for the engine's frame loop, input, rendering, physics, UI and scene loading.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// The host calls Step once a frame.
	public static class Frame
	{
		public static void Step()
		{
			List<MonoBehaviour> behaviours = GameObject.All<MonoBehaviour>().FindAll(b => b.enabled);
			foreach (MonoBehaviour b in behaviours)
				if (!b.started)
				{
					b.started = true;
					b.Receive("Start", null);
				}
			foreach (MonoBehaviour b in behaviours)
				if (b.enabled && b.gameObject.active) b.Receive("Update", null);
			Physics.Step();
			Object.RemoveDestroyed();
			Input.last = new HashSet<string>(Input.buttons);
		}
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 1/60 s, while Unity measures each frame's real duration.
		/// </summary>
		public static float deltaTime = 1 / 60f;
	}

	// The host sets the axes and the held buttons each frame.
	public static class Input
	{
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<string> buttons = new HashSet<string>();
		internal static HashSet<string> last = new HashSet<string>();

		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
		public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
		public static bool GetButtonDown(string buttonName) => buttons.Contains(buttonName) && !last.Contains(buttonName);
	}

	public static class Debug
	{
		// There is no renderer, so nothing is drawn.
		public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	public static class Application
	{
		public static bool isPlaying = true;
		public static void Quit() { isPlaying = false; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		// There is no shader to take the value.
		public void SetFloat(string name, float value) { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class Camera : Component
	{
		public float fieldOfView = 60;
	}

	// A sphere around its object's position.
	public class Collider : Component
	{
		public float radius = 0.5f;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;
	}

	public struct RaycastHit
	{
		public Transform transform;
		public float distance;
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit { distance = maxDistance };
			Vector3 d = direction / direction.magnitude;
			foreach (Collider c in GameObject.All<Collider>())
			{
				if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
				Vector3 toCenter = c.transform.position - origin;
				float along = Vector3.Dot(toCenter, d);
				float inside = c.radius * c.radius - Vector3.Dot(toCenter, toCenter) + along * along;
				if (inside < 0) continue;
				float distance = along - MathF.Sqrt(inside);
				if (distance >= 0 && distance <= hit.distance) hit = new RaycastHit { transform = c.transform, distance = distance };
			}
			return hit.transform != null;
		}

		internal static void Step()
		{
			foreach (Rigidbody body in GameObject.All<Rigidbody>())
			{
				if (body.isKinematic) continue;
				if (body.useGravity) body.velocity = body.velocity + new Vector3(0, -9.81f, 0) * Time.deltaTime;
				body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
			}
			List<Collider> colliders = GameObject.All<Collider>();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					// Every pair of overlapping spheres gets OnTriggerEnter on both objects once
					// per contact, whereas Unity sends it only when one collider is a trigger and
					// a Rigidbody takes part.
					if ((a.transform.position - b.transform.position).magnitude >= a.radius + b.radius) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					a.gameObject.Send("OnTriggerEnter", b);
					b.gameObject.Send("OnTriggerEnter", a);
				}
			touching = now;
		}
	}
}

namespace UnityEngine.UI
{
	public class Slider : Component
	{
		public float maxValue, value;
	}

	public class Text : Component
	{
		public string text;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static Action builder;
		static Scene activeScene;

		public static Scene GetActiveScene() => activeScene;

		public static void LoadScene(string sceneName)
		{
			// Objects are replaced at once, inside this call, whereas Unity finishes a single-mode
			// scene load in the next frame.
			GameObject.all.Clear();
			activeScene.name = sceneName;
			builder();
		}
	}
}
