// Stands in for JsonFx.Json (JsonReader, JsonWriter): hands on to Newtonsoft.Json. Writes and reads the public
// (and [SerializeField]) instance fields that game-side types declare, never engine members nor properties;
// enums by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
	public static class JsonWriter
	{
		public static string Serialize(object value) { return JsonConvert.SerializeObject(value, GameFieldResolver.Settings); }
	}

	public static class JsonReader
	{
		public static T Deserialize<T>(string value) { return JsonConvert.DeserializeObject<T>(value, GameFieldResolver.Settings); }
	}

	class GameFieldResolver : DefaultContractResolver
	{
		internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings {
			ContractResolver = new GameFieldResolver(), ObjectCreationHandling = ObjectCreationHandling.Replace,
			Converters = { new StringEnumConverter() } };

		/// <summary>
		/// Only fields are gathered here, public ones or those marked SerializeField, unlike
		/// JsonFx, which also writes public properties and leaves private fields out.
		/// </summary>
		protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
		{
			List<JsonProperty> list = new List<JsonProperty>();
			for (Type t = type; t != null && !(t.Namespace == "UnityEngine" && typeof(UnityEngine.Object).IsAssignableFrom(t)); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(UnityEngine.SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
					{
						JsonProperty p = CreateProperty(f, memberSerialization);
						p.Readable = p.Writable = true;
						list.Add(p);
					}
			return list;
		}
	}
}
