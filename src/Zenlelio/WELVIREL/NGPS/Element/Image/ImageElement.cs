namespace Zenlelio.WELVIREL.NGPS.Element.Image
{
	using System.Windows;
	using Zenlelio.WELVIREL.Globals;
	using Zenlelio.WELVIREL.NGPS.Globals;

	/// <summary>
	/// An image; as an inspection image it shows an area of the CAD model.
	/// </summary>
	public class ImageElement : Element, IMibaInfoProvider
	{
		/// <summary>
		/// Gets or sets the CAD area, in CAD millimetres, that the image shows; null when the image
		/// has no inspection info.
		/// </summary>
		public Rect? MibaCadArea { get; set; }

		public bool HasMibaInfo => MibaCadArea.HasValue;

		public UnitPoint? MibaTransform(Point cadLocation)
		{
			if (!(MibaCadArea is Rect area) || !area.Contains(cadLocation))
			{
				return null;
			}

			var size = Transform.Size.AsMm;
			return new UnitPoint((cadLocation.X - area.X) * size.Width / area.Width, (cadLocation.Y - area.Y) * size.Height / area.Height, PageUnit.Millimeter);
		}
	}
}
