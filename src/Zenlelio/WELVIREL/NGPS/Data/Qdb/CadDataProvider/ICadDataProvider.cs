namespace Zenlelio.WELVIREL.NGPS.Data.Qdb.CadDataProvider
{
	using Zenlelio.WELVIREL.NGPS.Element;

	/// <summary>
	/// Gives the CAD locations of the data that elements are bound to.
	/// </summary>
	public interface ICadDataProvider
	{
		CadLocation[] GetElementCadLocations(Element element);
	}
}
