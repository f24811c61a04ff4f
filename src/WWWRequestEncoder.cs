using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using LitJson;
using UnityEngine;

/// <summary>
/// Reads the Server client's answers. An empty or unreadable answer gives null; a server error
/// {"error":"..."} throws ErrorException.
/// </summary>
public static class WWWRequestEncoder
{
	public static T DecodeResponse<T>(WWWRequest request, Func<JsonData, T> parse)
	{
		JsonData data = Parse(request);
		return data == null ? default(T) : parse(data);
	}

	/// <summary>
	/// Without a parse function each item is read by its "_t" type name.
	/// </summary>
	public static List<T> DecodeResponseArray<T>(WWWRequest request, Func<JsonData, T> parse)
	{
		JsonData data = Parse(request);
		if (data == null || !data.IsArray)
		{
			return null;
		}

		List<T> list = new List<T>();
		for (int i = 0; i < data.Count; i++)
		{
			list.Add(parse != null ? parse(data[i]) : (T)(object)JsonObject.DeserializeJson(data[i]));
		}

		return list;
	}

	private static JsonData Parse(WWWRequest request)
	{
		string text = request.ResponseText();
		if (string.IsNullOrEmpty(text))
		{
			return null;
		}

		JsonData data;
		try
		{
			data = JsonMapper.ToObject(text);
		}
		catch (JsonException e)
		{
			Debug.LogError("Unreadable server answer: " + e.Message);
			return null;
		}

		if (data.IsObject && data.ContainsKey("error"))
		{
			throw new ErrorException((string)data["error"]);
		}

		return data;
	}
}
