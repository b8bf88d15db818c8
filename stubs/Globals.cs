// Replacement for the maker's shared library Zenlelio.WELVIREL.Globals: page units and the values,
// points, sizes, rectangles and margins measured in them. Millimetre is the only unit.
namespace Zenlelio.WELVIREL.Globals
{
	using System;
	using System.Globalization;
	using System.Windows;
	using System.Xml;
	using System.Xml.Schema;
	using System.Xml.Serialization;

	public enum PageUnit
	{
		Millimeter,
		Mm = Millimeter
	}

	public struct UnitValue : IEquatable<UnitValue>, IXmlSerializable
	{
		private double _Mm;

		public UnitValue(double value, PageUnit unit) : this(value, unit, true)
		{
		}

		/// <param name="allowNegative">When false, a negative value is taken as zero.</param>
		public UnitValue(double value, PageUnit unit, bool allowNegative)
		{
			_Mm = allowNegative ? value : Math.Max(0, value);
		}

		public static UnitValue Zero => default;

		public double AsMm => _Mm;

		public static UnitValue operator +(UnitValue a, UnitValue b) => new UnitValue(a._Mm + b._Mm, PageUnit.Mm);
		public static UnitValue operator -(UnitValue a, UnitValue b) => new UnitValue(a._Mm - b._Mm, PageUnit.Mm);
		public static UnitValue operator *(UnitValue a, double factor) => new UnitValue(a._Mm * factor, PageUnit.Mm);
		public static UnitValue operator *(double factor, UnitValue a) => a * factor;
		public static UnitValue operator /(UnitValue a, double divisor) => new UnitValue(a._Mm / divisor, PageUnit.Mm);
		public static bool operator ==(UnitValue a, UnitValue b) => a.Equals(b);
		public static bool operator !=(UnitValue a, UnitValue b) => !a.Equals(b);

		public bool Equals(UnitValue other) => _Mm.Equals(other._Mm);
		public override bool Equals(object? obj) => obj is UnitValue other && Equals(other);
		public override int GetHashCode() => _Mm.GetHashCode();
		public override string ToString() => _Mm.ToString(CultureInfo.CurrentCulture) + " mm";

		public XmlSchema? GetSchema() => null;
		public void ReadXml(XmlReader reader) => _Mm = XmlConvert.ToDouble(reader.ReadElementContentAsString());
		public void WriteXml(XmlWriter writer) => writer.WriteString(XmlConvert.ToString(_Mm));
	}

	public struct UnitPoint
	{
		public UnitPoint(double x, double y, PageUnit unit) : this(new UnitValue(x, unit), new UnitValue(y, unit))
		{
		}

		public UnitPoint(UnitValue x, UnitValue y)
		{
			X = x;
			Y = y;
		}

		public UnitPoint(Point point, PageUnit unit) : this(point.X, point.Y, unit)
		{
		}

		public UnitValue X { get; }
		public UnitValue Y { get; }
		public Point AsMm => new Point(X.AsMm, Y.AsMm);

		public static UnitPoint operator +(UnitPoint a, UnitPoint b) => new UnitPoint(a.X + b.X, a.Y + b.Y);
	}

	/// <summary>A width and a height, neither of them negative: a negative side is taken as zero.</summary>
	public struct UnitSize
	{
		public UnitSize(UnitValue width, UnitValue height) : this(width.AsMm, height.AsMm, PageUnit.Mm)
		{
		}

		public UnitSize(double width, double height, PageUnit unit)
		{
			Width = new UnitValue(width, unit, false);
			Height = new UnitValue(height, unit, false);
		}

		public UnitSize(Size size, PageUnit unit) : this(size.Width, size.Height, unit)
		{
		}

		public UnitSize(Vector size, PageUnit unit) : this(size.X, size.Y, unit)
		{
		}

		public UnitValue Width { get; }
		public UnitValue Height { get; }
		public Size AsMm => new Size(Width.AsMm, Height.AsMm);
	}

	public struct UnitRect
	{
		public UnitRect(Point location, Size size, PageUnit unit)
		{
			Location = new UnitPoint(location, unit);
			Size = new UnitSize(size, unit);
		}

		public UnitPoint Location { get; }
		public UnitSize Size { get; }
		public Rect AsMm => new Rect(Location.AsMm, Size.AsMm);
	}

	/// <summary>The space kept free around each side of an element.</summary>
	public struct UnitThickness
	{
		public UnitThickness(UnitValue left, UnitValue top, UnitValue right, UnitValue bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public UnitValue Left { get; }
		public UnitValue Top { get; }
		public UnitValue Right { get; }
		public UnitValue Bottom { get; }
		public UnitValue Horizontal => Left + Right;
		public UnitValue Vertical => Top + Bottom;
	}
}
