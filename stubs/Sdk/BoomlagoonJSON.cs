// Stand-in for the Boomlagoon JSON library's JSONArray and JSONValue (the game's own JsonObject is not
// here): parsing is done by LitJson.
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Boomlagoon.JSON
{
	public class JSONValue
	{
		private readonly JsonData data;

		internal JSONValue(JsonData data)
		{
			this.data = data;
		}

		/// <summary>
		/// The JSON text of this value.
		/// </summary>
		public override string ToString()
		{
			return data == null ? "null" : data.ToJson();
		}
	}

	public class JSONArray : IEnumerable<JSONValue>
	{
		private readonly List<JSONValue> values = new List<JSONValue>();

		/// <summary>
		/// Null, with an error logged, when the text is not a JSON array.
		/// </summary>
		public static JSONArray Parse(string text)
		{
			try
			{
				JsonData data = JsonMapper.ToObject(text);
				if (data.IsArray)
				{
					JSONArray array = new JSONArray();
					foreach (JsonData item in (IList)data)
					{
						array.values.Add(new JSONValue(item));
					}
					return array;
				}
			}
			catch (JsonException)
			{
			}
			Debug.LogError("JSONArray: not a JSON array: " + text);
			return null;
		}

		public IEnumerator<JSONValue> GetEnumerator()
		{
			return values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
