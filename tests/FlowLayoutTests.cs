/*
 * Checks the horizontal, vertical and wrapping flow layouts by setting a container's Layout,
 * calling PerformLayout and comparing the children's rounded millimetre locations and sizes. The
 * default 2 mm padding shows in every expected value. Some tests change the definition or the
 * container after a first layout, to check that the next PerformLayout uses the new values.
 */
namespace Zenlelio.WELVIREL.NGPS.Layout.Tests
{
	using System.Linq;
	using System.Windows;
	using Xunit;
	using Zenlelio.WELVIREL.Globals;
	using Zenlelio.WELVIREL.NGPS.Element;

	public class FlowLayoutTests
	{
		/// <summary>
		/// The sizes differ so that centring across the flow gives distinct offsets: in a 20 mm
		/// high row the 5 mm elements sit at y 7.5 and the 8 mm one at 6.
		/// </summary>
		private static readonly (double, double)[] Mixed = { (10, 5), (20, 5), (10, 8) };

		[Fact]
		public void HorizontalFlowPlacesTheElementsInOneRowCentredAcross()
		{
			var container = Build.Container(100, 20, Mixed);
			container.Layout = new HorizontalFlowLayoutDefinition();
			container.PerformLayout();

			// x runs 2, 2+10+2 = 14, 14+20+2 = 36.
			Assert.Equal(new[] { (2.0, 7.5), (14.0, 7.5), (36.0, 6.0) }, Build.Locations(container));
			Assert.Equal(new Size(92, 20), container.LayoutHandler!.AvailableLayoutSize.AsMm);
			Assert.Equal(new Rect(0, 0, 92, 20), container.LayoutHandler.LayoutRect.AsMm);
		}

		[Fact]
		public void ReverseLaysOutLastToFirstAndKeepsTheContainersOrder()
		{
			var container = Build.Container(100, 20, Mixed);
			var elements = container.Children.ToList();
			container.Layout = new HorizontalFlowLayoutDefinition { Reverse = true };
			container.PerformLayout();

			// The last element takes x 2 and the first takes x 36, each keeping its own centring,
			// while the Children list stays in its order.
			Assert.Equal(new[] { (36.0, 7.5), (14.0, 7.5), (2.0, 6.0) }, Build.Locations(container));
			Assert.Equal(elements, container.Children);
		}

		[Fact]
		public void VerticalFlowPlacesTheElementsInOneColumnCentredAcross()
		{
			var container = Build.Container(40, 100, Mixed);
			container.Layout = new VerticalFlowLayoutDefinition();
			container.PerformLayout();

			// Across the 40 mm width, x is (40-10)/2 = 15 or (40-20)/2 = 10; down the column, y
			// runs 2, 9, 16.
			Assert.Equal(new[] { (15.0, 2.0), (10.0, 9.0), (15.0, 16.0) }, Build.Locations(container));
		}

		[Fact]
		public void ChangedPaddingAndReverseReachTheFlowAtTheNextLayout()
		{
			var horizontal = new HorizontalFlowLayoutDefinition();
			var vertical = new VerticalFlowLayoutDefinition();
			var row = Build.Container(100, 20, Mixed);
			var column = Build.Container(40, 100, Mixed);
			row.Layout = horizontal;
			column.Layout = vertical;
			row.PerformLayout();
			column.PerformLayout();

			horizontal.Padding = vertical.Padding = new UnitValue(4, PageUnit.Millimeter);
			horizontal.Reverse = vertical.Reverse = true;
			row.PerformLayout();
			column.PerformLayout();

			// With 4 mm padding and reversed order, the row's x runs 4, 4+10+4 = 18, 18+20+4 = 42
			// from last element to first; the column's y runs 4, 4+8+4 = 16, 16+5+4 = 25.
			Assert.Equal(new[] { (42.0, 7.5), (18.0, 7.5), (4.0, 6.0) }, Build.Locations(row));
			Assert.Equal(new[] { (15.0, 25.0), (10.0, 16.0), (15.0, 4.0) }, Build.Locations(column));
		}

		/// <summary>
		/// Lays out a wrapping flow and returns its handler. With no elements given, it uses four
		/// 10 by 5 mm elements.
		/// </summary>
		private static (Container Container, WrappingFlowLayoutHandler Handler) Wrapping(double width, double height, WrappingFlowLayoutDefinition definition, params (double, double)[] elements)
		{
			var container = Build.Container(width, height, elements.Length > 0 ? elements : new[] { (10.0, 5.0), (10.0, 5.0), (10.0, 5.0), (10.0, 5.0) });
			container.Layout = definition;
			container.PerformLayout();
			return (container, (WrappingFlowLayoutHandler)container.LayoutHandler!);
		}

		[Fact]
		public void WrappingFlowStartsANewColumnAtThePaddedBottom()
		{
			var (container, handler) = Wrapping(50, 20, new WrappingFlowLayoutDefinition());

			// y runs 2 and 9. A third element at y 16 would end at 21, past the padded bottom at
			// 18, so it starts a new column at x 14. Sizes holds each column's width.
			Assert.Equal(new[] { (2.0, 2.0), (2.0, 9.0), (14.0, 2.0), (14.0, 9.0) }, Build.Locations(container));
			Assert.Equal(4, handler.VisibleItems);
			Assert.Equal(new[] { 10.0, 10.0 }, handler.Sizes.Select(size => size.AsMm));
		}

		[Fact]
		public void WrappingFlowStartsEachColumnBelowTheHeader()
		{
			var (container, _) = Wrapping(50, 20, new WrappingFlowLayoutDefinition { HeaderHeight = new UnitValue(3, PageUnit.Millimeter) });

			Assert.Equal(new[] { (2.0, 5.0), (14.0, 5.0), (26.0, 5.0), (38.0, 5.0) }, Build.Locations(container));
		}

		[Fact]
		public void HorizontalWrappingFlowStartsANewRowAtThePaddedRight()
		{
			var (container, handler) = Wrapping(30, 50, new WrappingFlowLayoutDefinition(LayoutOrientation.Horizontal));

			// Across, an element at x 26 would end at 36, past the padded right at 28, so the
			// third element goes to y 9; here Sizes holds the row heights.
			Assert.Equal(new[] { (2.0, 2.0), (14.0, 2.0), (2.0, 9.0), (14.0, 9.0) }, Build.Locations(container));
			Assert.Equal(new[] { 5.0, 5.0 }, handler.Sizes.Select(size => size.AsMm));
		}

		[Fact]
		public void AdjustElementSizesGivesEachColumnOrRowItsLargestSide()
		{
			var (column, _) = Wrapping(50, 20, new WrappingFlowLayoutDefinition { AdjustElementSizes = true }, (10, 5), (6, 5), (8, 5));
			var (row, _) = Wrapping(30, 50, new WrappingFlowLayoutDefinition(LayoutOrientation.Horizontal) { AdjustElementSizes = true }, (10, 5), (10, 3), (10, 4));

			Assert.Equal(new[] { (10.0, 5.0), (10.0, 5.0), (8.0, 5.0) }, Build.Sizes(column));
			Assert.Equal(new[] { (10.0, 5.0), (10.0, 5.0), (10.0, 4.0) }, Build.Sizes(row));
		}

		[Fact]
		public void VisibleItemsLeavesOutAnElementThatSticksOut()
		{
			var (_, handler) = Wrapping(50, 20, new WrappingFlowLayoutDefinition(), (10, 5), (10, 30), (10, 5));

			Assert.Equal(2, handler.VisibleItems);
		}

		[Fact]
		public void WrappingFlowLaysOutAgainWhenTheContainerIsResized()
		{
			var (container, _) = Wrapping(50, 20, new WrappingFlowLayoutDefinition());

			container.Transform.Size = Build.Size(50, 40);
			container.PerformLayout();

			Assert.Equal(new[] { (2.0, 2.0), (2.0, 9.0), (2.0, 16.0), (2.0, 23.0) }, Build.Locations(container));
		}
	}
}
