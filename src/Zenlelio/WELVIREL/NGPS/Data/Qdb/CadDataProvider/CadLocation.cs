namespace Zenlelio.WELVIREL.NGPS.Data.Qdb.CadDataProvider
{
	using System.Windows;

	/// <summary>
	/// A location in the CAD model, in CAD millimetres.
	/// </summary>
	public class CadLocation
	{
		public CadLocation(Point location)
		{
			Location = location;
		}

		public Point Location { get; }
	}
}
