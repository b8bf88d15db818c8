/*
 * Arranges a container's layoutable elements in one row or one column, with a fixed padding
 * between them, and centers each element across the flow direction. The reported layout size and
 * rect shrink along the flow axis by the paddings around and between the elements, and
 * OnPerformLayout centers against that reduced size. LayoutOrientation, Padding and Reverse are
 * plain properties that raise no notification, so changes to them apply at the next layout pass.
 */
using System.ComponentModel;
using System.Windows;
using Zenlelio.WELVIREL.NGPS.Element;
using Zenlelio.WELVIREL.Globals;

namespace Zenlelio.WELVIREL.NGPS.Layout
{
	public class FlowLayout : Layout
	{
		public FlowLayout(ILayoutContainer container)
		{
			Container = container;
		}

		#region Properties

		/// <summary>
		///   Gets the area which the layout handler should use to arrange the contained elements.
		/// </summary>
		[Browsable(false)]
		public override UnitSize AvailableLayoutSize
		{
			get { return AdjustLayoutSize(LayoutOrientation, base.AvailableLayoutSize, LayoutableElements.Count, Padding); }
		}

		/// <summary>
		///   Gets bounds of the layout.
		/// </summary>
		public override UnitRect LayoutRect
		{
			get
			{
				var rect = base.LayoutRect;
				var size = AdjustLayoutSize(LayoutOrientation, rect.Size, LayoutableElements.Count, Padding);
				return new UnitRect(rect.Location.AsMm, size.AsMm, PageUnit.Millimeter);
			}
		}

		/// <summary>
		///   Gets or sets the layout direction.
		/// </summary>
		public LayoutOrientation LayoutOrientation { get; set; }

		public UnitValue Padding { get; set; }

		public bool Reverse { get; set; }

		#endregion

		protected override ILayoutContainer Container { get; }

		/// <summary>
		/// Removes count + 1 paddings along the flow axis: one before the elements, one between
		/// each pair and one after them. Example: horizontal, 3 elements, 2 mm padding and 100 x 40
		/// mm give 92 x 40 mm. The cross axis is left unchanged.
		/// </summary>
		private static UnitSize AdjustLayoutSize(LayoutOrientation orientation, UnitSize originLayoutSize, int elementCount, UnitValue padding)
		{
			if (orientation == LayoutOrientation.Horizontal)
			{
				return new UnitSize((Vector)originLayoutSize.AsMm - new Vector((elementCount + 1) * padding.AsMm, 0), PageUnit.Millimeter);
			}

			return new UnitSize((Vector)originLayoutSize.AsMm - new Vector(0, (elementCount + 1) * padding.AsMm), PageUnit.Millimeter);
		}

		protected override void OnPerformLayout()
		{
			var paddingValue = Padding.AsMm;

			var elements = LayoutableElements;
			if (Reverse)
			{
				elements.Reverse();
			}

			if (LayoutOrientation == LayoutOrientation.Horizontal)
			{
				// The first element starts one padding in from the start point, which matches the
				// leading padding that AdjustLayoutSize removes.
				var x = LayoutStartPoint.AsMm.X + paddingValue;
				foreach (Element.Element element in elements)
				{
					var bounds = element.GetBounds(BoundsReference.Element);
					var elementTransform = element.Transform;

					// The current location is shifted rather than replaced. Subtracting
					// bounds.Left and bounds.Top puts the bounds' left edge at x plus the left
					// margin, wherever the element sat before. Its top is centered in the
					// available height that remains after the vertical margin.
					elementTransform.Location = elementTransform.Location +
					                            new UnitPoint(x - bounds.Left + element.Margin.Left.AsMm,
					                                          LayoutStartPoint.AsMm.Y - bounds.Top + element.Margin.Top.AsMm +
					                                          (AvailableLayoutSize.AsMm.Height - bounds.Height - element.Margin.Vertical.AsMm) / 2,
					                                          PageUnit.Millimeter);

					// Example: with x = 2, a width of 10, a padding of 2 and no margins, the next
					// x is 14.
					x += bounds.Width + paddingValue + element.Margin.Horizontal.AsMm;
				}
			}
			else
			{
				var y = LayoutStartPoint.AsMm.Y + paddingValue;
				foreach (Element.Element element in elements)
				{
					var bounds = element.GetBounds(BoundsReference.Element);
					var elementTransform = element.Transform;

					// Same placement with the axes swapped: the element is centered in the
					// available width, and its top goes to y plus its top margin.
					elementTransform.Location = elementTransform.Location +
					                            new UnitPoint(LayoutStartPoint.AsMm.X - bounds.Left + element.Margin.Left.AsMm +
					                                          (AvailableLayoutSize.AsMm.Width - bounds.Width - element.Margin.Horizontal.AsMm) / 2,
					                                          y - bounds.Top + element.Margin.Top.AsMm,
					                                          PageUnit.Millimeter);

					y += bounds.Height + paddingValue + element.Margin.Vertical.AsMm;
				}
			}
		}
	}
}
