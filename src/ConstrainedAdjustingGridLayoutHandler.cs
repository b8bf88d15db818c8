/*
 * Computes the space an element gets in an adjusting grid cell. The handler reads the definition's
 * Constraint through a typed view of the base definition and can cap the maximum size by the
 * element's current size. The result is always in millimeters.
 */
using System;
using Zenlelio.WELVIREL.Globals;
using Zenlelio.WELVIREL.NGPS.Element;

namespace Zenlelio.WELVIREL.NGPS.Layout
{
	public class ConstrainedAdjustingGridLayoutHandler : AdjustingGridLayoutHandler
	{
		protected ConstrainedAdjustingGridLayoutDefinition LayoutDefinition => (ConstrainedAdjustingGridLayoutDefinition)base.LayoutDefinition;

		protected override UnitSize GetSize(Element.Element element, UnitSize maximumSize)
		{
			var width = maximumSize.AsMm.Width;
			var height = maximumSize.AsMm.Height;

			// Example: a maximum of 50 x 30 mm and an element of 40 x 60 mm give 40 x 30 with
			// KeepBoth, 40 x 30 with KeepWidth and 50 x 30 with None.
			switch (LayoutDefinition.Constraint)
			{
				case LayoutConstraint.KeepWidth:
					width = Math.Min(maximumSize.AsMm.Width, element.Transform.Size.AsMm.Width);
					break;
				case LayoutConstraint.KeepHeight:
					height = Math.Min(maximumSize.AsMm.Height, element.Transform.Size.AsMm.Height);
					break;
				case LayoutConstraint.KeepBoth:
					width = Math.Min(maximumSize.AsMm.Width, element.Transform.Size.AsMm.Width);
					height = Math.Min(maximumSize.AsMm.Height, element.Transform.Size.AsMm.Height);
					break;
			}

			return new UnitSize(width, height, PageUnit.Millimeter);
		}
	}
}
