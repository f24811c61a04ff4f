using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;

public static class Utils
{
	private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public static int GetUnixTime()
	{
		return GetUnixTime(DateTime.UtcNow);
	}

	public static int GetUnixTime(DateTime time)
	{
		return (int)(time.ToUniversalTime() - Epoch).TotalSeconds;
	}

	public static long UnixTimeMillis()
	{
		return (long)(DateTime.UtcNow - Epoch).TotalMilliseconds;
	}

	/// <summary>
	/// Appends the value, separated from what is already there by a semicolon.
	/// </summary>
	public static void AppendSemicolon(StringBuilder sb, string value)
	{
		if (sb.Length > 0)
		{
			sb.Append(';');
		}
		sb.Append(value);
	}

	public static string GetDeviceName()
	{
		return SystemInfo.deviceName;
	}

	/// <summary>
	/// The Android API level the system reports ("API-29"), or 0 elsewhere.
	/// </summary>
	public static int GetPlatformSDKLevel()
	{
		Match match = Regex.Match(SystemInfo.operatingSystem ?? "", @"API-(\d+)");
		return match.Success ? int.Parse(match.Groups[1].Value) : 0;
	}

	public static string Format00(int value)
	{
		return value.ToString("00");
	}

	/// <summary>
	/// The text of a data file shipped beside the game.
	/// </summary>
	internal static string ReadDataFile(string name)
	{
		return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, name));
	}

	/// <summary>
	/// Reads JSON into T by field names; lists come from arrays, dictionaries from objects
	/// whose keys are parsed to the key type, enums from names or numbers.
	/// </summary>
	internal static T FromJson<T>(JsonData data)
	{
		return (T)FromJson(data, typeof(T));
	}

	private static object FromJson(JsonData data, Type type)
	{
		if (data == null)
		{
			return null;
		}
		if (data.IsArray)
		{
			IList list = (IList)Activator.CreateInstance(type);
			foreach (JsonData item in data)
			{
				list.Add(FromJson(item, type.GetGenericArguments()[0]));
			}
			return list;
		}
		if (!data.IsObject)
		{
			JsonType json = data.GetJsonType();
			return ToType(json == JsonType.String ? (string)data : json == JsonType.Int ? (int)data : json == JsonType.Long ? (long)data
				: json == JsonType.Double ? (double)data : (object)(bool)data, type);
		}
		object result = Activator.CreateInstance(type);
		IDictionary dictionary = result as IDictionary;
		foreach (string key in data.Keys)
		{
			if (dictionary != null)
			{
				dictionary.Add(ToType(key, type.GetGenericArguments()[0]), FromJson(data[key], type.GetGenericArguments()[1]));
				continue;
			}
			FieldInfo field = type.GetField(key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (field != null)
			{
				field.SetValue(result, FromJson(data[key], field.FieldType));
			}
		}
		return result;
	}

	private static object ToType(object value, Type type)
	{
		if (type == typeof(pint))
		{
			return (pint)System.Convert.ToInt32(value);
		}
		if (type.IsEnum)
		{
			return value is string ? Enum.Parse(type, (string)value) : Enum.ToObject(type, value);
		}
		return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}
}
