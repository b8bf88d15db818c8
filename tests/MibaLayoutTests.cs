/*
 * Checks the Miba layout, which moves labels toward the container border in the direction of their
 * CAD location, and HolosLayoutHelper, which picks positions for points. Each test gets a fresh
 * 120 by 80 mm container on a page. The container holds an 80 by 40 mm image at (20,20), whose
 * inspection area spans 0 to 80 by 0 to 40.
 */
namespace Zenlelio.WELVIREL.NGPS.Layout.Tests
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using Xunit;
	using Zenlelio.WELVIREL.NGPS.Data.DataBinding;
	using Zenlelio.WELVIREL.NGPS.Data.Qdb.CadDataProvider;
	using Zenlelio.WELVIREL.NGPS.Element;
	using Zenlelio.WELVIREL.NGPS.Element.Image;
	using Zenlelio.WELVIREL.NGPS.Element.Label;
	using Zenlelio.WELVIREL.NGPS.Element.Line;

	public class MibaLayoutTests
	{
		/// <summary>The CAD locations that the caller of a container knows for its elements.</summary>
		private class CadLocations : ICadDataProvider
		{
			public Dictionary<Element, CadLocation[]> Locations { get; } = new Dictionary<Element, CadLocation[]>();

			public CadLocation[] GetElementCadLocations(Element element) =>
				Locations.TryGetValue(element, out var locations) ? locations : new CadLocation[0];
		}

		private readonly CadLocations _Cad = new CadLocations();
		private readonly Container _Container;
		private readonly ImageElement _Image = new ImageElement { MibaCadArea = new Rect(0, 0, 80, 40) };

		public MibaLayoutTests()
		{
			_Container = new Container(_Cad);
			_Container.Transform.Size = Build.Size(120, 80);
			new Page().Children.Add(_Container);
			_Image.Transform.Location = Build.Point(20, 20);
			_Image.Transform.Size = Build.Size(80, 40);
			_Container.Children.Add(_Image);
		}

		/// <summary>
		/// Adds a 10 by 5 mm label at (60,60). The flags can drop its data binding, its line to the
		/// image or its CAD location, and each of these keeps the label in place in the first test.
		/// </summary>
		private LabelElement Label(double cadX, double cadY, bool bound = true, bool joined = true, bool located = true)
		{
			var label = new LabelElement { DataBinding = bound ? new DataBinding("Characteristic") : null };
			label.Transform.Size = Build.Size(10, 5);
			label.Transform.Location = Build.Point(60, 60);
			_Cad.Locations[label] = located ? new[] { new CadLocation(new Point(cadX, cadY)) } : new CadLocation[0];
			_Container.Children.Add(label);
			if (joined)
			{
				_Container.Children.Add(new LineElement { Start = label, End = _Image });
			}
			return label;
		}

		private (double, double)[] Arrange(params LabelElement[] labels)
		{
			_Container.Layout = new MibaLayoutDefinition();
			_Container.PerformLayout();
			return labels.Select(l => (Build.Round(l.Transform.Location.AsMm.X), Build.Round(l.Transform.Location.AsMm.Y))).ToArray();
		}

		[Fact]
		public void LabelsMoveOutwardToTheBorderInTheDirectionOfTheirCadLocation()
		{
			// CAD x 70 lies right of the image centre and goes to the right border, x 10 goes to
			// the left border and y 5 goes to the top.
			var labels = new[] { Label(70, 22), Label(10, 22), Label(40, 5), Label(40, 30, bound: false), Label(40, 30, joined: false), Label(40, 30, located: false) };

			Assert.Equal(new[] { (106.0, 41.0), (3.0, 41.0), (55.0, 3.0), (60.0, 60.0), (60.0, 60.0), (60.0, 60.0) }, Arrange(labels));
		}

		[Fact]
		public void ALabelWhoseCadLocationIsOffTheImageStays()
		{
			// CAD x 90 lies outside the 80 mm wide area, so that label stays, while the next label
			// still moves.
			Assert.Equal(new[] { (60.0, 60.0), (106.0, 41.0) }, Arrange(Label(90, 22), Label(70, 22)));
		}

		[Fact]
		public void LabelsStayWhenNoImageHasInspectionInfo()
		{
			_Image.MibaCadArea = null;

			Assert.Equal(new[] { (60.0, 60.0) }, Arrange(Label(70, 22)));
		}

		[Fact]
		public void HelperHidesPointsOutsideTheRectangleAndOnTheCentre()
		{
			var helper = new HolosLayoutHelper(new Rect(0, 0, 100, 50), 10, 5) { Center = new Point(50, 25) };

			// (150,25) lies outside the rectangle and (50,25) is the centre, so only (80,25) is
			// visible, placed at (90,20).
			helper.Generate(new[] { new Point(150, 25), new Point(50, 25), new Point(80, 25) }, out var positions, out var visible);

			Assert.Equal(new[] { false, false, true }, visible);
			Assert.Equal(new Point(90, 20), positions[2]);
		}

		[Fact]
		public void HelperGivesPointsInTheSameDirectionTheNearestFreeCells()
		{
			var helper = new HolosLayoutHelper(new Rect(0, 0, 100, 50), 10, 5) { Center = new Point(50, 25) };

			helper.Generate(new[] { new Point(70, 25), new Point(80, 25), new Point(60, 25) }, out var positions, out var visible);

			Assert.Equal(new[] { true, true, true }, visible);
			Assert.Equal(new[] { new Point(90, 20), new Point(80, 10), new Point(90, 10) }, positions);
		}

		[Fact]
		public void HelperKeepsAnInnerCellThatHoldsAPointFree()
		{
			var helper = new HolosLayoutHelper(new Rect(0, 0, 100, 50), 10, 5) { Center = new Point(50, 25) };

			// Adding (85,15) changes the second point's position from (80,10), as in the previous
			// test, to (90,10).
			helper.Generate(new[] { new Point(70, 25), new Point(80, 25), new Point(85, 15) }, out var positions, out _);

			Assert.Equal(new[] { new Point(90, 20), new Point(90, 10), new Point(80, 0) }, positions);
		}
	}
}
