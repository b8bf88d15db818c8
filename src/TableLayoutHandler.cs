/*
 * Lays out a container's elements in a grid of cells, working in millimetres. OnPerformLayout
 * takes the column and row counts from the definition and the element count, then puts each
 * element into a cell in fill order. Each column is sized to its widest cell and each row to its
 * tallest, and then each cell is aligned inside its slot. The cell-size array is shared:
 * PrepareTableCells fills it, CalculateTableLayout reads it, and ArrangeCells overwrites it with
 * the final stretched sizes that OnPerformLayout assigns to the elements.
 */
namespace Zenlelio.WELVIREL.NGPS.Layout {
    using System;
    using System.Collections.Generic;
    using Zenlelio.WELVIREL.Globals;
    using Zenlelio.WELVIREL.NGPS.Element;
    using Zenlelio.WELVIREL.NGPS.Element.Label;
    using ContentAlignment = System.Drawing.ContentAlignment;
    using Point = System.Windows.Point;
    using Size = System.Windows.Size;

    /// <summary>
    /// Handler implementation of the <see cref="TableLayoutDefinition"/>
    /// </summary>
    public class TableLayoutHandler : LayoutHandler<TableLayoutDefinition, TableLayoutHandler> {
        /// <inheritdoc />
        protected override void OnPerformLayout() {
            var layoutableElements = LayoutableElements;
            LayoutConstraint constraint = LayoutDefinition.Constraint;
            (int columns, int rows) = CalculateGridDimensions(LayoutDefinition.NumberOfItems, LayoutDefinition.ItemType, layoutableElements.Count);
            (Element[,] cellContents, Size[,] cellSizes) = PrepareTableCells(layoutableElements, columns, rows, constraint, LayoutDefinition.Direction, LayoutDefinition.UsePreferredSize);

            // Column widths and row heights must come from the unstretched sizes, so this call has
            // to run before ArrangeCells overwrites cellSizes.
            var (columnWidths, rowHeights) = CalculateTableLayout(columns, rows, cellSizes, LayoutDefinition.UnifyColumnWidth, LayoutDefinition.UnifyRowHeight);
            // ArrangeCells rewrites cellSizes in place, so the sizes assigned in the loop below
            // are the stretched ones; it must therefore run before that loop.
            var cellLocations = ArrangeCells(columns, rows, cellSizes, columnWidths, rowHeights, constraint, LayoutDefinition.CellAlignment);
            var headerHeight = LayoutDefinition.HeaderHeight.AsMm;
            var borderPadding = LayoutDefinition.BorderPadding.AsMm;
            var rowPadding = LayoutDefinition.RowPadding.AsMm;
            var colPadding = LayoutDefinition.ColPadding.AsMm;
            Point location = LayoutStartPoint.AsMm;
            // Each column starts after the previous column's width plus the column padding. For
            // example, start X 0, border padding 1, widths [10, 20] and column padding 2 put the
            // two columns at X 1 and X 13.
            double currX = location.X + borderPadding;

            for (int x = 0; x < columns; x++) {
                // Rows restart at the top for every column, below both the border padding and the
                // header band.
                double currY = location.Y + borderPadding + headerHeight;
                for (int y = 0; y < rows; y++) {
                    var element = cellContents[x, y];
                    Point cellPos = cellLocations[x, y];
                    // Empty trailing cells hold null. They are skipped, but they still advance the
                    // row position, which keeps rows aligned across columns.
                    if (element != null) {
                        element.Transform.Size = new UnitSize(cellSizes[x, y], PageUnit.Millimeter);
                        element.Transform.Location = new UnitPoint(currX + cellPos.X, currY + cellPos.Y, PageUnit.Millimeter);
                    }
                    currY += rowHeights[y] + rowPadding;
                }
                currX += columnWidths[x] + colPadding;
            }
        }

        /// <summary>
        /// Stretches each cell to its slot according to the constraint and returns the cell's
        /// offset inside the slot from the alignment. None stretches both ways, KeepHeight
        /// stretches only the width, and KeepWidth stretches only the height; any other constraint
        /// keeps the size. For example, column width 30 and cell width 20 give posX 5 for TopCenter
        /// and 10 for TopRight. Left and top alignments keep offset 0, and a fully stretched cell
        /// gets offset 0 whatever the alignment.
        /// </summary>
        private static Point[,] ArrangeCells(int columns, int rows, Size[,] cellSizes, double[] columnWidths, double[] rowHeights, LayoutConstraint constraint, ContentAlignment cellAlignment) {
            var locations = new Point[columns, rows];
            for (int x = 0; x < columns; x++) {
                for (int y = 0; y < rows; y++) {
                    double cellWidth = cellSizes[x, y].Width;
                    double cellHeight = cellSizes[x, y].Height;
                    if (constraint == LayoutConstraint.None || constraint == LayoutConstraint.KeepHeight) {
                        cellWidth = columnWidths[x];
                    }
                    if (constraint == LayoutConstraint.None || constraint == LayoutConstraint.KeepWidth) {
                        cellHeight = rowHeights[y];
                    }
                    // Writes the final size back into the caller's array, which OnPerformLayout
                    // then assigns to the element.
                    cellSizes[x, y] = new Size(cellWidth, cellHeight);

                    double posX = 0;
                    double posY = 0;

                    switch (cellAlignment) {
                        case ContentAlignment.TopCenter:
                        case ContentAlignment.MiddleCenter:
                        case ContentAlignment.BottomCenter:
                            posX = (columnWidths[x] - cellWidth) / 2;
                            break;
                        case ContentAlignment.TopRight:
                        case ContentAlignment.MiddleRight:
                        case ContentAlignment.BottomRight:
                            posX = columnWidths[x] - cellWidth;
                            break;
                    }

                    switch (cellAlignment) {
                        case ContentAlignment.MiddleLeft:
                        case ContentAlignment.MiddleCenter:
                        case ContentAlignment.MiddleRight:
                            posY = (rowHeights[y] - cellHeight) / 2;
                            break;
                        case ContentAlignment.BottomLeft:
                        case ContentAlignment.BottomCenter:
                        case ContentAlignment.BottomRight:
                            posY = rowHeights[y] - cellHeight;
                            break;
                    }
                    locations[x, y] = new Point(posX, posY);
                }
            }
            return locations;
        }

        /// <summary>
        /// Each column is as wide as its widest cell, and each row is as tall as its tallest cell;
        /// empty cells hold a zero Size and add nothing. The unify flags then raise every column or
        /// row to the largest value, so widths [10, 25, 15] become [25, 25, 25].
        /// </summary>
        private static (double[] colWidths, double[] rowHeights) CalculateTableLayout(int columns, int rows, Size[,] cellSizes, bool unifyColumnWidth, bool unifyRowHeight) {
            var colWidths = new double[columns];
            var rowHeights = new double[rows];

            for (var x = 0; x < columns; x++) {
                double colWidth = 0;
                for (var y = 0; y < rows; y++) {
                    colWidth = Math.Max(colWidth, cellSizes[x, y].Width);
                }
                colWidths[x] = colWidth;
            }

            if (unifyColumnWidth) {
                double maxColWidth = 0;
                for (int x = 0; x < columns; x++) {
                    maxColWidth = Math.Max(maxColWidth, colWidths[x]);
                }
                for (int x = 0; x < columns; x++) {
                    colWidths[x] = maxColWidth;
                }
            }

            for (var y = 0; y < rows; y++) {
                double rowHeight = 0;
                for (var x = 0; x < columns; x++) {
                    rowHeight = Math.Max(rowHeight, cellSizes[x, y].Height);
                }
                rowHeights[y] = rowHeight;
            }

            if (unifyRowHeight) {
                double maxRowHeight = 0;
                for (int y = 0; y < rows; y++) {
                    maxRowHeight = Math.Max(maxRowHeight, rowHeights[y]);
                }
                for (int y = 0; y < rows; y++) {
                    rowHeights[y] = maxRowHeight;
                }
            }

            return (colWidths, rowHeights);
        }

        /// <summary>
        /// Places elements into cells in enumeration order and records each one's size. Horizontal
        /// fills row by row, so element 5 with 3 columns lands at x 2, y 1; otherwise cells fill
        /// column by column, so element 5 with 3 rows lands at x 1, y 2. Cells left without an
        /// element keep null and a zero size.
        /// </summary>
        private static (Element[,] cellContents, Size[,] sizes) PrepareTableCells(IEnumerable<Element> elements, int columns, int rows, LayoutConstraint constraint, LayoutOrientation direction, bool usePreferredSize) {
            var sizes = new Size[columns, rows];
            var targetElements = new Element[columns, rows];

            // A zero dimension means nothing is placed, and the empty arrays make every later loop
            // run zero times.
            if (columns == 0 || rows == 0) {
                return (targetElements, sizes);
            }

            var i = 0;
            foreach (Element element in elements) {
                int x;
                int y;
                if (direction == LayoutOrientation.Horizontal) {
                    x = i % columns;
                    y = i / columns;
                } else {
                    x = i / rows;
                    y = i % rows;
                }
                targetElements[x, y] = element;
                sizes[x, y] = element.Transform.Size.AsMm;
                // Only label elements use a preferred size, and the constraint decides which
                // dimension keeps the current size. Constraint values not listed leave the current
                // size unchanged.
                if (usePreferredSize) {
                    if (element is LabelElement labelElement) {
                        switch (constraint) {
                            case LayoutConstraint.None:
                                sizes[x, y] = labelElement.GetPreferredSize().AsMm;
                                break;
                            case LayoutConstraint.KeepWidth:
                                sizes[x, y] = new Size(sizes[x, y].Width, labelElement.GetPreferredSize().AsMm.Height);
                                break;
                            case LayoutConstraint.KeepHeight:
                                sizes[x, y] = new Size(labelElement.GetPreferredSize().AsMm.Width, sizes[x, y].Height);
                                break;
                        }
                    }
                }
                ++i;
            }
            return (targetElements, sizes);
        }

        /// <summary>
        /// numberOfItems is the column count, and the rows hold the remaining elements, rounded up:
        /// 10 elements with 4 items give 4 columns and 3 rows. For the Row item type the two counts
        /// are swapped, giving 3 columns and 4 rows. Zero items give zero in both counts, so
        /// nothing is laid out.
        /// </summary>
        private static (int columns, int rows) CalculateGridDimensions(int numberOfItems, TableLayoutItemType itemType, int elementCount) {
            int columns = numberOfItems;
            int rows = numberOfItems != 0 ? (int)Math.Ceiling((double)elementCount / numberOfItems) : 0;

            if (itemType == TableLayoutItemType.Row) {
                (columns, rows) = (rows, columns);
            }

            return (columns, rows);
        }
    }
}
