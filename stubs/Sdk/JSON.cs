// Stand-in for the MiniJSON-style JSON class: decodes JSON text into Hashtable, ArrayList, string, double,
// bool or null (parsing done by LitJson).
using System.Collections;
using LitJson;

public static class JSON
{
	/// <summary>
	/// Null when the text is not JSON.
	/// </summary>
	public static object JsonDecode(string json)
	{
		try
		{
			return Convert(JsonMapper.ToObject(json));
		}
		catch (JsonException)
		{
			return null;
		}
	}

	private static object Convert(JsonData data)
	{
		if (data == null)
		{
			return null;
		}
		switch (data.GetJsonType())
		{
			case JsonType.Object:
				Hashtable table = new Hashtable();
				foreach (string key in data.Keys)
				{
					table[key] = Convert(data[key]);
				}
				return table;
			case JsonType.Array:
				ArrayList list = new ArrayList();
				foreach (JsonData item in (IList)data)
				{
					list.Add(Convert(item));
				}
				return list;
			case JsonType.String:
				return (string)data;
			case JsonType.Boolean:
				return (bool)data;
			case JsonType.Int:
				return (double)(int)data;
			case JsonType.Long:
				return (double)(long)data;
			default:
				return (double)data;
		}
	}
}
