// Replacement for the maker's shared library PiWeb.PropertyGrid: the categories every editor knows.
namespace Zenlelio.WELVIREL.PiWeb.PropertyGrid
{
	/// <summary>Holds the resources that name the categories.</summary>
	public class WellKnownCategories
	{
	}
}
