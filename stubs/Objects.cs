// A plain stand-in for the engine's scene objects: game objects, components, behaviours and transforms.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal static HashSet<GameObject> destroyed = new HashSet<GameObject>();

		public static void Destroy(GameObject gameObject) { destroyed.Add(gameObject); }

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Copy(original, null);
			// The copy is always activated, whereas Unity's Instantiate keeps the original's
			// active state, so an inactive prefab gives an inactive copy in Unity.
			copy.SetActive(true);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
			copy.SetActive(original.activeSelf);
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			foreach (Component component in original.components)
			{
				// This is a shallow copy: fields that point at objects in the original's hierarchy
				// still point there, whereas Unity redirects such references to the matching parts
				// of the copy.
				Component c = (Component)component.MemberwiseClone();
				c.gameObject = copy;
				if (c is MonoBehaviour behaviour) behaviour.started = false;
				if (c is Renderer renderer) renderer.material = (Material)renderer.material.MemberwiseClone();
				copy.components.Add(c);
			}
			foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform);
			return copy;
		}

		internal static void RemoveDestroyed()
		{
			foreach (GameObject gameObject in destroyed)
			{
				gameObject.transform.parent = null;
				Remove(gameObject.transform);
			}
			destroyed.Clear();
		}

		static void Remove(Transform transform)
		{
			GameObject.all.Remove(transform.gameObject);
			transform.children.ForEach(Remove);
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string name;
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			all.Add(this);
		}

		internal bool active => activeSelf && (transform.parent == null || transform.parent.gameObject.active);

		public static GameObject Find(string name) => all.Find(o => o.name == name && o.active);

		internal static List<T> All<T>() => all.FindAll(o => o.active).SelectMany(o => o.components).OfType<T>().ToList();

		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);

		internal bool Send(string methodName, object value)
		{
			bool received = false;
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
				received |= behaviour.Receive(methodName, value);
			return received;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		public void SendMessage(string methodName, object value = null)
		{
			if (!gameObject.Send(methodName, value)) Console.WriteLine("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: changing it calls no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		// Calls the method of that name, whatever its access; an exception in it is printed and the frame goes on.
		internal bool Receive(string methodName, object value)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) return false;
			try { method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null); }
			catch (Exception e) { Console.WriteLine(e.GetType().Name + ": " + e.Message); }
			return true;
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward => rotation * Vector3.forward;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = worldPosition;
			}
		}

		/// <summary>
		/// Matches direct children by exact name only. Unity also accepts a path such as a/b, which
		/// gives null here.
		/// </summary>
		public Transform Find(string name) => children.Find(c => c.gameObject.name == name);

		public void Translate(Vector3 translation) { position = position + rotation * translation; }

		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

		public void LookAt(Transform target) { LookAt(target.position); }

		// Turns forward toward the target, with no roll.
		public void LookAt(Vector3 target)
		{
			Vector3 d = target - position;
			float yaw = MathF.Atan2(d.x, d.z), pitch = -MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z));
			rotation = Quaternion.Euler(new Vector3(pitch, yaw, 0) * (180 / MathF.PI));
		}

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
	}
}
