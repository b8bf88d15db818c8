namespace Zenlelio.WELVIREL.NGPS.Layout.Tests
{
	using Xunit;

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
	}
}
