using System;

/// <summary>
/// Marks a field that the scene must fill; the text, when given, says what it is for.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class RequiredAttribute : Attribute {
	public RequiredAttribute(string description = null) {
	}
}
