/*
 * Arranges elements in wrapping lines. OnPerformLayout picks a pass by orientation, and each pass
 * walks the elements once, moving each into the next slot and starting a new column or row when
 * the element no longer fits the padded layout rectangle. Each pass can stretch a line's elements
 * to that line's largest extent. It then publishes the line extents through Sizes and a count of
 * contained elements through VisibleItems.
 */
namespace Zenlelio.WELVIREL.NGPS.Layout
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using Zenlelio.WELVIREL.Globals;
	using Zenlelio.WELVIREL.NGPS.Element;
	using Zenlelio.WELVIREL.PiWeb.Common.Collections;

	#region Type Definitions

	public partial class WrappingFlowLayoutHandler : LayoutHandler<WrappingFlowLayoutDefinition, WrappingFlowLayoutHandler>
	{
		/// <summary>
		/// Millimetre extents of each column or row from the last pass; each pass replaces the list
		/// instead of editing it.
		/// </summary>
		private List<UnitValue> _Sizes = new List<UnitValue>();

		#region Properties

		/// <summary>
		/// Counts elements whose moved bounds lie fully inside the layout rectangle.
		/// </summary>
		[Browsable(false)]
		public int VisibleItems { get; private set; }

		// will be set after OnPerformLayout
		[Browsable(false)]
		public IReadOnlyList<UnitValue> Sizes
		{
			// Wraps the current list, so a view taken earlier keeps the older extents.
			get { return _Sizes.AsReadOnly(); }
		}

		#endregion

		#region Overrides of LayoutHandler

		protected override void OnPerformLayout()
		{
			switch (LayoutDefinition.LayoutOrientation)
			{
				case LayoutOrientation.Horizontal:
					PerformLayoutHorizontal();
					break;

				case LayoutOrientation.Vertical:
					PerformLayoutVertical();
					break;
			}
		}

		#endregion

		#region Methods

		private void PerformLayoutVertical()
		{
			double padding = this.LayoutDefinition.Padding.AsMm;
			double colPadding = this.LayoutDefinition.ColPadding.AsMm;
			double rowPadding = this.LayoutDefinition.RowPadding.AsMm;
			double headerHeight = this.LayoutDefinition.HeaderHeight.AsMm;

			IReadOnlyList<Element> layoutableElements = this.LayoutableElements.AsReadOnly();
			if (this.LayoutDefinition.Reverse)
				layoutableElements = new ReverseReadOnlyListAdapter<Element>(layoutableElements);

			var layoutRect = LayoutRect.AsMm;

			// Header height is reserved above the first item of every column, here and on each
			// break.
			double left = layoutRect.X + padding;
			double top = layoutRect.Y + padding + headerHeight;
			double maxWidth = 0;

			var colWidths = new List<UnitValue>();
			var visibleItems = 0;

			List<Element> itemsOfCol = new List<Element>(layoutableElements.Count);
			bool isFirstItem = true;

			foreach (Element element in layoutableElements)
			{
				var bounds = element.GetBounds(BoundsReference.PresentableObject);

				// need new column
				if (bounds.Height + element.Margin.Vertical.AsMm + 2 * padding > layoutRect.Height ||
					top + bounds.Height + element.Margin.Vertical.AsMm + rowPadding > layoutRect.Bottom - padding)
				{
					// Breaks when the element could never fit the padded height, or when the
					// element plus one row gap would pass the bottom padding. An element taller
					// than the padded height always starts a new column, and a break on the first
					// element records a zero width.
					top = layoutRect.Y + padding + headerHeight;
					left += maxWidth;

					// No gap before the first column.
					if (!isFirstItem)
						left += colPadding;

					// maxWidth includes horizontal margins, so stretched items take the margins
					// into their width.
					if (this.LayoutDefinition.AdjustElementSizes)
					{
						foreach (var itemOfCol in itemsOfCol)
							itemOfCol.Transform.Size = new UnitSize(new UnitValue(maxWidth, PageUnit.Millimeter, false), itemOfCol.Transform.Size.Height);

						itemsOfCol.Clear();
					}

					colWidths.Add(new UnitValue(maxWidth, PageUnit.Millimeter, false));
					maxWidth = 0;
				}

				maxWidth = System.Math.Max(maxWidth, bounds.Width + element.Margin.Horizontal.AsMm);

				var transform = element.Transform;

				// E.g. left 10, bounds.Left 3 and margin 2 shift the element 9 mm, so its bounds
				// start at 12.
				transform.Location += new UnitPoint(left - bounds.Left + element.Margin.Left.AsMm,
													top - bounds.Top + element.Margin.Top.AsMm,
													PageUnit.Millimeter);

				itemsOfCol.Add(element);

				// Bounds are read again since the move changed them.
				if (layoutRect.Contains(element.GetBounds(BoundsReference.PresentableObject)))
					visibleItems++;

				top += bounds.Height + element.Margin.Vertical.AsMm + rowPadding;
				isFirstItem = false;
			}

			// The last column never reaches the break branch, so its items are stretched here.
			if (this.LayoutDefinition.AdjustElementSizes)
			{
				foreach (var itemOfCol in itemsOfCol)
					itemOfCol.Transform.Size = new UnitSize(new UnitValue(maxWidth, PageUnit.Millimeter, false), itemOfCol.Transform.Size.Height);
			}

			// Add last column
			colWidths.Add(new UnitValue(maxWidth, PageUnit.Millimeter, false));

			// With no elements, Sizes holds one zero entry.
			this.VisibleItems = visibleItems;
			this._Sizes = colWidths;
		}

		/// <summary>
		/// Mirrors the vertical pass along rows. In a 100 mm wide rectangle starting at 0, with
		/// padding 5 and column gap 2, 40 mm items land at 5 and 47, and a third breaks because 89
		/// + 40 + 2 = 131 exceeds 95.
		/// </summary>
		private void PerformLayoutHorizontal()
		{
			double padding = this.LayoutDefinition.Padding.AsMm;
			double colPadding = this.LayoutDefinition.ColPadding.AsMm;
			double rowPadding = this.LayoutDefinition.RowPadding.AsMm;
			double headerHeight = this.LayoutDefinition.HeaderHeight.AsMm;

			IReadOnlyList<Element> layoutableElements = this.LayoutableElements.AsReadOnly();
			if (this.LayoutDefinition.Reverse)
				layoutableElements = new ReverseReadOnlyListAdapter<Element>(layoutableElements);

			var layoutRect = LayoutRect.AsMm;

			double left = layoutRect.X + padding;
			double top = layoutRect.Y + padding + headerHeight;
			double maxHeight = 0;

			var rowHeights = new List<UnitValue>();
			var visibleItems = 0;

			List<Element> itemsOfRow = new List<Element>(layoutableElements.Count);
			bool isFirstItem = true;

			foreach (Element element in layoutableElements)
			{
				var bounds = element.GetBounds(BoundsReference.PresentableObject);

				// need new row
				if (bounds.Width + element.Margin.Horizontal.AsMm + 2 * padding > layoutRect.Width ||
					left + bounds.Width + element.Margin.Horizontal.AsMm + colPadding > layoutRect.Right - padding)
				{
					// The next row starts below the previous row's tallest element plus one row
					// gap.
					left = layoutRect.X + padding;
					top += maxHeight;

					if (!isFirstItem)
						top += rowPadding;

					if (this.LayoutDefinition.AdjustElementSizes)
					{
						foreach (var itemOfRow in itemsOfRow)
							itemOfRow.Transform.Size = new UnitSize(itemOfRow.Transform.Size.Width, new UnitValue(maxHeight, PageUnit.Millimeter, false));

						itemsOfRow.Clear();
					}

					rowHeights.Add(new UnitValue(maxHeight, PageUnit.Millimeter, false));
					maxHeight = 0;
				}

				maxHeight = System.Math.Max(maxHeight, bounds.Height + element.Margin.Vertical.AsMm);

				var transform = element.Transform;

				transform.Location += new UnitPoint(left - bounds.Left + element.Margin.Left.AsMm,
													top - bounds.Top + element.Margin.Top.AsMm,
													PageUnit.Millimeter);

				itemsOfRow.Add(element);

				if (layoutRect.Contains(element.GetBounds(BoundsReference.PresentableObject)))
					visibleItems++;

				// The column gap follows every element, including the last one in a row.
				left += bounds.Width + element.Margin.Horizontal.AsMm + colPadding;
				isFirstItem = false;
			}

			// Stretches the last row, which the loop never leaves.
			if (this.LayoutDefinition.AdjustElementSizes)
			{
				foreach (var itemOfRow in itemsOfRow)
					itemOfRow.Transform.Size = new UnitSize(itemOfRow.Transform.Size.Width, new UnitValue(maxHeight, PageUnit.Millimeter, false));
			}

			// Add last row
			rowHeights.Add(new UnitValue(maxHeight, PageUnit.Millimeter, false));

			this.VisibleItems = visibleItems;
			this._Sizes = rowHeights;
		}

		#endregion
	}

	#endregion
}
