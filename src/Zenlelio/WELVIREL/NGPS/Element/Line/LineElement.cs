namespace Zenlelio.WELVIREL.NGPS.Element.Line
{
	/// <summary>
	/// A line that joins two elements.
	/// </summary>
	public class LineElement : Element
	{
		public Element? Start { get; set; }

		public Element? End { get; set; }
	}
}
