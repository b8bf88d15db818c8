// Puts three elements into a container, arranges them in a grid of two columns, and prints where
// they stand and the grid's settings as saved.
using System;
using System.Globalization;
using System.Xml.Linq;
using Zenlelio.WELVIREL.Globals;
using Zenlelio.WELVIREL.NGPS.Element;
using Zenlelio.WELVIREL.NGPS.Layout;
using Zenlelio.WELVIREL.PiWeb.Serialization.Xml;

var container = new Container();
container.Transform.Size = new UnitSize(100, 50, PageUnit.Millimeter);
for (var i = 0; i < 3; i++)
{
	var element = new Element();
	element.Transform.Size = new UnitSize(10, 5, PageUnit.Millimeter);
	container.Children.Add(element);
}

var grid = new GridLayoutDefinition { Columns = 2 };
container.Layout = grid;
container.PerformLayout();

foreach (var element in container.Children)
{
	var location = element.Transform.Location.AsMm;
	var size = element.Transform.Size.AsMm;
	Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "at ({0}, {1}) mm, {2} x {3} mm", location.X, location.Y, size.Width, size.Height));
}

var saved = new XElement("Layout");
grid.Serialize(new XmlElementNode(saved));
Console.WriteLine(saved);
