// Stands in for the Unity engine: the base of every engine object, with destroy and copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { if (!IsNull(obj)) EngineCore.pendingDestroy.Add(obj); }
		public static void DestroyImmediate(Object obj) { EngineCore.DestroyNow(obj, true); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in EngineCore.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (Component c in go.comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return (Object)original.MemberwiseClone();
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, null, map);
			copy.name = src.name + "(Clone)";
			foreach (var kv in map)
				if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map, 0);
			EngineCore.AddToScene(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(s.name, false);
			g.activeSelfFlag = s.activeSelfFlag;
			map[s] = g;
			map[s.transform] = g.transform;
			g.transform.localPosition = s.transform.localPosition;
			g.transform.localRotation = s.transform.localRotation;
			g.transform.localScale = s.transform.localScale;
			if (parent != null) g.transform.Attach(parent);
			foreach (Component c in s.comps)
			{
				if (c is Transform || c.destroyed) continue;
				map[c] = g.AddComponent(c.GetType());
			}
			foreach (Transform child in s.transform.children) CopyTree(child.gameObject, g.transform, map);
			return g;
		}

		static readonly Type[] engineBases = { typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(object) };

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = from.GetType(); Array.IndexOf(engineBases, t) < 0; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && TryCopy(f.GetValue(from), f.FieldType, map, depth, out object v)) f.SetValue(to, v);
			if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
		}

		static bool IsPlainData(Type t)
		{
			return t.IsClass && t.Assembly == typeof(Object).Assembly && !typeof(Object).IsAssignableFrom(t)
				&& !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
		}

		// Copies a serialized value the way the engine's serializer would; false: the copy keeps its own value.
		static bool TryCopy(object v, Type ft, Dictionary<Object, Object> map, int depth, out object r)
		{
			r = v;
			if (typeof(Delegate).IsAssignableFrom(ft)) return false;
			if (v is Object o) { r = map.TryGetValue(o, out Object m) ? m : o; return true; }
			if (ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft)) return true;
			bool list = ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>);
			if (!ft.IsArray && !list && !IsPlainData(ft)) return false;
			if (v == null || depth > 8) return true;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(ft.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyItem(a.GetValue(i), map, depth), i);
				r = n;
			}
			else if (list)
			{
				var n = (IList)Activator.CreateInstance(ft);
				foreach (object item in (IList)v) n.Add(CopyItem(item, map, depth));
				r = n;
			}
			else
			{
				object n = EngineCore.New(v.GetType());
				CopyFields(v, n, map, depth + 1);
				r = n;
			}
			return true;
		}

		static object CopyItem(object item, Dictionary<Object, Object> map, int depth)
		{
			return item != null && TryCopy(item, item.GetType(), map, depth + 1, out object r) ? r : item;
		}
	}
}
