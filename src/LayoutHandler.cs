/*
 * Connects a layout to its container. The container builds the handler, calls Initialize with
 * itself and the definition, then forwards the definition's property changes and its own size
 * changes. By default these only invalidate the layout, so the next PerformLayout runs it again.
 * The generic subclass keeps the container and the typed definition.
 */
namespace Zenlelio.WELVIREL.NGPS.Layout
{
	using System.ComponentModel;
	using Zenlelio.WELVIREL.Globals;

	/// <summary>
	/// A layout that a container makes from its definition's LayoutType; the container hands it the
	/// definition's changes and its own size changes.
	/// </summary>
	public abstract class LayoutHandler : Layout
	{
		internal abstract void Initialize(ILayoutContainer container, LayoutDefinition layoutDefinition);

		internal void LayoutDefinitionChanged(object sender, PropertyChangedEventArgs e) => OnLayoutDefinitionChanged(sender, e);

		internal void LayoutParameterChanged(UnitValue width, UnitValue height) => OnLayoutParameterChanged(width, height);

		protected virtual void OnLayoutDefinitionChanged(object sender, PropertyChangedEventArgs e)
		{
			InvalidateLayout();
		}

		protected virtual void OnLayoutParameterChanged(UnitValue width, UnitValue height)
		{
			InvalidateLayout();
		}
	}

	public abstract class LayoutHandler<TLayoutDefinition, THandler> : LayoutHandler
		where TLayoutDefinition : LayoutDefinition
		where THandler : LayoutHandler<TLayoutDefinition, THandler>
	{
		private ILayoutContainer _Container = null!;

		public TLayoutDefinition LayoutDefinition { get; private set; } = null!;

		protected override ILayoutContainer Container => _Container;

		internal override void Initialize(ILayoutContainer container, LayoutDefinition layoutDefinition)
		{
			_Container = container;
			// The cast throws if the definition is not a TLayoutDefinition. The container is
			// stored first, so overrides of OnInitialize can already use Container.
			OnInitialize((TLayoutDefinition)layoutDefinition);
		}

		protected virtual void OnInitialize(TLayoutDefinition layoutDefinition)
		{
			LayoutDefinition = layoutDefinition;
		}
	}
}
