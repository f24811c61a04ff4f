// Stand-in for the Boomlagoon JSON library's JSONArray and JSONValue (the game's own JsonObject is not
// here): parsing is done by LitJson.
using System.Collections;
using System.Collections.Generic;
using LitJson;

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
			return data.ToJson();
		}
	}

	public class JSONArray : IEnumerable<JSONValue>
	{
		private readonly List<JSONValue> values = new List<JSONValue>();

		public static JSONArray Parse(string text)
		{
			JSONArray array = new JSONArray();
			foreach (JsonData item in (IList)JsonMapper.ToObject(text))
			{
				array.values.Add(new JSONValue(item));
			}
			return array;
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
