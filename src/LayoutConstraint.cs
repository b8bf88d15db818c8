/*
 * Declares four layout constraint values, converted through the localizable enum converter.
 */
namespace Zenlelio.WELVIREL.NGPS.Layout
{
	using System;
	using System.ComponentModel;
	using Zenlelio.WELVIREL.PiWeb.Common.Localization;

	#region Type Definitions

	[TypeConverter(typeof(LocalizableEnumConverter))]
	public enum LayoutConstraint
	{
		None,
		KeepWidth,
		KeepHeight,
		KeepBoth
	}

	#endregion
}
