using System;

/// <summary>
/// Marks a field kept for old prefabs, with what to use instead.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class OutdatedAttribute : Attribute
{
	public OutdatedAttribute(string message)
	{
	}
}
