namespace Zenlelio.WELVIREL.NGPS.Globals
{
	using System.Windows;
	using Zenlelio.WELVIREL.Globals;

	/// <summary>
	/// An element that can carry inspection image info.
	/// </summary>
	public interface IMibaInfoProvider
	{
		bool HasMibaInfo { get; }

		/// <summary>
		/// Maps a CAD location onto the element, in its own millimetres; null when it falls off it.
		/// </summary>
		UnitPoint? MibaTransform(Point cadLocation);
	}
}
