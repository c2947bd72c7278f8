// Stand-in for the Unity engine: the base of everything the scene holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;
		public virtual string name { get => objectName; set => objectName = value; }

		static bool Dead(Object o) => (object)o == null || o.destroyed;
		public static implicit operator bool(Object o) => !Dead(o);
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		/// <summary>
		/// ToString gives the bare name here, while Unity's adds the type in parentheses.
		/// </summary>
		public override string ToString() => name;

		public static void Destroy(Object obj) => Host.Destroy(obj, 0);
		public static void Destroy(Object obj, float t) => Host.Destroy(obj, t);
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.kept = true;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(src, map);
			foreach (var pair in map) CopyFields(pair.Key, pair.Value, map);
			copy.name = src.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Host.Awaken(copy, map.Values);
			return (T)map[original];
		}

		static GameObject Copy(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelfValue = src.activeSelfValue };
			map[src] = go;
			foreach (Component c in src.components)
				map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (Transform child in src.transform.children)
				Copy(child.gameObject, map).transform.Link(go.transform);
			return go;
		}

		// Copies what Unity serializes: for scripts their public fields, for the engine's own components
		// all fields but the [NonSerialized] and readonly ones; references into the copy point at the copy.
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).enabledValue = b.enabledValue;
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(GameObject); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				// Private script fields marked [SerializeField] are not copied here, though Unity
				// copies them into the clone.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (engine || f.IsPublic && Serializable(f.FieldType)))
						f.SetValue(to, Remap(f.GetValue(from), map));
			}
		}

		static bool Serializable(Type t) =>
			t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
			|| t.IsValueType && t.Assembly == typeof(Object).Assembly || Nested(t)
			|| t.IsArray && Serializable(t.GetElementType())
			|| t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);

		// A [Serializable] class of the game's, kept by value inside the script that holds it.
		static bool Nested(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;

		// As the serializer leaves them, a script's public arrays, lists and nested classes are never null.
		internal static void FillSerialized(object target)
		{
			foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (f.GetValue(target) == null && !f.IsInitOnly && (f.FieldType.IsArray || Nested(f.FieldType) || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) && Serializable(f.FieldType))
				{
					object empty = f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType, true);
					f.SetValue(target, empty);
					if (Nested(f.FieldType)) FillSerialized(empty);
				}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case Object o: return map.TryGetValue(o, out Object copy) ? copy : o;
				case Array a:
					Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) array.SetValue(Remap(a.GetValue(i), map), i);
					return array;
				case IList list when value.GetType().IsGenericType:
					var result = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list) result.Add(Remap(item, map));
					return result;
				case object nested when Nested(value.GetType()):
					object byValue = Activator.CreateInstance(value.GetType(), true);
					foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
						if (Serializable(f.FieldType)) f.SetValue(byValue, Remap(f.GetValue(nested), map));
					return byValue;
				default: return value;
			}
		}
	}
}
