/*
 * Projects points outward from a center onto a rectangle's border and snaps each projection to a
 * free cell of a grid laid over that rectangle. Generate runs the whole pass. It keeps only the
 * points inside the rectangle and marks the cells holding them as fixed. It uses the mean of the
 * kept points as the center unless Center was set, then casts a ray from the center through each
 * kept point. Cells taken by earlier points are recorded, so the result depends on input order.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Zenlelio.WELVIREL.PiWeb.Common.Util;

namespace Zenlelio.WELVIREL.NGPS.Layout
{
	public class HolosLayoutHelper
	{
		#region Fields and properties

		private readonly Rect _Rectangle = Rect.Empty;
		private readonly double _CellWidth;
		private readonly double _CellHeight;
		private readonly int _ColCount;
		private readonly int _RowCount;
		private readonly double _BoundaryDistance;
		private Point _Center;
		/// <summary>
		/// Indices into the input array of the points that lie inside the rectangle, in input
		/// order; FilterPoints rebuilds it on each pass.
		/// </summary>
		private readonly List<int> _IndexMap = new List<int>();
		/// <summary>
		/// Maps a cell index to the position handed out for that cell; _FixedCells maps each cell
		/// that contains an input point to that point.
		/// </summary>
		private readonly Dictionary<int, Point> _UsedCells = new Dictionary<int, Point>();
		private readonly Dictionary<int, Point> _FixedCells = new Dictionary<int, Point>();

		public bool IsCenterComputed { get; set; } = true;

		#endregion

		public HolosLayoutHelper(Rect rect, int colCount, int rowCount)
		{
			_Rectangle = rect;
			_ColCount = colCount;
			_RowCount = rowCount;
			_CellWidth = rect.Width / _ColCount;
			_CellHeight = rect.Height / _RowCount;
			// 0.1% of the shorter side, e.g. 0.1 for a 200 x 100 rectangle. ComputeTarget insets
			// the border by this distance so that a hit point is not exactly on the right or
			// bottom edge, which ComputeCell would reject.
			_BoundaryDistance = Math.Min(1e-3 * rect.Width, 1e-3 * rect.Height);
		}

		public Point Center
		{
			get
			{
				return _Center;
			}
			set
			{
				_Center = value;
				// Setting Center turns off the computed mean; set IsCenterComputed back to true to
				// restore it.
				IsCenterComputed = false;
			}
		}

		private bool IsInRegion(Point p)
		{
			return p.X.IsGreaterThanOrEqualTo(_Rectangle.Left) && p.X.IsLessThanOrEqualTo(_Rectangle.Right) && p.Y.IsGreaterThanOrEqualTo(_Rectangle.Top) && p.Y.IsLessThanOrEqualTo(_Rectangle.Bottom);
		}

		private bool IsCellUsed(int k)
		{
			return _UsedCells.ContainsKey(k);
		}

		private bool IsCellFixed(int k)
		{
			return _FixedCells.ContainsKey(k);
		}

		private bool IsCellFree(int k, int i, int j)
		{
			var (n, m) = (_ColCount, _RowCount);
			// A fixed cell blocks placement only inside the grid; cells on the outer ring stay
			// available even when an input point lies in them.
			return !IsCellUsed(k) && (!IsCellFixed(k) || i == 0 || i == n - 1 || j == 0 || j == m - 1);
		}

		private int MakeCellIndex(int i, int j)
		{
			// Column-major index: with 4 rows, cell (2, 3) gets 11, and ComputePosition decodes it
			// as 11 / 4 = 2 and 11 - 8 = 3.
			return i * _RowCount + j;
		}

		private void FilterPoints(Point[] points, out bool[] visibilities)
		{
			var count = 0;
			visibilities = new bool[points.Length];

			for (var k = 0; k < points.Length; k++)
			{
				if (IsInRegion(points[k]))
				{
					visibilities[k] = true;
					count++;
				}
				else
				{
					visibilities[k] = false;
				}
			}

			_IndexMap.Clear();
			_IndexMap.Capacity = count;
			for (var k = 0; k < visibilities.Length; k++)
			{
				if (visibilities[k])
				{
					_IndexMap.Add(k);
				}
			}
		}

		private int FindFreeCell(int i, int j, int n, int m)
		{
			var k = MakeCellIndex(i, j);
			if (IsCellFree(k, i, j))
			{
				return k;
			}

			// Searches square rings of growing radius l around (i, j): first the ring's top and
			// bottom rows, then its left and right columns, each clipped to the grid.
			for (var l = 1; l <= Math.Max(n, m); l++)
			{
				for (int b = j - l; b <= j + l; b += 2 * l)
				{
					if (b < 0 || b >= m)
					{
						continue;
					}

					for (var a = Math.Max(0, i - l); a <= Math.Min(n - 1, i + l); a++)
					{
						var t = MakeCellIndex(a, b);
						if (IsCellFree(t, a, b))
						{
							return t;
						}
					}
				}

				for (var a = i - l; a <= i + l; a += 2 * l)
				{
					if (a < 0 || a >= n)
					{
						continue;
					}

					for (var b = Math.Max(0, j - l); b <= Math.Min(m - 1, j + l); b++)
					{
						var t = MakeCellIndex(a, b);
						if (IsCellFree(t, a, b))
						{
							return t;
						}
					}
				}
			}

			return -1;
		}

		private bool ComputeCell(Point p, out int i, out int j)
		{
			var n = _ColCount;
			var m = _RowCount;
			var w = _CellWidth;
			var h = _CellHeight;

			var xShifted = p.X - _Rectangle.Left;
			var yShifted = p.Y - _Rectangle.Top;

			// The cast truncates toward zero; a point exactly on the right or bottom edge gives i
			// = n or j = m and is rejected.
			i = (int)(xShifted / w);
			j = (int)(yShifted / h);

			return i >= 0 && i < n && j >= 0 && j < m;
		}

		private void ComputeMean(Point[] points, out Point mean)
		{
			double meanX = 0;
			double meanY = 0;

			foreach (var k in _IndexMap)
			{
				meanX += points[k].X;
				meanY += points[k].Y;
			}

			mean = new Point(meanX / _IndexMap.Count, meanY / _IndexMap.Count);
		}

		private void ComputeFixedCells(Point[] points)
		{
			if (_IndexMap.Count > 0)
			{
				foreach (var k in _IndexMap)
				{
					var p = points[k];
					int i, j;
					if (ComputeCell(p, out i, out j))
					{
						var l = MakeCellIndex(i, j);
						_FixedCells[l] = p;
					}
				}
			}
		}

		/// <summary>
		/// Each t is the distance along the unit direction n to an inset border line, and -1 marks
		/// a border parallel to n. The first border, checked in the order left, right, bottom, top,
		/// that is reached at t &gt;= 0 with the other coordinate in range gives q. Example:
		/// rectangle 0..100, inset 0.1, p = (50, 50) and n = (1, 0) give tXMax = 49.9 and q =
		/// (99.9, 50).
		/// </summary>
		private bool ComputeTarget(Point p, Vector n, out Point q)
		{
			var xmin = _Rectangle.Left + _BoundaryDistance;
			var xmax = _Rectangle.Right - _BoundaryDistance;
			var ymin = _Rectangle.Top + _BoundaryDistance;
			var ymax = _Rectangle.Bottom - _BoundaryDistance;

			//Calculates the fraction of nx and ny for which p meets the boundaries.
			var tXMin = n.X.IsEqualTo(0) ? -1 : (xmin - p.X) / n.X;
			var tXMax = n.X.IsEqualTo(0) ? -1 : (xmax - p.X) / n.X;
			var tYMin = n.Y.IsEqualTo(0) ? -1 : (ymin - p.Y) / n.Y;
			var tYMax = n.Y.IsEqualTo(0) ? -1 : (ymax - p.Y) / n.Y;

			//Finds the crossings at the left boundary with boundary distance.
			if (tXMin.IsGreaterThanOrEqualTo(0))
			{
				var yTmp = p.Y + tXMin * n.Y;
				if (ymin.IsLessThanOrEqualTo(yTmp) && yTmp.IsLessThanOrEqualTo(ymax))
				{
					q = new Point(xmin, yTmp);
					return true;
				}
			}

			//Finds the crossings at the right boundary with boundary distance.
			if (tXMax.IsGreaterThanOrEqualTo(0))
			{
				var yTmp = p.Y + tXMax * n.Y;
				if (ymin.IsLessThanOrEqualTo(yTmp) && yTmp.IsLessThanOrEqualTo(ymax))
				{
					q = new Point(xmax, yTmp);
					return true;
				}
			}

			//Finds the crossings at the bottom boundary with boundary distance.
			if (tYMax.IsGreaterThanOrEqualTo(0))
			{
				var xTmp = p.X + tYMax * n.X;
				if (xmin.IsLessThanOrEqualTo(xTmp) && xTmp.IsLessThanOrEqualTo(xmax))
				{
					q = new Point(xTmp, ymax);
					return true;
				}
			}

			//Finds the crossings at the top boundary with boundary distance.
			if (tYMin.IsGreaterThanOrEqualTo(0))
			{
				var xTmp = p.X + tYMin * n.X;
				if (xmin.IsLessThanOrEqualTo(xTmp) && xTmp.IsLessThanOrEqualTo(xmax))
				{
					q = new Point(xTmp, ymin);
					return true;
				}
			}

			q = default(Point);
			return false;
		}

		private bool ComputePosition(Point p, out Point q)
		{
            var (n, m) = (_ColCount, _RowCount);
            var (w, h) = (_CellWidth, _CellHeight);

			int i, j;
			if (ComputeCell(p, out i, out j))
			{
				var k = MakeCellIndex(i, j);
				var l = FindFreeCell(i, j, n, m);

				if (l >= 0)
				{
					i = l / m;
					j = l - i * m;
					// The position is the free cell's top-left corner, with offsets rounded by
					// Math.Round; for w = 12.5 and i = 3, 37.5 rounds to 38.
					_UsedCells[l] = new Point(_Rectangle.Left + Math.Round(i * w), _Rectangle.Top + Math.Round(j * h));
				}
				else
				{
					l = k;
				}

				q = _UsedCells[l];
				return true;
			}

			q = default(Point);
			return false;
		}

		public void Generate(Point[] points, out Point[] positions, out bool[] visibilities)
		{
			_UsedCells.Clear();
			_FixedCells.Clear();
			FilterPoints(points, out visibilities);
			ComputeFixedCells(points);

			var m = Center;
			if (IsCenterComputed)
			{
				ComputeMean(points, out m);
			}

			positions = new Point[points.Length];
			foreach (var k in _IndexMap)
			{
				var p = points[k];
				var n = Point.Subtract(p, m);

				// A point at the center has no direction, so it is hidden and keeps the default
				// position.
				if (!n.Length.IsEqualTo(0))
				{
					n /= n.Length;

					var q = default(Point);
					// A kept point is visible only if its ray reaches the inset border and the hit
					// lies in a grid cell; points outside the rectangle stay hidden with default
					// positions.
					visibilities[k] = ComputeTarget(p, n, out var r) && ComputePosition(r, out q);
					positions[k] = q;
				}
				else
				{
					visibilities[k] = false;
				}
			}
		}
	}
}
