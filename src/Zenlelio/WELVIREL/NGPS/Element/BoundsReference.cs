/*
 * The reference that GetBounds takes for the rectangle it returns.
 */
namespace Zenlelio.WELVIREL.NGPS.Element
{
	public enum BoundsReference
	{
		Element,
		PresentableObject,
		PointBounds
	}
}
