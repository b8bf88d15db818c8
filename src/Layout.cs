namespace Zenlelio.WELVIREL.NGPS.Layout
{
	using System.Collections.Generic;
	using Zenlelio.WELVIREL.Globals;

	/// <summary>
	/// Arranges the children of a container. A layout runs once, and again only after
	/// InvalidateLayout.
	/// </summary>
	public abstract class Layout
	{
		private bool _IsLayoutValid;

		protected abstract ILayoutContainer Container { get; }

		/// <summary>
		/// Gets the container's size; a layout that takes paddings off overrides it.
		/// </summary>
		public virtual UnitSize AvailableLayoutSize => Container.LayoutRect.Size;

		public virtual UnitRect LayoutRect => Container.LayoutRect;

		public UnitPoint LayoutStartPoint => Container.LayoutRect.Location;

		/// <summary>
		/// Gets a new list of the container's children on each call, so a layout may reorder it.
		/// </summary>
		protected List<Element.Element> LayoutableElements => new List<Element.Element>(Container.Children);

		public void PerformLayout()
		{
			if (_IsLayoutValid)
			{
				return;
			}

			OnPerformLayout();
			_IsLayoutValid = true;
		}

		public virtual void InvalidateLayout()
		{
			_IsLayoutValid = false;
		}

		protected abstract void OnPerformLayout();
	}
}
