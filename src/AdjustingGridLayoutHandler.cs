/*
 * Lays the elements out in a grid of cells, using the count, padding, weights and adjust flags of
 * AdjustingGridLayoutDefinition. The work is done on two axes: U, along which items fill a line,
 * and V, along which lines stack. For vertical direction, sizes and paddings are swapped into U/V
 * at the start, and back into X/Y for each cell. Elements take cells in order and wrap to a new
 * line after the configured count. Each element is either fitted dynamically or centered
 * statically, depending on which transforms it allows and on the adjust flags. GetSize is a
 * virtual hook that can shrink each cell before it is used.
 */
using System;
using System.Linq;
using System.Windows;
using Zenlelio.WELVIREL.Globals;
using Zenlelio.WELVIREL.NGPS.Element;
using Zenlelio.WELVIREL.PiWeb.UI.Util;

namespace Zenlelio.WELVIREL.NGPS.Layout
{
    public class AdjustingGridLayoutHandler : LayoutHandler<AdjustingGridLayoutDefinition, AdjustingGridLayoutHandler>
    {
        /// <summary>
        /// Swaps two values; used to turn X/Y into U/V and back again.
        /// </summary>
        private static void Swap<T>(ref T a, ref T b)
        {
            var c = a;
            a = b;
            b = c;
        }

        protected override void OnPerformLayout()
        {
            // Calculate row/col parameters
            var effectiveSizeU = AvailableLayoutSize.Width;
            var effectiveSizeV = AvailableLayoutSize.Height;
            var paddingU = LayoutDefinition.ColPadding;
            var paddingV = LayoutDefinition.RowPadding;

            // Direction swap
            if (LayoutDefinition.Direction == LayoutOrientation.Vertical)
            {
                // With Vertical direction, U becomes the height, so items fill a column top to
                // bottom and further columns follow to the right.
                Swap(ref effectiveSizeU, ref effectiveSizeV);
                Swap(ref paddingU, ref paddingV);
            }
            
            // Element count
            var columns = Math.Min(LayoutDefinition.NumberOfItems, LayoutableElements.Count);
            var rows = (int) Math.Ceiling((double) LayoutableElements.Count / columns);

            // Element bounds
            var effectiveSizeSumU = effectiveSizeU - paddingU * columns - paddingU;
            var effectiveSizeSumV = effectiveSizeV - paddingV * rows - paddingV;

            // Cells without a stored weight get 1.0, and stored weights beyond the column count
            // are ignored. For weights [2, 1] and 3 columns the result is [2, 1, 1].
            var weights = Enumerable.Range(start: 0, columns)
                .Select(i => i < (LayoutDefinition.ItemPercentages?.Values.Length ?? 0) ? LayoutDefinition.ItemPercentages!.Values[i] : 1.0)
                .ToArray();

            var weightSum = weights.Sum();

            // Each cell gets its weight's share of the free U length: [2, 1, 1] has a sum of 4 and
            // splits 92 mm into 46, 23 and 23 mm.
            var elementSizeU = weights
                .Select(weight => effectiveSizeSumU * weight / weightSum)
                .ToArray();

            // Rows do not use weights; every row gets the same V size.
            var elementSizeV = effectiveSizeSumV / rows;

            // Finally, line up all elements
            var column = 0;

            // The first cell starts one padding in from the layout origin on both axes.
            var locationU = paddingU;
            var locationV = paddingV;

            foreach (var element in LayoutableElements)
            {
                var currentSizeU = elementSizeU[column];

                // Pinned elements are not moved, but the location still advances below, so they
                // still take a cell.
                if (!element.Pinned)
                {
                    var cellLocation = GetCellLocation(locationU, locationV);
                    var cellSize = GetCellSize(element, currentSizeU, elementSizeV);

                    if (element.Transform.IsTransformEnabled(AllowedTransformation.Size) &&
                        element.Transform.IsTransformEnabled(AllowedTransformation.Location))
                    {
                        // Dynamic fitting is tried only when AdjustElementWidth is set. If the
                        // flag is off or the attempt returns false, the element is centered on X
                        // without resizing.
                        if (!LayoutDefinition.AdjustElementWidth || !TryPerformDynamicXAxisLayout(element, cellLocation, cellSize))
                        {
                            PerformStaticXAxisLayout(element, cellLocation, cellSize);
                        }

                        // Y
                        if (!LayoutDefinition.AdjustElementHeight || !TryPerformDynamicYAxisLayout(element, cellLocation, cellSize))
                        {
                            PerformStaticYAxisLayout(element, cellLocation, cellSize);
                        }
                    }
                    else if (element.Transform.IsTransformEnabled(AllowedTransformation.Location))
                    {
                        PerformStaticXAxisLayout(element, cellLocation, cellSize);
                        PerformStaticYAxisLayout(element, cellLocation, cellSize);
                    }
                }

                locationU += currentSizeU + paddingU;

                // After the last column, U goes back to the first cell and V moves down by one row
                // plus its padding.
                if (++column != columns)
                {
                    continue;
                }

                column = 0;

                locationU = paddingU;
                locationV += elementSizeV + paddingV;
            }
        }

        /// <summary>
        /// Turns a U/V cell position back into page X/Y coordinates.
        /// </summary>
        private UnitPoint GetCellLocation(UnitValue locationU, UnitValue locationV)
        {
            var locationX = locationU;
            var locationY = locationV;

            if (LayoutDefinition.Direction == LayoutOrientation.Vertical)
                Swap(ref locationX, ref locationY);

            return new UnitPoint(locationX, locationY);
        }

        private UnitSize GetCellSize(Element.Element element, UnitValue sizeU, UnitValue sizeV)
        {

            // Each side is raised to at least Element.MinElementSize in mm, so a very small or
            // negative free size still gives a usable cell.
            var width = new UnitValue(Math.Max(sizeU.AsMm, Element.Element.MinElementSize.AsMm), PageUnit.Mm);
            var height = new UnitValue(Math.Max(sizeV.AsMm, Element.Element.MinElementSize.AsMm), PageUnit.Mm );

            if (LayoutDefinition.Direction == LayoutOrientation.Vertical)
                Swap(ref width, ref height);

            // The cell size goes through the GetSize hook after it has been turned back into X/Y.
            return GetSize(element, new UnitSize(width, height));
        }

        /// <summary>
        /// Centers the element's current bounds horizontally in the cell, inside its margins.
        /// Example: cell X 2 mm, left margin 1 mm, usable width 20 mm and bounds width 10 mm give x
        /// = 3 + 5 = 8 mm, so the element moves by 8 - bounds.Left.
        /// </summary>
        private void PerformStaticXAxisLayout(Element.Element element, UnitPoint cellLocation, UnitSize cellSize)
        {
            var maxWidth = cellSize.Width - element.Margin.Horizontal;

            var offsetX = cellLocation.X + element.Margin.Left;

            var bounds = element.GetBounds();
            var x = offsetX.AsMm + (maxWidth.AsMm - bounds.Width) / 2.0;

            element.Transform.Location += new UnitPoint(new UnitValue(x - bounds.Left, PageUnit.Mm), default);
        }

        /// <summary>
        /// The same centering as the X case, applied to the top edge and height within the vertical
        /// margins.
        /// </summary>
        private void PerformStaticYAxisLayout(Element.Element element, UnitPoint cellLocation, UnitSize cellSize)
        {
            var maxHeight = cellSize.Height - element.Margin.Vertical;

            var offsetY = cellLocation.Y + element.Margin.Top;

            var bounds = element.GetBounds();
            var y = offsetY.AsMm + (maxHeight.AsMm - bounds.Height) / 2.0;

            element.Transform.Location += new UnitPoint(default, new UnitValue(y - bounds.Top, PageUnit.Mm));
        }


        /// <summary>
        /// The usable cell, minus margins, is passed through the element's RenderTransform to get
        /// its visible size. ScalingHelper supplies a factor that scales both. The element is moved
        /// to LayoutStartPoint.X plus the cell offset, shifted to center the scaled visible width,
        /// and given the scaled width. True is returned only if the width read back equals the
        /// requested width; otherwise the caller applies static X layout.
        /// </summary>
        private bool TryPerformDynamicXAxisLayout(Element.Element element, UnitPoint cellLocation, UnitSize cellSize)
        {
                var fittingSize = new UnitSize(
                    cellSize.Width - element.Margin.Horizontal,
                    cellSize.Height - element.Margin.Vertical);

                var offsetX = cellLocation.X + element.Margin.Left;

                var bounds = element.GetBounds();

                var visibleSize = element.RenderTransform.TransformBounds(new Rect(fittingSize.AsMm)).Size;
                var aspectScaleFactor = ScalingHelper.CalculateAspectRatioFittingFactor(visibleSize, fittingSize.AsMm);

                var scaledSize = new UnitSize(aspectScaleFactor * fittingSize.Width, aspectScaleFactor * fittingSize.Height);
                var visibleScaledSize = new UnitSize(aspectScaleFactor * visibleSize.Width, aspectScaleFactor * visibleSize.Height,
                    PageUnit.Mm);
                var x = fittingSize.Width / 2 - visibleScaledSize.Width / 2;

                element.Transform.Location += new UnitPoint(LayoutStartPoint.X + offsetX - new UnitValue(bounds.Left, PageUnit.Mm), default);
                element.Transform.Location += new UnitPoint(x, default);
                element.Transform.Size = new UnitSize(scaledSize.Width, element.Transform.Size.Height);

                return element.Transform.Size.Width == scaledSize.Width;
        }

        /// <summary>
        /// Mirrors the X case on the vertical axis: it moves to LayoutStartPoint.Y plus the cell
        /// offset, centers the scaled visible height, sets the scaled height, and returns false
        /// when the stored height differs from the one requested.
        /// </summary>
        private bool TryPerformDynamicYAxisLayout(Element.Element element, UnitPoint cellLocation, UnitSize cellSize)
        {
                var fittingSize = new UnitSize(
                    cellSize.Width - element.Margin.Horizontal,
                    cellSize.Height - element.Margin.Vertical);

                var offsetY = cellLocation.Y + element.Margin.Top;

                var bounds = element.GetBounds();

            var visibleSize = element.RenderTransform.TransformBounds(new Rect(fittingSize.AsMm)).Size;
                var aspectScaleFactor = ScalingHelper.CalculateAspectRatioFittingFactor(visibleSize, fittingSize.AsMm);

                var scaledSize = new UnitSize(aspectScaleFactor * fittingSize.Width, aspectScaleFactor * fittingSize.Height);
                var visibleScaledSize = new UnitSize(aspectScaleFactor * visibleSize.Width, aspectScaleFactor * visibleSize.Height,
                    PageUnit.Mm);
                var y = fittingSize.Height / 2.0 - visibleScaledSize.Height / 2.0;

            element.Transform.Location += new UnitPoint(default, LayoutStartPoint.Y + offsetY - new UnitValue(bounds.Top, PageUnit.Mm));
            element.Transform.Location += new UnitPoint(default, y);

            element.Transform.Size = new UnitSize(element.Transform.Size.Width, scaledSize.Height);

            return element.Transform.Size.Height == scaledSize.Height;
            }

        /// <summary>
        /// Hook for derived handlers to limit the size of a cell. It receives the X/Y cell size
        /// after the minimum clamp, and by default returns it unchanged.
        /// </summary>
        protected virtual UnitSize GetSize(Element.Element element, UnitSize maximumSize)
        {
            return maximumSize;
        }
    }
}
