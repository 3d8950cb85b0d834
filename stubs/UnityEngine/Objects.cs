// A stand-in for Unity's engine, not Unity itself: objects, components and their messages, as far as the game's scripts call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string _name;
		public virtual string name { get { return _name; } set { _name = value; } }

		/// <summary>
		/// True for any non-null reference; Unity's operator also gives false for a destroyed
		/// object.
		/// </summary>
		public static implicit operator bool (Object o) { return o is object; }

		public static Object FindObjectOfType (Type type) {
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
				.FirstOrDefault(c => type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabled));
		}

		public static void DontDestroyOnLoad (Object o) {
			(o is Component ? ((Component)o).gameObject : (GameObject)o).kept = true;
		}
	}

	public class GameObject : Object {
		public static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public readonly Transform transform;
		public bool activeSelf { get; private set; }

		public GameObject (string name) {
			this.name = name;
			activeSelf = true;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			all.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			if (activeSelf == value)
				return;
			// Deactivating sends no OnDisable here, while Unity sends OnDisable to the object's
			// enabled scripts.
			activeSelf = value;
			if (value && activeInHierarchy && !Application.building) {
				foreach (var m in GetComponentsInChildren<MonoBehaviour>(false))
					m.Enable();
			}
		}

		public static GameObject Find (string name) {
			return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public T GetComponent<T> () {
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T> () {
			return components.OfType<T>().ToArray();
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive) {
			var list = new List<T>();
			if (includeInactive || activeInHierarchy) {
				list.AddRange(components.OfType<T>());
				foreach (var child in transform.children)
					list.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
			}
			return list.ToArray();
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent (Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (!components.Any(r.type.IsInstanceOfType))
					AddComponent(r.type);
			}
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour && activeInHierarchy && !Application.building)
				((MonoBehaviour)c).Enable();
			return c;
		}

		/// <summary>
		/// Calls the method on every component that has it, static ones too; a string value is converted
		/// to the parameter's type, or names the object whose component of that type is passed.
		/// </summary>
		public void SendMessage (string methodName, object value = null) {
			foreach (var c in components.ToList()) {
				var m = c.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
				if (m == null)
					continue;
				var p = m.GetParameters();
				object[] args = null;
				// Unity passes the value as it is and logs an error when no component has the
				// method; here a string is converted or resolved to a named object's component,
				// and a missing method is skipped.
				if (p.Length == 1 && typeof(Component).IsAssignableFrom(p[0].ParameterType))
					args = new[] { all.First(g => g.name == (string)value).components.FirstOrDefault(p[0].ParameterType.IsInstanceOfType) };
				else if (p.Length == 1)
					args = new[] { Convert.ChangeType(value, p[0].ParameterType, CultureInfo.InvariantCulture) };
				MonoBehaviour.Invoke(m, m.IsStatic ? null : c, args);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInParent<T> () {
			for (var t = transform; t != null; t = t.parent) {
				var c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}
	}

	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }

		public void SetParent (Transform p) {
			if (parent != null)
				parent.children.Remove(this);
			parent = p;
			if (p != null)
				p.children.Add(this);
		}

		public void SetAsLastSibling () {
			if (parent != null) {
				parent.children.Remove(this);
				parent.children.Add(this);
			} else {
				GameObject.all.Remove(gameObject);
				GameObject.all.Add(gameObject);
			}
		}
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain field: changing it sends no OnEnable or OnDisable, as Unity's enabled property
		/// does.
		/// </summary>
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {
		bool awoken;
		internal bool started;

		internal void Enable () {
			if (!enabled)
				return;
			if (!awoken) {
				awoken = true;
				Send("Awake");
			}
			Send("OnEnable");
		}

		/// <summary>Calls a message such as Start or Update by name, at any access level.</summary>
		internal object Send (string message) {
			var m = GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
			return m == null ? null : Invoke(m, this, null);
		}

		/// <summary>As in Unity, an exception in a script is printed and the frame goes on.</summary>
		internal static object Invoke (MethodInfo m, object target, object[] args) {
			try {
				return m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Console.WriteLine(e.InnerException);
				return null;
			}
		}

		public void StartCoroutine (IEnumerator routine) {
			Application.Run(this, routine);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent (Type type) { this.type = type; }
	}

	public class HideInInspector : Attribute { }
}
