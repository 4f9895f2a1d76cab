// A plain stand-in for the Unity engine, which can't run here: objects, components and the level they stand in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Only a GameObject leaves the level, and at once; Unity also destroys components, and
		/// only when the frame ends.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject.level.Remove(obj as GameObject);
		}

		// Copies the prefab into the level with its components and their field values.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject prefab = (GameObject)original;
			GameObject copy = new GameObject(prefab.name + "(Clone)");
			copy.tag = prefab.tag;
			foreach (Component part in prefab.components)
			{
				if (part is Transform)
					continue;
				Component clone = (Component)part.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName)
		{
			gameObject.Send(methodName);
		}

		// Calls a message (Start, Update, OnTriggerEnter...) where this component's class has it.
		internal void Call(string methodName, params object[] args)
		{
			// Only public methods are found here; Unity also calls private Start, Update and other
			// messages.
			MethodInfo method = GetType().GetMethod(methodName);
			if (method != null)
				method.Invoke(this, args);
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal Type type;

		public RequireComponent(Type requiredComponent)
		{
			type = requiredComponent;
		}
	}

	public sealed class GameObject : Object
	{
		// The objects of the loaded level, in the order they came in.
		internal static List<GameObject> level = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		public Transform transform;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent("Transform");
			level.Add(this);
		}

		internal bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Here no OnEnable or OnDisable is sent, unlike Unity.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		// Adds the component whose class has this name, with those it requires, as Unity does.
		public Component AddComponent(string className)
		{
			Type type = Type.GetType(className) ?? Type.GetType("UnityEngine." + className) ?? Type.GetType(className + ", Assembly-CSharp");
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Exists(required.type.IsInstanceOfType))
					AddComponent(required.type.FullName);
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return level.Where(found => found.tag == tag && found.activeInHierarchy).ToArray();
		}

		internal void Send(string methodName, params object[] args)
		{
			foreach (Component component in components.ToArray())
				component.Call(methodName, args);
		}
	}

	// Rotations are about the vertical axis only: the game plays on the x-z ground plane.
	public class Transform : Component
	{
		Vector3 localPosition;
		Transform parentTransform;
		public Quaternion rotation;

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value + parentTransform.position * -1; }
		}

		// A child keeps where it is when it gets its parent, then moves with it.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				parentTransform = value;
				position = world;
			}
		}

		public Vector3 forward
		{
			get
			{
				double yaw = rotation.yaw * Math.PI / 180;
				return new Vector3((float)Math.Sin(yaw), 0, (float)Math.Cos(yaw));
			}
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 from = position;
			rotation.yaw = (float)(Math.Atan2(worldPosition.x - from.x, worldPosition.z - from.z) * 180 / Math.PI);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			rotation.yaw += eulerAngles.y;
		}
	}
}
