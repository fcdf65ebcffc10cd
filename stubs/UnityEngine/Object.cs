// Stand-in for the Unity engine: Object (identity, destroyed-is-null, Instantiate, Destroy, Find) and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	/// <summary>
	/// Unity's RequireComponent takes up to three types, but this stub accepts only one per
	/// attribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	public class Object
	{
		internal bool dead;

		internal Object Copy() => (Object)MemberwiseClone();
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static implicit operator bool(Object exists) => !ReferenceEquals(exists, null) && !exists.dead;

		public static bool operator ==(Object x, Object y)
		{
			bool a = x, b = y;
			return a && b ? ReferenceEquals(x, y) : a == b;
		}

		public static bool operator !=(Object x, Object y) => !(x == y);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, true, position, rotation);

		public static Object Instantiate(Object original) => Engine.Clone(original, false, Vector3.zero, Quaternion.identity);

		public static void Destroy(Object obj, float t) { Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void DestroyImmediate(Object obj) { Engine.Kill(obj); }

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in Engine.objects)
			{
				if (g.dead || !g.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(g))
					found.Add(g);
				foreach (Component c in g.comps)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				result.SetValue(found[i], i);
			return (Object[])result;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (g != null)
				g.transform.root.gameObject.keep = true;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T s = (T)Activator.CreateInstance(typeof(T), true);
			Engine.Call(s, "Awake");
			Engine.Call(s, "OnEnable");
			return s;
		}
	}
}

namespace UnityEngine.Serialization
{
	/// <summary>
	/// The old name is dropped here, unlike Unity, which keeps it in the attribute's oldName
	/// property.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class FormerlySerializedAsAttribute : System.Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
