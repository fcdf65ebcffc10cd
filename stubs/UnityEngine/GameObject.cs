// Stand-in for the Unity engine: GameObject (components, activation, tags, Find, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only Cube is defined here, while Unity's PrimitiveType also has Sphere, Capsule, Cylinder,
	/// Plane and Quad. CreatePrimitive always gives the object a unit-cube mesh bound.
	/// </summary>
	public enum PrimitiveType { Cube = 3 }

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool activeFlag = true, asset, keep;
		Transform tr;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			tag = "Untagged";
			tr = new Transform();
			Attach(tr);
			Engine.objects.Add(this);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			comps.Add(c);
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject g = new GameObject(type.ToString());
			g.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, Vector3.one) };
			g.AddComponent<BoxCollider>();
			g.AddComponent<MeshRenderer>();
			return g;
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		public Animation animation => GetComponent<Animation>();
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Camera camera => GetComponent<Camera>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
		/// <summary>
		/// Any int is accepted here, with no range check, unlike Unity, which allows only layers 0
		/// to 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string can be set here. Unity throws for a tag that is not defined in its tag list.
		/// In this stub, a tag that was never assigned simply finds nothing in
		/// FindGameObjectsWithTag.
		/// </summary>
		public string tag { get; set; }

		public bool activeSelf => activeFlag;
		public bool activeInHierarchy => activeFlag && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (activeFlag == value)
				return;
			bool was = activeInHierarchy;
			activeFlag = value;
			if (was != activeInHierarchy)
				Engine.ActiveChanged(this, !was);
		}

		public void SetActiveRecursively(bool state)
		{
			SetActive(state);
			foreach (Transform child in tr.Children())
				child.gameObject.SetActiveRecursively(state);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

		public T[] GetComponents<T>() where T : Component => comps.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray();

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found) where T : Component
		{
			if (!activeInHierarchy)
				return;
			found.AddRange(GetComponents<T>());
			foreach (Transform child in tr.Children())
				child.gameObject.Collect(found);
		}

		public Component AddComponent(string className) => AddComponent(Engine.FindType(className));

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null)
					AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (c is MonoBehaviour b && !asset)
			{
				Engine.behaviours.Add(b);
				if (!Engine.building && activeInHierarchy)
					Engine.Wake(b);
			}
			return c;
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				int cut = path.IndexOf('/');
				foreach (GameObject g in Engine.objects)
					if (!g.dead && g.tr.parent == null && g.name == path.Substring(0, cut))
					{
						Transform t = g.tr.Find(path.Substring(cut + 1));
						if (t != null && t.gameObject.activeInHierarchy)
							return t.gameObject;
					}
				return null;
			}
			foreach (GameObject g in Engine.objects)
				if (!g.dead && g.name == name && g.activeInHierarchy)
					return g;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject g in Engine.objects)
				if (!g.dead && g.tag == tag && g.activeInHierarchy)
					found.Add(g);
			return found.ToArray();
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Broadcast(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		bool Broadcast(string methodName, object value)
		{
			bool got = Deliver(methodName, value);
			foreach (Transform child in tr.Children())
				got |= child.gameObject.Broadcast(methodName, value);
			return got;
		}

		bool Deliver(string methodName, object value)
		{
			bool got = false;
			if (dead || !activeInHierarchy)
				return false;
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour && !c.dead)
					got |= Engine.Call(c, methodName, value);
			return got;
		}
	}
}
