/*
 * Test helpers that build a container of plain elements sized in millimetres, then read back each
 * child's location or size in the container's child order. Each value comes back as a millimetre
 * pair rounded to three decimals, so tests can compare them with literal tuples.
 */
namespace Zenlelio.WELVIREL.NGPS.Layout.Tests
{
	using System.Linq;
	using Zenlelio.WELVIREL.Globals;
	using Zenlelio.WELVIREL.NGPS.Element;

	/// <summary>Builds containers of plain elements and reads where the elements stand.</summary>
	internal static class Build
	{
		public static UnitSize Size(double width, double height) => new UnitSize(width, height, PageUnit.Millimeter);

		public static UnitPoint Point(double x, double y) => new UnitPoint(x, y, PageUnit.Millimeter);

		public static Container Container(double width, double height, params (double Width, double Height)[] elements)
		{
			var container = new Container();
			container.Transform.Size = Size(width, height);
			foreach (var (w, h) in elements)
			{
				var element = new Element();
				element.Transform.Size = Size(w, h);
				container.Children.Add(element);
			}
			return container;
		}

		/// <summary>
		/// Meant to be read after PerformLayout. Rounding to three places lets a value such as 92/3
		/// compare equal to 30.667.
		/// </summary>
		public static (double, double)[] Locations(Container container) =>
			container.Children.Select(e => (Round(e.Transform.Location.AsMm.X), Round(e.Transform.Location.AsMm.Y))).ToArray();

		public static (double, double)[] Sizes(Container container) =>
			container.Children.Select(e => (Round(e.Transform.Size.AsMm.Width), Round(e.Transform.Size.AsMm.Height))).ToArray();

		public static double Round(double value) => System.Math.Round(value, 3);
	}
}
