/*
 * Checks the grid layout, whose cells are sized by their largest element, and the adjusting grid,
 * which splits the padded container into weighted cells and fits the elements into them; the
 * constrained variant is checked too. In a 100 by 50 mm container with 2 mm padding, the adjusting
 * grid shares 96 by 46 mm, less 2 mm between cells.
 */
namespace Zenlelio.WELVIREL.NGPS.Layout.Tests
{
	using System.Xml.Linq;
	using Xunit;
	using Zenlelio.WELVIREL.NGPS.Element;
	using Zenlelio.WELVIREL.PiWeb.Serialization.Xml;

	public class GridLayoutTests
	{
		[Fact]
		public void GridOfThreeWithTwoColumns()
		{
			var container = Build.Container(100, 50, (10, 5), (10, 5), (10, 5));
			container.Layout = new GridLayoutDefinition { Columns = 2 };
			container.PerformLayout();

			Assert.Equal(new[] { (2.0, 2.0), (14.0, 2.0), (2.0, 9.0) }, Build.Locations(container));
		}

		[Fact]
		public void GridWithNoColumnsSetOrLoadedLaysOutOneColumn()
		{
			var loaded = new GridLayoutDefinition();
			// Load hands the ColCount child element to Deserialize, so a zero column count read
			// from XML meets the same rule as one set directly.
			XmlElementNode.Load(new XElement("Layout", new XElement("ColCount", 0)), loaded.Deserialize);
			foreach (var definition in new[] { new GridLayoutDefinition { Columns = 0 }, loaded })
			{
				var container = Build.Container(100, 50, (10, 5), (10, 5));
				container.Layout = definition;
				container.PerformLayout();

				Assert.Equal(1, definition.Columns);
				Assert.Equal(new[] { (2.0, 2.0), (2.0, 9.0) }, Build.Locations(container));
			}
		}

		[Fact]
		public void GridSizesColumnsAndRowsByTheirLargestElementAndCentresEachElement()
		{
			var container = Build.Container(100, 50, (10, 5), (20, 9), (6, 4));
			container.Layout = new GridLayoutDefinition { Columns = 2 };
			container.PerformLayout();

			// Column widths are 10 and 20 and row heights are 9 and 4. The first element sits at y
			// 2 + (9-5)/2 = 4; the third sits at x 2 + (10-6)/2 = 4 and y 2+9+2 = 13.
			Assert.Equal(new[] { (2.0, 4.0), (14.0, 2.0), (4.0, 13.0) }, Build.Locations(container));
		}

		[Fact]
		public void ChangingTheDefinitionRearrangesAtTheNextLayout()
		{
			var container = Build.Container(100, 50, (10, 5), (10, 5), (10, 5));
			var grid = new GridLayoutDefinition { Columns = 2 };
			container.Layout = grid;
			container.PerformLayout();

			grid.Columns = 3;
			container.PerformLayout();

			Assert.Equal(new[] { (2.0, 2.0), (14.0, 2.0), (26.0, 2.0) }, Build.Locations(container));
		}

		[Fact]
		public void AdjustingGridWeighsTheCellsAndFitsTheElementsIntoThem()
		{
			var container = Build.Container(100, 50, (10, 5), (10, 5), (10, 5));
			container.Layout = new AdjustingGridLayoutDefinition { ItemPercentages = ItemPercentages.Parse("1; 1; 2") };
			container.PerformLayout();

			// 96 less two 2 mm gaps leaves 92, split 1:1:2 into 23, 23 and 46, so x runs 2, 27,
			// 52.
			Assert.Equal(new[] { (2.0, 2.0), (27.0, 2.0), (52.0, 2.0) }, Build.Locations(container));
			Assert.Equal(new[] { (23.0, 46.0), (23.0, 46.0), (46.0, 46.0) }, Build.Sizes(container));
		}

		[Fact]
		public void AdjustingGridVerticalSwapsTheAxes()
		{
			var container = Build.Container(100, 50, (10, 5), (10, 5), (10, 5));
			container.Layout = new AdjustingGridLayoutDefinition(3, LayoutOrientation.Vertical) { ItemPercentages = ItemPercentages.Parse("1; 1; 2") };
			container.PerformLayout();

			Assert.Equal(new[] { (2.0, 2.0), (2.0, 14.5), (2.0, 27.0) }, Build.Locations(container));
			Assert.Equal(new[] { (96.0, 10.5), (96.0, 10.5), (96.0, 21.0) }, Build.Sizes(container));
		}

		[Fact]
		public void AdjustingGridWrapsIntoLinesAndCountsMissingWeightsAsOne()
		{
			var container = Build.Container(100, 50, (10, 5), (10, 5), (10, 5));
			container.Layout = new AdjustingGridLayoutDefinition(2, LayoutOrientation.Horizontal) { ItemPercentages = ItemPercentages.Parse("3") };
			container.PerformLayout();

			Assert.Equal(new[] { (2.0, 2.0), (74.5, 2.0), (2.0, 26.0) }, Build.Locations(container));
			// The weight 3 and a missing second weight counted as 1 split 94 into 70.5 and 23.5.
			// Two lines share 44 as 22 each, so the third element starts the second line at y 26.
			Assert.Equal(new[] { (70.5, 22.0), (23.5, 22.0), (70.5, 22.0) }, Build.Sizes(container));
		}

		[Fact]
		public void AdjustingGridLeavesAPinnedElementButKeepsItsCell()
		{
			var container = Build.Container(100, 50, (10, 5), (10, 5), (10, 5));
			container.Children[1].Pinned = true;
			container.Children[1].Transform.Location = Build.Point(50, 40);
			container.Layout = new AdjustingGridLayoutDefinition();
			container.PerformLayout();

			// The three default cells are 92/3 ≈ 30.667 wide. The pinned middle element keeps its
			// place and size, and the third element still takes the third cell at x 67.333.
			Assert.Equal(new[] { (2.0, 2.0), (50.0, 40.0), (67.333, 2.0) }, Build.Locations(container));
			Assert.Equal((10.0, 5.0), Build.Sizes(container)[1]);
		}

		[Fact]
		public void AdjustingGridCentresElementsThatMayNotBeResizedOrKeepsTheWidthOrHeightItIsToldTo()
		{
			var container = Build.Container(100, 50, (10, 5), (10, 5), (10, 5));
			container.Children[0].Transform.AllowedTransformations = AllowedTransformation.Location;
			container.Children[1].Transform.AllowedTransformations = AllowedTransformation.None;
			container.Layout = new AdjustingGridLayoutDefinition { AdjustElementHeight = false };
			container.PerformLayout();

			// The first element may only move, so it is centred in its cell at 2 + (30.667-10)/2 =
			// 12.333 and 2 + (46-5)/2 = 22.5. The second, allowed nothing, stays at 0,0. The third
			// keeps its 5 mm height and is centred down the cell.
			Assert.Equal(new[] { (12.333, 22.5), (0.0, 0.0), (67.333, 22.5) }, Build.Locations(container));
			Assert.Equal(new[] { (10.0, 5.0), (10.0, 5.0), (30.667, 5.0) }, Build.Sizes(container));
		}

		[Fact]
		public void AdjustingGridClampsTheNumberOfItems()
		{
			Assert.Equal(1, new AdjustingGridLayoutDefinition(0, LayoutOrientation.Horizontal).NumberOfItems);
			var definition = new AdjustingGridLayoutDefinition(80, LayoutOrientation.Horizontal);
			Assert.Equal(50, definition.NumberOfItems);

			var changes = 0;
			definition.PropertyChanged += (sender, e) => changes++;
			definition.NumberOfItems = 70;
			definition.NumberOfItems = 0;

			Assert.Equal(1, definition.NumberOfItems);
			// Setting 70 clamps to 50, the value already held, and raises no event. Setting 0
			// clamps to 1, the only change counted.
			Assert.Equal(1, changes);
		}

		[Theory]
		[InlineData(LayoutConstraint.None, 30.667, 46)]
		[InlineData(LayoutConstraint.KeepWidth, 10, 46)]
		[InlineData(LayoutConstraint.KeepHeight, 30.667, 5)]
		[InlineData(LayoutConstraint.KeepBoth, 10, 5)]
		public void ConstrainedAdjustingGridKeepsTheSidesItsConstraintNames(LayoutConstraint constraint, double width, double height)
		{
			var container = Build.Container(100, 50, (10, 5), (40, 60), (10, 5));
			container.Layout = new ConstrainedAdjustingGridLayoutDefinition(3, LayoutOrientation.Horizontal, constraint);
			container.PerformLayout();

			Assert.IsType<ConstrainedAdjustingGridLayoutHandler>(container.LayoutHandler);
			Assert.Equal((width, height), Build.Sizes(container)[0]);
			// The 40 by 60 element is expected at the 30.667 by 46 cell size under every
			// constraint.
			Assert.Equal((30.667, 46.0), Build.Sizes(container)[1]);
		}
	}
}
