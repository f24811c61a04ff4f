using System;
using System.Reflection;
using LitJson;

namespace Boomlagoon.JSON
{
	/// <summary>
	/// Base of the game's JSON objects read by their class name in "_t": reading builds that game
	/// class and fills it with Utils.FromJson.
	/// </summary>
	public class JsonObject
	{
		public static JsonObject Deserialize(string json)
		{
			return DeserializeJson(JsonMapper.ToObject(json));
		}

		public static JsonObject DeserializeJson(JsonData data)
		{
			Type type = typeof(JsonObject).Assembly.GetType((string)data["_t"]);
			if (type == null || !typeof(JsonObject).IsAssignableFrom(type))
			{
				throw new FormatException("Unknown type " + data["_t"]);
			}

			MethodInfo fromJson = typeof(Utils).GetMethod("FromJson", BindingFlags.Static | BindingFlags.NonPublic, new[] { typeof(JsonData) });
			return (JsonObject)fromJson.MakeGenericMethod(type).Invoke(null, new object[] { data });
		}
	}
}
