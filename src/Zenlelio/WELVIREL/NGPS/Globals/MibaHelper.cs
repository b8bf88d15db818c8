namespace Zenlelio.WELVIREL.NGPS.Globals
{
	using System.Collections.Generic;
	using Zenlelio.WELVIREL.NGPS.Element;
	using Zenlelio.WELVIREL.NGPS.Element.Line;

	public static class MibaHelper
	{
		/// <summary>
		/// Finds the inspection images that the lines join to the element; with
		/// <paramref name="onlyWithMibaInfo" />, only those that carry inspection info.
		/// </summary>
		public static IEnumerable<IMibaInfoProvider> FindConnectedMibas(Element element, IEnumerable<LineElement> lines, bool onlyWithMibaInfo)
		{
			foreach (var line in lines)
			{
				var other = line.Start == element ? line.End : line.End == element ? line.Start : null;
				if (other is IMibaInfoProvider miba && (!onlyWithMibaInfo || miba.HasMibaInfo))
				{
					yield return miba;
				}
			}
		}
	}
}
