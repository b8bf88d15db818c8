// Replacement for the maker's shared library PiWeb.UI.Util: the scaling helper.
namespace Zenlelio.WELVIREL.PiWeb.UI.Util
{
	using System;
	using System.Windows;

	public static class ScalingHelper
	{
		/// <summary>The factor that scales <paramref name="size" /> to fit inside <paramref name="availableSize" />, keeping its aspect ratio.</summary>
		public static double CalculateAspectRatioFittingFactor(Size size, Size availableSize)
		{
			return Math.Min(availableSize.Width / size.Width, availableSize.Height / size.Height);
		}
	}
}
