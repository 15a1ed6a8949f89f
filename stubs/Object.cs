// Stand-in for part of Unity 4's engine, not the engine: objects, components and the transform
// hierarchy, with the members that src/ calls and that example/ needs to build a scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		// As in Unity, a destroyed object compares equal to null and is false as a bool.
		static bool Gone(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Gone(a) && Gone(b) || ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Gone(o); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Clones a GameObject, or a component's object returning the clone's matching component.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var component = original as Component;
			var source = component ? component.gameObject : (GameObject)original;
			var clone = Clone(source, null);
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return component ? clone.components[source.components.IndexOf(component)] : (Object)clone;
		}

		static GameObject Clone(GameObject source, Transform parent)
		{
			var clone = new GameObject(source.name);
			clone.transform.parent = parent;
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			foreach (var c in source.components.Skip(1))
			{
				// This is a shallow copy: fields that point at the source's own objects or
				// components still point at them, while Unity's Instantiate redirects such
				// references to the clone.
				var copy = (Component)c.MemberwiseClone();
				copy.gameObject = clone;
				clone.components.Add(copy);
			}
			foreach (var child in source.transform.children)
				Clone(child.gameObject, clone.transform);
			return clone;
		}

		/// <summary>Takes effect after the frame's Update pass.</summary>
		public static void Destroy(Object o) { Engine.doomed.Add(o); }

		/// <summary>
		/// A destroyed component stays in its object's list here, so GetComponent can still return
		/// it; Unity removes it.
		/// </summary>
		internal virtual void Kill() { destroyed = true; }
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();

		/// <summary>A prefab takes no part in the scene until it is instantiated.</summary>
		public GameObject(string name, bool prefab = false)
		{
			this.name = name;
			AddComponent<Transform>();
			// Unity's constructor has no prefab flag and always puts the new object in the scene.
			if (!prefab)
				scene.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public static GameObject Find(string name) { return scene.FirstOrDefault(g => g.name == name); }
		internal static List<T> All<T>() { return scene.SelectMany(g => g.components.OfType<T>()).ToList(); }
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			var found = components.Where(type.IsInstanceOfType).ToList();
			foreach (var child in transform.children)
				found.AddRange(child.gameObject.GetComponentsInChildren(type));
			return found.ToArray();
		}

		internal override void Kill()
		{
			transform.parent = null;
			destroyed = true;
			scene.Remove(this);
			foreach (var c in components)
				c.destroyed = true;
			foreach (var child in transform.children.ToArray())
				child.gameObject.Kill();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component
	{
		public static void print(object message) { Console.WriteLine(message); }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position
		{
			get { return parentTransform ? parentTransform.position + parentTransform.rotation * localPosition : localPosition; }
			set { localPosition = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position) : value; }
		}

		public Quaternion rotation
		{
			get { return parentTransform ? parentTransform.rotation * localRotation : localRotation; }
			set { localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public int childCount { get { return children.Count; } }

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value)
					value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public void LookAt(Vector3 target) { rotation = Quaternion.LookRotation(target - position); }
	}
}
