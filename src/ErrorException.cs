using System;

/// <summary>
/// A server answer of the form {"error":"..."}.
/// </summary>
public class ErrorException : Exception
{
	public string error;

	public ErrorException(string error) : base("Server error: " + error)
	{
		this.error = error;
	}
}
