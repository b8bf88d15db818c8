namespace Zenlelio.WELVIREL.NGPS.Layout.Tests
{
	using System.Linq;
	using Zenlelio.WELVIREL.Globals;
	using Zenlelio.WELVIREL.NGPS.Element;

	/// <summary>Builds containers of plain elements and reads where the elements stand.</summary>
	internal static class Build
	{
		public static UnitSize Size(double width, double height) => new UnitSize(width, height, PageUnit.Millimeter);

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

		public static (double, double)[] Locations(Container container) =>
			container.Children.Select(e => (e.Transform.Location.AsMm.X, e.Transform.Location.AsMm.Y)).ToArray();

		public static (double, double)[] Sizes(Container container) =>
			container.Children.Select(e => (e.Transform.Size.AsMm.Width, e.Transform.Size.AsMm.Height)).ToArray();
	}
}
