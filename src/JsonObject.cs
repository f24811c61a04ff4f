using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using LitJson;

namespace Boomlagoon.JSON
{
	/// <summary>
	/// Base of the game's JSON messages. An object carries its class name in "_t"; reading builds
	/// that game class and fills its public fields by name (enums by name, lists, dictionaries and
	/// nested objects by the field's type); unknown keys are skipped.
	/// </summary>
	public class JsonObject
	{
		public static JsonObject Deserialize(string json)
		{
			return DeserializeJson(JsonMapper.ToObject(json));
		}

		public static JsonObject DeserializeJson(JsonData data)
		{
			return (JsonObject)Read(data, typeof(JsonObject));
		}

		public string SerializeJson()
		{
			return Write(this).ToJson();
		}

		internal static object Read(JsonData data, Type type)
		{
			if (data == null)
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}

			if (data.IsObject && data.ContainsKey("_t"))
			{
				Type named = typeof(JsonObject).Assembly.GetType((string)data["_t"]);
				if (named == null || !type.IsAssignableFrom(named))
				{
					throw new FormatException("Unknown type " + data["_t"] + " for " + type.Name);
				}

				type = named;
			}

			if (data.IsArray)
			{
				Type item = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
				for (int i = 0; i < data.Count; i++)
				{
					list.Add(Read(data[i], item));
				}

				return list;
			}

			if (!data.IsObject)
			{
				object value = data.IsString ? (string)data : data.IsBoolean ? (bool)data : data.IsDouble ? (double)data : data.IsLong ? (long)data : (object)(int)data;
				return Key(value.ToString(), type, value);
			}

			if (typeof(IDictionary).IsAssignableFrom(type))
			{
				Type[] args = type.GetGenericArguments();
				IDictionary dictionary = (IDictionary)Activator.CreateInstance(type);
				foreach (string key in data.Keys)
				{
					dictionary[Key(key, args[0], key)] = Read(data[key], args[1]);
				}

				return dictionary;
			}

			object result = Activator.CreateInstance(type, true);
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!field.IsNotSerialized && data.ContainsKey(field.Name))
				{
					field.SetValue(result, Read(data[field.Name], field.FieldType));
				}
			}

			return result;
		}

		private static object Key(string text, Type type, object value)
		{
			if (type.IsEnum)
			{
				return Enum.Parse(type, text);
			}

			return type == typeof(object) ? value : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		internal static JsonData Write(object value)
		{
			if (value == null || value is JsonData)
			{
				return (JsonData)value;
			}

			if (value is string || value is Enum)
			{
				return new JsonData(value.ToString());
			}

			if (value is bool || value is int || value is long || value is double)
			{
				return new JsonData(value);
			}

			if (value is float)
			{
				return new JsonData((double)(float)value);
			}

			JsonData data = new JsonData();
			if (value is IDictionary)
			{
				data.SetJsonType(JsonType.Object);
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					data[entry.Key.ToString()] = Write(entry.Value);
				}
			}
			else if (value is IList)
			{
				data.SetJsonType(JsonType.Array);
				foreach (object item in (IList)value)
				{
					data.Add(Write(item));
				}
			}
			else
			{
				data["_t"] = value.GetType().Name;
				foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					if (!field.IsNotSerialized)
					{
						data[field.Name] = Write(field.GetValue(value));
					}
				}
			}

			return data;
		}
	}
}
