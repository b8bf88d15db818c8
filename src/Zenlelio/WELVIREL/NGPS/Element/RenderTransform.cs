namespace Zenlelio.WELVIREL.NGPS.Element
{
	using System.Linq;
	using System.Windows;
	using System.Windows.Media;

	/// <summary>
	/// Maps points and rectangles from an element's own millimetres to its container's.
	/// </summary>
	public class RenderTransform
	{
		private readonly Matrix _Matrix;

		public RenderTransform(Matrix matrix)
		{
			_Matrix = matrix;
		}

		public Point Transform(Point point) => _Matrix.Transform(point);

		/// <summary>
		/// Gets the smallest rectangle that holds the four transformed corners.
		/// </summary>
		public Rect TransformBounds(Rect rect)
		{
			var corners = new[] { rect.TopLeft, rect.TopRight, rect.BottomLeft, rect.BottomRight }.Select(Transform).ToList();
			return new Rect(new Point(corners.Min(p => p.X), corners.Min(p => p.Y)), new Point(corners.Max(p => p.X), corners.Max(p => p.Y)));
		}
	}
}
