// Stand-in for the Unity engine: JsonUtility, on System.Text.Json. As in the engine, an object is
// read through its fields (public ones and [SerializeField] ones), not its properties.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions s_options = CreateOptions(false);

		static JsonSerializerOptions CreateOptions(bool pretty)
		{
			DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
			resolver.Modifiers.Add(FieldsOnly);
			// IncludeFields takes every public field, including [NonSerialized] ones and those of
			// classes not marked [Serializable], while Unity's JsonUtility skips both.
			return new JsonSerializerOptions { IncludeFields = true, WriteIndented = pretty, TypeInfoResolver = resolver };
		}

		static void FieldsOnly(JsonTypeInfo typeInfo)
		{
			if (typeInfo.Kind != JsonTypeInfoKind.Object) return;
			for (int i = typeInfo.Properties.Count - 1; i >= 0; i--)
			{
				if (!(typeInfo.Properties[i].AttributeProvider is FieldInfo))
					typeInfo.Properties.RemoveAt(i);
			}
			HashSet<string> names = new HashSet<string>();
			foreach (JsonPropertyInfo property in typeInfo.Properties) names.Add(property.Name);
			for (Type type = typeInfo.Type; type != null && type != typeof(object); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.GetCustomAttribute<SerializeField>() == null || names.Contains(field.Name)) continue;
					FieldInfo captured = field;
					JsonPropertyInfo property = typeInfo.CreateJsonPropertyInfo(field.FieldType, field.Name);
					property.Get = obj => captured.GetValue(obj);
					property.Set = (obj, value) => captured.SetValue(obj, value);
					typeInfo.Properties.Add(property);
					names.Add(field.Name);
				}
			}
		}

		public static T FromJson<T>(string json)
		{
			if (string.IsNullOrEmpty(json)) return default(T);
			return JsonSerializer.Deserialize<T>(json, s_options);
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
			object read = JsonSerializer.Deserialize(json, objectToOverwrite.GetType(), s_options);
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				for (Type type = objectToOverwrite.GetType(); type != null && type != typeof(object); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						JsonElement element;
						if (document.RootElement.TryGetProperty(field.Name, out element))
							field.SetValue(objectToOverwrite, field.GetValue(read));
					}
				}
			}
		}
	}
}
