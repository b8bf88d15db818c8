namespace Zenlelio.WELVIREL.NGPS.Layout
{
	using System.Collections.Generic;
	using Zenlelio.WELVIREL.Globals;

	/// <summary>
	/// What a layout arranges: the children, inside a rectangle that starts at the container's own
	/// origin, in its millimetres.
	/// </summary>
	public interface ILayoutContainer
	{
		IList<Element.Element> Children { get; }

		UnitRect LayoutRect { get; }
	}
}
