/*
 * Lays out four children in a container with different TableLayoutDefinition settings and checks
 * the resulting positions and sizes in millimetres. Table is the shared entry point: it builds the
 * container, assigns the layout and runs PerformLayout before the assertions read the children.
 * The last test uses labels instead, to check preferred sizing.
 */
namespace Zenlelio.WELVIREL.NGPS.Layout.Tests
{
	using System.Drawing;
	using System.Xml.Linq;
	using Xunit;
	using Zenlelio.WELVIREL.Globals;
	using Zenlelio.WELVIREL.NGPS.Element;
	using Zenlelio.WELVIREL.NGPS.Element.Label;
	using Zenlelio.WELVIREL.PiWeb.Serialization.Xml;

	public class TableLayoutTests
	{
		private static Container Table(TableLayoutDefinition definition)
		{
			// The four children keep the sizes 10x5, 20x5, 10x8 and 5x5 when nothing is stretched,
			// as the KeepBoth test confirms.
			var container = Build.Container(100, 50, (10, 5), (20, 5), (10, 8), (5, 5));
			container.Layout = definition;
			container.PerformLayout();
			return container;
		}

		[Fact]
		public void DefaultTableStretchesEachElementToItsUnifiedCell()
		{
			var container = Table(new TableLayoutDefinition());

			// With the defaults, three cells fit in a row and every cell is 20x8, the largest
			// width and height. x steps by 21 (cell 20 plus gap 1), y steps by 9 (cell 8 plus gap
			// 1), and all cells start at an offset of 1.
			Assert.Equal(new[] { (1.0, 1.0), (22.0, 1.0), (43.0, 1.0), (1.0, 10.0) }, Build.Locations(container));
			Assert.All(Build.Sizes(container), size => Assert.Equal((20.0, 8.0), size));
		}

		[Fact]
		public void KeptSizesStandAlignedInCellsSizedByTheirLargestElement()
		{
			var container = Table(new TableLayoutDefinition { UnifyColumnWidth = false, UnifyRowHeight = false, Constraint = LayoutConstraint.KeepBoth, CellAlignment = ContentAlignment.MiddleCenter });

			// Column widths are 10, 20 and 10, and row heights are 8 and 5. Element 0 (10x5) is
			// centred in its 10x8 cell at y = 1 + (8 - 5) / 2 = 2.5. Element 3 (5x5) is centred in
			// a 10-wide cell at x = 1 + (10 - 5) / 2 = 3.5.
			Assert.Equal(new[] { (1.0, 2.5), (12.0, 2.5), (33.0, 1.0), (3.5, 10.0) }, Build.Locations(container));
			Assert.Equal(new[] { (10.0, 5.0), (20.0, 5.0), (10.0, 8.0), (5.0, 5.0) }, Build.Sizes(container));
		}

		[Fact]
		public void BottomRightAlignmentPutsAKeptElementInTheCellsFarCorner()
		{
			var container = Table(new TableLayoutDefinition { Constraint = LayoutConstraint.KeepBoth, CellAlignment = ContentAlignment.BottomRight });

			// Cells stay 20x8, so element 0 (10x5) sits at x = 1 + 20 - 10 = 11 and y = 1 + 8 - 5
			// = 4. Element 3 (5x5) sits at 1 + 15 = 16 and 10 + 3 = 13.
			Assert.Equal(new[] { (11.0, 4.0), (22.0, 4.0), (53.0, 1.0), (16.0, 13.0) }, Build.Locations(container));
		}

		[Theory]
		[InlineData(LayoutConstraint.KeepWidth, 10, 8)]
		[InlineData(LayoutConstraint.KeepHeight, 20, 5)]
		public void ConstraintKeepsOneSideAndStretchesTheOther(LayoutConstraint constraint, double width, double height)
		{
			var container = Table(new TableLayoutDefinition { Constraint = constraint });

			// Element 0 is 10x5 in a 20x8 cell: KeepWidth gives 10x8 and KeepHeight gives 20x5.
			Assert.Equal((width, height), Build.Sizes(container)[0]);
		}

		[Fact]
		public void RowsFilledDownEachColumnFirst()
		{
			var container = Table(new TableLayoutDefinition { ItemType = TableLayoutItemType.Row, NumberOfItems = 2, Direction = LayoutOrientation.Vertical });

			// With two items per column in the vertical direction, elements fill (1,1) then (1,10)
			// before moving to the next column at x = 22.
			Assert.Equal(new[] { (1.0, 1.0), (1.0, 10.0), (22.0, 1.0), (22.0, 10.0) }, Build.Locations(container));
		}

		[Fact]
		public void HeaderHeightMovesEveryRowDown()
		{
			var container = Table(new TableLayoutDefinition { HeaderHeight = new UnitValue(5, PageUnit.Millimeter) });

			// The 5 mm header adds 5 to every y, so 1 becomes 6 and 10 becomes 15.
			Assert.Equal(new[] { (1.0, 6.0), (22.0, 6.0), (43.0, 6.0), (1.0, 15.0) }, Build.Locations(container));
		}

		[Fact]
		public void ATableLoadedWithNoItemsPlacesNothing()
		{
			var definition = new TableLayoutDefinition();
			// Zero items are accepted by Deserialize, and the layout then leaves every child at
			// the origin with its own size.
			XmlElementNode.Load(new XElement("Layout", new XElement("NumberOfItems", 0)), definition.Deserialize);
			var container = Table(definition);

			Assert.All(Build.Locations(container), location => Assert.Equal((0.0, 0.0), location));
			Assert.Equal(new[] { (10.0, 5.0), (20.0, 5.0), (10.0, 8.0), (5.0, 5.0) }, Build.Sizes(container));
		}

		[Fact]
		public void PreferredSizeSizesLabelsToTheirText()
		{
			var container = new Container();
			var shortLabel = new LabelElement { Text = "Id" };
			var longLabel = new LabelElement { Text = "A much longer caption" };
			container.Children.Add(shortLabel);
			container.Children.Add(longLabel);
			container.Layout = new TableLayoutDefinition { NumberOfItems = 2, UnifyColumnWidth = false, UsePreferredSize = true };
			container.PerformLayout();

			Assert.True(longLabel.Transform.Size.Width.AsMm > shortLabel.Transform.Size.Width.AsMm);
			// Each label takes exactly its preferred size because UsePreferredSize is on and
			// column widths are not unified.
			Assert.Equal(longLabel.GetPreferredSize().AsMm, longLabel.Transform.Size.AsMm);
			Assert.Equal(shortLabel.GetPreferredSize().AsMm, shortLabel.Transform.Size.AsMm);
		}
	}
}
