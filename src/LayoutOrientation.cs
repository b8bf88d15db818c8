/*
 * Declares the two orientations the wrapping flow handler switches on, and its property-grid
 * metadata names the enum itself as the resource type.
 */
namespace Zenlelio.WELVIREL.NGPS.Layout
{
	using System.ComponentModel;
	using Zenlelio.WELVIREL.PiWeb.Common.Localization;
	using Zenlelio.WELVIREL.PiWeb.PropertyGrid.Metadata;

	#region Type Definitions

	[EnumPropertyMetadata(ResourceType = typeof(LayoutOrientation))]
	[TypeConverter(typeof(LocalizableEnumConverter))]
	public enum LayoutOrientation
	{
		Horizontal,
		Vertical
	}

	#endregion
}
