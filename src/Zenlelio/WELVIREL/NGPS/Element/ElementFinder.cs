namespace Zenlelio.WELVIREL.NGPS.Element
{
	using System.Collections.Generic;

	public static class ElementFinder
	{
		/// <summary>
		/// Finds the children of <paramref name="root" /> of type <typeparamref name="T" />, with
		/// <paramref name="recursive" /> also those in nested containers.
		/// </summary>
		public static IList<T> FindAll<T>(Element? root, bool recursive) where T : Element
		{
			var found = new List<T>();
			if (root is Container container)
			{
				foreach (var child in container.Children)
				{
					if (child is T match)
					{
						found.Add(match);
					}

					if (recursive)
					{
						found.AddRange(FindAll<T>(child, true));
					}
				}
			}

			return found;
		}
	}
}
