namespace Zenlelio.WELVIREL.NGPS.Element
{
	using System;
	using Zenlelio.WELVIREL.Globals;

	/// <summary>
	/// The location and size of an element, and which of them a layout may change.
	/// </summary>
	public class ElementTransform
	{
		private UnitSize _Size;

		public event EventHandler? SizeChanged;

		public UnitPoint Location { get; set; }

		public UnitSize Size
		{
			get => _Size;
			set
			{
				_Size = value;
				SizeChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public AllowedTransformation AllowedTransformations { get; set; } = AllowedTransformation.All;

		public bool IsTransformEnabled(AllowedTransformation transformation) => (AllowedTransformations & transformation) == transformation;
	}
}
