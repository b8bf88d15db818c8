namespace Zenlelio.WELVIREL.NGPS.Attributes
{
	using System;

	/// <summary>
	/// Names the type whose icon the designer shows for the class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class IconAttribute : Attribute
	{
		public IconAttribute(Type type)
		{
			Type = type;
		}

		public Type Type { get; }
	}
}
