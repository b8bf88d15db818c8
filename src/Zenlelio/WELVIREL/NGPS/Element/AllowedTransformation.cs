/*
 * Flags naming what a layout may change; All is Location plus Size.
 */
namespace Zenlelio.WELVIREL.NGPS.Element
{
	using System;

	[Flags]
	public enum AllowedTransformation
	{
		None = 0,
		Location = 1,
		Size = 2,
		All = Location | Size
	}
}
