// Stand-in for Unity's serialized assets and scenes (JSON files here) and for the copy that
// Object.Instantiate makes: object trees, serialized fields, references by path or resource name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
	internal static class Assets
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly engine = typeof(Object).Assembly;
		static readonly Type[] engineCore = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static readonly Dictionary<Type, Dictionary<string, MemberInfo>> settable = new Dictionary<Type, Dictionary<string, MemberInfo>>();
		static readonly Dictionary<Type, List<MemberInfo>> copied = new Dictionary<Type, List<MemberInfo>>();
		static readonly Dictionary<(Type, string), Object> placeholders = new Dictionary<(Type, string), Object>();
		static readonly HashSet<string> loading = new HashSet<string>();
		static bool gameAssemblyLoaded;

		// ---- Loading -------------------------------------------------------------------------

		internal static IEnumerable<GameObject> LoadScene(string path)
		{
			var loader = new Loader(path);
			using (JsonDocument doc = loader.Parse())
			{
				if (doc == null)
					return new GameObject[0];
				JsonElement top = doc.RootElement;
				IEnumerable<JsonElement> roots = top.ValueKind == JsonValueKind.Array ? top.EnumerateArray() : new[] { top };
				foreach (JsonElement e in roots)
					loader.roots.Add(loader.Build(e, null, "GameObject"));
				loader.ResolveAll();
			}
			return loader.roots;
		}

		internal static Object LoadAsset(string file, string resourceName)
		{
			string name = resourceName.Split('/').Last();
			if (!loading.Add(file))
			{
				Debug.LogError("Asset " + file + ": refers to itself through its references");
				return null;
			}
			var loader = new Loader(file);
			try
			{
				using (JsonDocument doc = loader.Parse())
				{
					if (doc == null)
						return null;
					JsonElement e = doc.RootElement;
					if (!e.TryGetProperty("type", out JsonElement typeName))
					{
						GameObject go = loader.Build(e, null, name);
						loader.roots.Add(go);
						loader.ResolveAll();
						return go;
					}
					Type t = FindType(typeName.GetString());
					if (t == null || !typeof(Object).IsAssignableFrom(t) || typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject))
					{
						loader.Error(name, "unknown asset type '" + typeName.GetString() + "'");
						return null;
					}
					var asset = (Object)New(t);
					asset.name = e.TryGetProperty("name", out JsonElement n) ? n.GetString() : name;
					loader.SetMembers(asset, e, name, "type", "name");
					return asset;
				}
			}
			finally
			{
				loading.Remove(file);
			}
		}

		/// <summary>One file being read: builds the objects first, then sets their fields, so that
		/// references by path may point forward.</summary>
		sealed class Loader
		{
			readonly string file;
			internal readonly List<GameObject> roots = new List<GameObject>();
			readonly List<(Component target, JsonElement json, string where)> pending = new List<(Component, JsonElement, string)>();

			internal Loader(string file)
			{
				this.file = file;
			}

			internal void Error(string where, string message)
			{
				Debug.LogError("Asset " + file + ": " + where + ": " + message);
			}

			internal JsonDocument Parse()
			{
				try
				{
					var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
					return JsonDocument.Parse(File.ReadAllText(file), options);
				}
				catch (Exception ex) when (ex is JsonException || ex is IOException)
				{
					Error("file", ex.Message);
					return null;
				}
			}

			internal GameObject Build(JsonElement e, Transform parent, string defaultName)
			{
				string name = e.TryGetProperty("name", out JsonElement n) ? n.GetString() : defaultName;
				var go = new GameObject(name, false);
				if (parent != null)
					go.transform.SetParent(parent, false);
				string where = Host.PathOf(go);
				Transform t = go.transform;
				foreach (JsonProperty p in e.EnumerateObject())
				{
					JsonElement v = p.Value;
					try
					{
						switch (p.Name)
						{
							case "name": case "components": case "children": break;
							case "tag": go.tag = v.GetString(); break;
							case "layer": go.layer = v.ValueKind == JsonValueKind.Number ? v.GetInt32() : LayerIndex(v.GetString()); break;
							case "active": go.activeSelfValue = v.GetBoolean(); break;
							case "localPosition": t.localPosition = (Vector3)Convert(v, typeof(Vector3), where); break;
							case "position": t.position = (Vector3)Convert(v, typeof(Vector3), where); break;
							case "localScale": t.localScale = (Vector3)Convert(v, typeof(Vector3), where); break;
							case "localEulerAngles": t.localEulerAngles = (Vector3)Convert(v, typeof(Vector3), where); break;
							case "rotation": t.rotation = Rotation(v, where); break;
							default: Error(where, "unknown key '" + p.Name + "'"); break;
						}
					}
					catch (Exception ex)
					{
						Error(where, p.Name + ": " + ex.Message);
					}
				}
				if (e.TryGetProperty("components", out JsonElement list))
				{
					foreach (JsonElement c in list.EnumerateArray())
					{
						string typeName = c.TryGetProperty("type", out JsonElement tn) ? tn.GetString() : "";
						Type type = FindType(typeName);
						if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
							Error(where, "unknown component type '" + typeName + "'");
						else
							pending.Add((type == typeof(Transform) ? t : go.AddComponentInternal(type), c, where + " " + type.Name));
					}
				}
				if (e.TryGetProperty("children", out JsonElement children))
					foreach (JsonElement c in children.EnumerateArray())
						Build(c, t, "GameObject");
				return go;
			}

			static int LayerIndex(string name)
			{
				int layer = LayerMask.NameToLayer(name);
				if (layer < 0)
					throw new ArgumentException("unknown layer '" + name + "'");
				return layer;
			}

			Quaternion Rotation(JsonElement v, string where)
			{
				bool quaternion = v.ValueKind == JsonValueKind.Array ? v.GetArrayLength() == 4 : v.TryGetProperty("w", out JsonElement _);
				return quaternion ? (Quaternion)Convert(v, typeof(Quaternion), where) : Quaternion.Euler((Vector3)Convert(v, typeof(Vector3), where));
			}

			internal void ResolveAll()
			{
				foreach (var p in pending)
					SetMembers(p.target, p.json, p.where, "type");
				pending.Clear();
			}

			/// <summary>Sets the fields (and, on engine types, properties) named by a JSON object's keys.</summary>
			internal void SetMembers(object target, JsonElement json, string where, params string[] skip)
			{
				Dictionary<string, MemberInfo> members = Settable(target.GetType());
				foreach (JsonProperty p in json.EnumerateObject())
				{
					if (skip.Contains(p.Name))
						continue;
					if (!members.TryGetValue(p.Name, out MemberInfo m))
					{
						Error(where, "unknown field '" + p.Name + "' on " + target.GetType().Name);
						continue;
					}
					try
					{
						Set(m, target, Convert(p.Value, TypeOf(m), where + "." + p.Name));
					}
					catch (Exception ex)
					{
						Error(where, p.Name + ": " + (ex is TargetInvocationException ? ex.InnerException : ex).Message);
					}
				}
				FillDefaults(target, 0);
			}

			object Convert(JsonElement e, Type t, string where)
			{
				if (e.ValueKind == JsonValueKind.Null)
					return t.IsValueType ? Activator.CreateInstance(t) : null;
				if (typeof(Object).IsAssignableFrom(t))
					return Reference(e.GetString(), t, where);
				if (t == typeof(string))
					return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
				if (t == typeof(bool))
					return e.ValueKind == JsonValueKind.Number ? e.GetDouble() != 0 : e.GetBoolean();
				if (t.IsEnum)
					return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
				if (t.IsPrimitive || t == typeof(decimal))
				{
					object number = e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), CultureInfo.InvariantCulture)
						: e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
					return System.Convert.ChangeType(number, t, CultureInfo.InvariantCulture);
				}
				if (t == typeof(LayerMask))
					return (LayerMask)(e.ValueKind == JsonValueKind.Number ? e.GetInt32()
						: e.EnumerateArray().Aggregate(0, (mask, n) => mask | 1 << LayerIndex(n.GetString())));
				if (t.IsArray)
				{
					JsonElement[] items = e.EnumerateArray().ToArray();
					Array a = Array.CreateInstance(t.GetElementType(), items.Length);
					for (int i = 0; i < items.Length; i++)
						a.SetValue(Convert(items[i], t.GetElementType(), where + "[" + i + "]"), i);
					return a;
				}
				if (IsList(t))
				{
					var list = (IList)Activator.CreateInstance(t);
					int i = 0;
					foreach (JsonElement item in e.EnumerateArray())
						list.Add(Convert(item, t.GetGenericArguments()[0], where + "[" + i++ + "]"));
					return list;
				}
				// A struct (Vector3, Color...) or a [Serializable] class: an object of fields, or an array in field order.
				object box = t == typeof(Color) ? new Color(0f, 0f, 0f, 1f) : t == typeof(Quaternion) ? Quaternion.identity : New(t);
				if (e.ValueKind == JsonValueKind.Array)
				{
					FieldInfo[] fields = t.GetFields(BindingFlags.Instance | BindingFlags.Public).OrderBy(f => f.MetadataToken).ToArray();
					int i = 0;
					foreach (JsonElement item in e.EnumerateArray())
						fields[i].SetValue(box, Convert(item, fields[i++].FieldType, where));
				}
				else
					SetMembers(box, e, where);
				return box;
			}

			/// <summary>"Root/Child" inside this file, or "res:Name" for another asset.</summary>
			Object Reference(string text, Type t, string where)
			{
				if (string.IsNullOrEmpty(text))
					return null;
				Object found;
				if (text.StartsWith("res:"))
				{
					string name = text.Substring(4);
					found = Resources.Load(name);
					// Where no resource of that name exists, art types get a blank object named
					// after the resource. It is kept per type and name, so repeated references
					// share one object. Unity's Resources.Load gives null for a missing resource,
					// so there the reference would stay empty.
					if (found == null && IsArt(t))
						found = Placeholder(t, name);
				}
				else
				{
					string[] parts = text.Split(new[] { '/' }, 2);
					GameObject root = roots.FirstOrDefault(r => r.name == parts[0]);
					Transform at = root == null ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
					found = at == null ? null : at.gameObject;
				}
				if (found is GameObject go && typeof(Component).IsAssignableFrom(t))
					found = go.GetComponent(t);
				if (found == null || !t.IsInstanceOfType(found))
				{
					Error(where, "'" + text + "' names no " + t.Name);
					return null;
				}
				return found;
			}
		}

		static Type FindType(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			if (types.TryGetValue(name, out Type found))
				return found;
			if (!gameAssemblyLoaded)
			{
				gameAssemblyLoaded = true;
				try
				{
					Assembly.Load("Assembly-CSharp");
				}
				catch (IOException)
				{
				}
			}
			found = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null) ?? engine.GetType("UnityEngine." + name);
			types[name] = found;
			return found;
		}

		static bool IsArt(Type t)
		{
			return typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && !t.IsAbstract && t != typeof(GameObject)
				&& !typeof(Component).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t);
		}

		/// <summary>A blank stand-in for art (textures, clips, materials...) that has no file.</summary>
		static Object Placeholder(Type t, string name)
		{
			if (!placeholders.TryGetValue((t, name), out Object art))
			{
				art = (Object)New(t);
				art.name = name;
				placeholders[(t, name)] = art;
			}
			return art;
		}

		// ---- Unity's serialization rules ------------------------------------------------------

		static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		static bool IsSerializableType(Type t, bool inCollection = false)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return !inCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), true);
			if (IsList(t))
				return !inCollection && IsSerializableType(t.GetGenericArguments()[0], true);
			if (t.IsValueType && t.Assembly == engine)
				return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType && t.Assembly != typeof(object).Assembly;
		}

		/// <summary>The fields one class declares that Unity saves: public or [SerializeField], not static,
		/// readonly or [NonSerialized], of a type it can save.</summary>
		static IEnumerable<FieldInfo> SerializedFields(Type declaring)
		{
			return declaring.GetFields(Declared).Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField)))
				&& !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && IsSerializableType(f.FieldType));
		}

		static Type TypeOf(MemberInfo m)
		{
			return m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;
		}

		static object Get(MemberInfo m, object target)
		{
			return m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target);
		}

		static void Set(MemberInfo m, object target, object value)
		{
			if (m is FieldInfo f)
				f.SetValue(target, value);
			else
				((PropertyInfo)m).SetValue(target, value);
		}

		/// <summary>What a JSON key may set: serialized fields, and public settable properties of engine classes.</summary>
		static Dictionary<string, MemberInfo> Settable(Type t)
		{
			if (settable.TryGetValue(t, out var members))
				return members;
			members = new Dictionary<string, MemberInfo>();
			for (Type b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
			{
				foreach (FieldInfo f in SerializedFields(b))
					members.TryAdd(f.Name, f);
				if (b.Assembly == engine)
					foreach (PropertyInfo p in b.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
						if (p.GetIndexParameters().Length == 0 && p.GetSetMethod(true) != null)
							members.TryAdd(p.Name, p);
			}
			settable[t] = members;
			return members;
		}

		/// <summary>What Instantiate copies: serialized fields; on engine classes (but not the object
		/// model's own) also the public get/set properties, whose setters keep the engine's state right.</summary>
		static List<MemberInfo> CopiedMembers(Type t)
		{
			if (copied.TryGetValue(t, out var members))
				return members;
			members = new List<MemberInfo>();
			for (Type b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
			{
				if (b.Assembly == engine && engineCore.Contains(b))
					continue;
				members.AddRange(SerializedFields(b));
				if (b.Assembly == engine)
					members.AddRange(b.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
						.Where(p => p.GetIndexParameters().Length == 0 && p.GetGetMethod() != null && p.GetSetMethod() != null
							&& (p.PropertyType.IsValueType || IsSerializableType(p.PropertyType))));
			}
			copied[t] = members;
			return members;
		}

		static object New(Type t)
		{
			return t.IsValueType || t.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		/// <summary>As Unity's loader leaves them: no null strings, arrays, lists or [Serializable]
		/// class fields in game classes (nesting stops at depth 7).</summary>
		static void FillDefaults(object target, int depth)
		{
			Type t = target.GetType();
			if (t.Assembly == engine || depth > 7)
				return;
			foreach (FieldInfo f in CopiedMembers(t).OfType<FieldInfo>())
			{
				if (f.GetValue(target) != null || f.DeclaringType.Assembly == engine || typeof(Object).IsAssignableFrom(f.FieldType))
					continue;
				Type ft = f.FieldType;
				if (ft == typeof(string))
					f.SetValue(target, "");
				else if (ft.IsArray)
					f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
				else if (IsList(ft))
					f.SetValue(target, Activator.CreateInstance(ft));
				else if (!ft.IsValueType)
				{
					object inner = New(ft);
					FillDefaults(inner, depth + 1);
					f.SetValue(target, inner);
				}
			}
		}

		// ---- Instantiate ----------------------------------------------------------------------

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>();
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				var asset = (Object)New(original.GetType());
				CopyFields(original, asset, map);
				asset.name = original.name + "(Clone)";
				return asset;
			}
			GameObject root = CopyTree(source, null, source.name + "(Clone)", map);
			foreach (var pair in map.ToList())
			{
				if (pair.Key is Component c && !(c is Transform))
				{
					CopyFields(c, pair.Value, map);
					if (c is Behaviour b)
						((Behaviour)pair.Value).enabled = b.enabled;
				}
			}
			if (position.HasValue)
				root.transform.position = position.Value;
			if (rotation.HasValue)
				root.transform.rotation = rotation.Value;
			Engine.AddToScene(root);
			return map[original];
		}

		/// <summary>The objects and empty components of the copy, each original mapped to its copy.</summary>
		static GameObject CopyTree(GameObject source, Transform parent, string name, Dictionary<Object, Object> map)
		{
			var go = new GameObject(name, false);
			if (parent != null)
				go.transform.SetParent(parent, false);
			map[source] = go;
			map[source.transform] = go.transform;
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelfValue = source.activeSelfValue;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed)
					map[c] = go.AddComponentInternal(c.GetType());
			foreach (Transform child in source.transform.children)
				if (!child.gameObject.destroyed)
					CopyTree(child.gameObject, go.transform, child.name, map);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (MemberInfo m in CopiedMembers(from.GetType()))
				Set(m, to, CopyValue(Get(m, from), map));
			FillDefaults(to, 0);
		}

		/// <summary>A deep copy of saved data; references into the copied tree go to the copy.</summary>
		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null || value is string)
				return value;
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type t = value.GetType();
			if (value is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (IsList(t))
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			if (t.IsPrimitive || t.IsEnum || (t.IsValueType && t.Assembly == engine) || !IsSerializableType(t))
				return value;
			object result = t.IsValueType ? value : New(t);
			CopyFields(value, result, map);
			return result;
		}
	}
}
