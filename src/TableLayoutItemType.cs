/*
 * Declares column and row item types, converted through the localizable enum converter.
 */
namespace Zenlelio.WELVIREL.NGPS.Layout
{
	using System.ComponentModel;
	using Zenlelio.WELVIREL.PiWeb.Common.Localization;

	#region Type Definitions

	[TypeConverter(typeof(LocalizableEnumConverter))]
	public enum TableLayoutItemType
	{
		Column,
		Row
	}

	#endregion
}
