namespace Zenlelio.WELVIREL.NGPS.Element.Label
{
	using System.Drawing;
	using Zenlelio.WELVIREL.Globals;

	/// <summary>
	/// An element that shows a text.
	/// </summary>
	public class LabelElement : Element
	{
		private const double MmPerInch = 25.4;

		public string Text { get; set; } = string.Empty;

		/// <summary>
		/// Gets the size of the text, measured in the label font.
		/// </summary>
		public UnitSize GetPreferredSize()
		{
			using (var bitmap = new Bitmap(1, 1))
			using (var graphics = Graphics.FromImage(bitmap))
			using (var font = new Font(FontFamily.GenericSansSerif, 10f))
			{
				graphics.PageUnit = GraphicsUnit.Pixel;
				var size = graphics.MeasureString(Text, font);
				return new UnitSize(size.Width * MmPerInch / graphics.DpiX, size.Height * MmPerInch / graphics.DpiY, PageUnit.Millimeter);
			}
		}
	}
}
