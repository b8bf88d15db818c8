namespace Zenlelio.WELVIREL.NGPS.Element
{
	using System.Windows;
	using System.Windows.Media;
	using Zenlelio.WELVIREL.Globals;
	using Zenlelio.WELVIREL.NGPS.Data.DataBinding;

	/// <summary>
	/// An element of a report page. Its location and bounds are in its container's millimetres.
	/// </summary>
	public class Element
	{
		/// <summary>
		/// The smallest width or height a layout cell gets.
		/// </summary>
		public static UnitValue MinElementSize { get; } = new UnitValue(1, PageUnit.Millimeter);

		public ElementTransform Transform { get; } = new ElementTransform();

		public UnitThickness Margin { get; set; }

		/// <summary>
		/// Gets or sets whether layouts that respect pinning leave the element where it is.
		/// </summary>
		public bool Pinned { get; set; }

		public DataBinding? DataBinding { get; set; }

		public Container? Parent { get; internal set; }

		public Page? Page => this as Page ?? Parent?.Page;

		/// <summary>
		/// Maps the element's own millimetres to its container's.
		/// </summary>
		public RenderTransform RenderTransform
		{
			get
			{
				var matrix = Matrix.Identity;
				matrix.Translate(Transform.Location.AsMm.X, Transform.Location.AsMm.Y);
				return new RenderTransform(matrix);
			}
		}

		public Rect GetBounds() => GetBounds(BoundsReference.Element);

		/// <summary>
		/// Gets the element's rectangle in its container's millimetres; every reference gives the
		/// same rectangle, as an element here has no content outside it.
		/// </summary>
		public Rect GetBounds(BoundsReference reference) => RenderTransform.TransformBounds(new Rect(Transform.Size.AsMm));
	}
}
