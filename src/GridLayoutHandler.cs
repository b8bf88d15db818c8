/*
 * Places elements row by row in a grid with the definition's column count. Each column is as wide
 * as its widest element and each row as tall as its tallest, margins included. A first pass
 * measures the elements and caches their bounds. A second pass walks the same order and
 * accumulates offsets using the column and row paddings.
 */
using System.Collections.Generic;
using System.Windows;
using Zenlelio.WELVIREL.NGPS.Element;
using Zenlelio.WELVIREL.Globals;

namespace Zenlelio.WELVIREL.NGPS.Layout
{
	public class GridLayoutHandler : LayoutHandler<GridLayoutDefinition, GridLayoutHandler>
	{
		protected override void OnPerformLayout()
		{
			var cols = LayoutDefinition.Columns;
			var colPadding = LayoutDefinition.ColPadding.AsMm;
			var rowPadding = LayoutDefinition.RowPadding.AsMm;

			var elements = LayoutableElements;
			// The row count is rounded up: 7 elements in 3 columns give 2 + 1 = 3 rows, and
			// element 4 lands in column 1, row 1. The definition keeps Columns at one or more, so
			// the division is defined; with no elements, both loops are skipped.
			var rows = elements.Count / cols;
			if (elements.Count % cols > 0) { rows++; }

			var colWidth = new double[cols];
			var rowHeight = new double[rows];
			var bounds = new Dictionary<Element.Element, Rect>();

			for (int k = 0; k < elements.Count; k++)
			{
				var element = elements[k];
				var col = k % cols;
				var row = k / cols;
				bounds[element] = element.GetBounds(BoundsReference.Element);
				colWidth[col] = System.Math.Max(colWidth[col], bounds[element].Width + element.Margin.Horizontal.AsMm);
				rowHeight[row] = System.Math.Max(rowHeight[row], bounds[element].Height + element.Margin.Vertical.AsMm);
			}

			var y = rowPadding;
			var x = colPadding;

			for (int k = 0; k < elements.Count; k++)
			{
				var element = elements[k];
				var col = k % cols;
				var row = k / cols;

				// x moves past the previous column's width plus padding. At the start of each row,
				// x resets and y moves past the previous row's height plus padding. The first cell
				// therefore sits one padding in from the start point.
				if (col > 0)
				{
					x += colWidth[col - 1] + colPadding;
				}

				if (col == 0)
				{
					x = colPadding;

					if (row > 0)
					{
						y += rowHeight[row - 1] + rowPadding;
					}
				}

				// With zero margins, the element is centered in its cell: a 30 mm column holding a
				// 20 mm element gives a 5 mm offset.
				var xCell = LayoutStartPoint.AsMm.X + x + (colWidth[col] - bounds[element].Width + element.Margin.Horizontal.AsMm) / 2;
				var yCell = LayoutStartPoint.AsMm.Y + y + (rowHeight[row] - bounds[element].Height + element.Margin.Vertical.AsMm) / 2;

				var elementTransform = element.Transform;
				elementTransform.Location = elementTransform.Location + new UnitPoint(xCell - bounds[element].Left - element.Margin.Right.AsMm,
				                                                                      yCell - bounds[element].Top - element.Margin.Bottom.AsMm, PageUnit.Millimeter);
			}
		}
	}
}
