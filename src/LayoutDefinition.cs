namespace Zenlelio.WELVIREL.NGPS.Layout
{
	using System;
	using System.ComponentModel;
	using Zenlelio.WELVIREL.PiWeb.PropertyGrid;
	using Zenlelio.WELVIREL.PiWeb.Serialization.Xml;
	using PropertyDescriptor = Zenlelio.WELVIREL.PiWeb.PropertyGrid.PropertyDescriptor;

	/// <summary>
	/// The settings of a layout: saved as XML, shown in the property editor, and arranged by the
	/// handler of the type <see cref="LayoutType" />.
	/// </summary>
	public abstract class LayoutDefinition : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler? PropertyChanged;

		public abstract Type LayoutType { get; }

		protected void OnChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public virtual void Serialize(IWritableNode node)
		{
		}

		/// <returns> <c>true</c> if the node holds a setting of this definition; otherwise <c>false</c> </returns>
		public virtual bool Deserialize(IReadableNode node)
		{
			return false;
		}

		public virtual void AdjustProperties(DescriptorCollection<PropertyDescriptor> propertyDescriptors)
		{
		}
	}

	public abstract class LayoutDefinition<THandler> : LayoutDefinition where THandler : LayoutHandler
	{
		public override Type LayoutType => typeof(THandler);
	}
}
