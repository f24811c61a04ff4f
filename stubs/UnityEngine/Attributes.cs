// Stand-in for the Unity engine's script attributes: SerializeField, RequireComponent and ExecuteInEditMode.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A non-public field so marked is copied by Instantiate.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	/// <summary>
	/// AddComponent adds the named components first when the object lacks them.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
