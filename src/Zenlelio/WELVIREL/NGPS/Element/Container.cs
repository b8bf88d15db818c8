namespace Zenlelio.WELVIREL.NGPS.Element
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using Zenlelio.WELVIREL.Globals;
	using Zenlelio.WELVIREL.NGPS.Data.Qdb.CadDataProvider;
	using Zenlelio.WELVIREL.NGPS.Layout;

	/// <summary>
	/// An element that holds child elements and arranges them with the handler that its layout
	/// definition names.
	/// </summary>
	public class Container : Element, ILayoutContainer
	{
		private readonly ICadDataProvider? _CadDataProvider;
		private LayoutDefinition? _Layout;

		/// <param name="cadDataProvider">The CAD locations of the elements, for the layouts that place elements by them.</param>
		public Container(ICadDataProvider? cadDataProvider = null)
		{
			_CadDataProvider = cadDataProvider;
			Children.CollectionChanged += OnChildrenChanged;
			Transform.SizeChanged += (sender, e) => LayoutHandler?.LayoutParameterChanged(Transform.Size.Width, Transform.Size.Height);
		}

		public ObservableCollection<Element> Children { get; } = new ObservableCollection<Element>();

		IList<Element> ILayoutContainer.Children => Children;

		public UnitRect LayoutRect => new UnitRect(new Point(), Transform.Size.AsMm, PageUnit.Millimeter);

		public LayoutDefinition? Layout
		{
			get => _Layout;
			set
			{
				if (_Layout != null)
				{
					_Layout.PropertyChanged -= OnLayoutChanged;
				}

				_Layout = value;
				LayoutHandler = value == null ? null : CreateLayoutHandler(value);
				if (_Layout != null)
				{
					_Layout.PropertyChanged += OnLayoutChanged;
				}
			}
		}

		public LayoutHandler? LayoutHandler { get; private set; }

		public void PerformLayout() => LayoutHandler?.PerformLayout();

		/// <summary>
		/// Makes the handler of the definition's LayoutType: one that takes a CAD data provider gets
		/// this container's.
		/// </summary>
		private LayoutHandler CreateLayoutHandler(LayoutDefinition definition)
		{
			var cadConstructor = definition.LayoutType.GetConstructor(new[] { typeof(ICadDataProvider) });
			var handler = (LayoutHandler)(cadConstructor != null
				? cadConstructor.Invoke(new object?[] { _CadDataProvider })
				: Activator.CreateInstance(definition.LayoutType));
			handler.Initialize(this, definition);
			return handler;
		}

		private void OnLayoutChanged(object? sender, PropertyChangedEventArgs e) => LayoutHandler?.LayoutDefinitionChanged(sender!, e);

		private void OnChildrenChanged(object? sender, NotifyCollectionChangedEventArgs e)
		{
			foreach (var child in e.OldItems?.Cast<Element>() ?? Enumerable.Empty<Element>())
			{
				child.Parent = null;
			}

			foreach (var child in e.NewItems?.Cast<Element>() ?? Enumerable.Empty<Element>())
			{
				child.Parent = this;
			}

			LayoutHandler?.InvalidateLayout();
		}
	}
}
