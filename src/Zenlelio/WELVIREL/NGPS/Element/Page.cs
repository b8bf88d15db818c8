namespace Zenlelio.WELVIREL.NGPS.Element
{
	/// <summary>
	/// The root container of a report page.
	/// </summary>
	public class Page : Container
	{
	}
}
