using UnityEngine;

/// <summary>
/// A finished request of the Server client.
/// </summary>
public class WWWRequest
{
	private readonly WWW www;

	public WWWRequest(WWW www)
	{
		this.www = www;
	}

	public string ResponseText()
	{
		return www.text;
	}
}
