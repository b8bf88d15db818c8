using System.ComponentModel;
using System.Text;
using Zenlelio.WELVIREL.NGPS.Attributes;
using Zenlelio.WELVIREL.PiWeb.Common.Attributes;
using Zenlelio.WELVIREL.PiWeb.Common.Localization;
using Zenlelio.WELVIREL.PiWeb.PropertyGrid;
using Zenlelio.WELVIREL.Globals;
using Zenlelio.WELVIREL.PiWeb.Serialization.Xml;
using PropertyDescriptor = Zenlelio.WELVIREL.PiWeb.PropertyGrid.PropertyDescriptor;

namespace Zenlelio.WELVIREL.NGPS.Layout
{
	/// <summary>
	///   Describes a horizontal flow layout.
	/// </summary>
	[Icon(typeof (HorizontalFlowLayoutDefinition))]
	[I18NTooltip("Tooltip", typeof (HorizontalFlowLayoutDefinition))]
	[I18NDescription("Description", typeof (HorizontalFlowLayoutDefinition))]
	[Browsable(true)]
	public class HorizontalFlowLayoutDefinition : LayoutDefinition<HorizontalFlowLayoutHandler>
	{
		#region Fields and properties

		private bool _Reverse;
		/// <summary>
		/// Defaults to 2 mm of padding between elements.
		/// </summary>
		private UnitValue _Padding = new UnitValue(2, PageUnit.Millimeter);

		#endregion

		#region Constructors

		/// <summary>
		///   Initializes a new instance of the <see cref="HorizontalFlowLayoutDefinition" /> class.
		/// </summary>
		public HorizontalFlowLayoutDefinition()
		{
		}

		/// <summary>
		///   Initializes a new instance of the <see cref="HorizontalFlowLayoutDefinition" /> class.
		/// </summary>
		/// <param name="padding"> Padding between two elements </param>
		public HorizontalFlowLayoutDefinition(UnitValue padding)
		{
			// Goes through the property setter, so it raises Changed when the value differs from
			// the default.
			Padding = padding;
		}

		#endregion

		#region Properties
		
		/// <summary>
		///   Gets or sets the padding between two elements
		/// </summary>
		[I18NName("Prop.Padding", typeof (HorizontalFlowLayoutDefinition))]
		[I18NDescription("Padding", typeof (HorizontalFlowLayoutDefinition))]
		[EditorProperty]
		public UnitValue Padding
		{
			get
			{
				return _Padding;
			}
			set
			{
				// Setting the same value again raises no Changed notification.
				if (value == _Padding)
				{
					return;
				}

				_Padding = value;
				OnChanged("Padding");
			}
		}

		/// <summary>
		///   Gets or sets a value indicating whether the layout is ordered from right to left instead of from left to right.
		/// </summary>
		[I18NName("Prop.Reverse", typeof (HorizontalFlowLayoutDefinition))]
		[I18NDescription("Reverse", typeof (HorizontalFlowLayoutDefinition))]
		[EditorProperty]
		public bool Reverse
		{
			get
			{
				return _Reverse;
			}
			set
			{
				if (value == _Reverse)
				{
					return;
				}

				_Reverse = value;
				OnChanged("Reverse");
			}
		}

		#endregion

		#region Methods (serialization)

		/// <summary>
		///   Serializes the element or layout definition to the specified <paramref name="node" />.
		/// </summary>
		/// <param name="node"> The node to which the element data are written. </param>
		public override void Serialize(IWritableNode node)
		{
			base.Serialize(node);
			node.WriteSerializableElement("Padding", Padding);
			node.WriteBooleanElement("Reverse", Reverse);
		}

		/// <summary>
		///   Deserializes this element definition from the specified <paramref name="node" />.
		/// </summary>
		/// <param name="node"> The node containing the element data. </param>
		/// <returns> <c>true</c> if the element data could be deserialized; otherwise <c>false</c> </returns>
		public override bool Deserialize(IReadableNode node)
		{
			// The base class gets the first chance at every node; only unrecognised names fall
			// through to the cases below.
			if (base.Deserialize(node))
			{
				return true;
			}

			switch (node.Name)
			{
				case "Padding":
					// Assigns fields directly, so loading raises no Changed notification.
					_Padding = node.ReadSerializableElement<UnitValue>();
					return true;

				case "Reverse":
					_Reverse = node.ReadBooleanElement();
					return true;

				default:
					return false;
			}
		}

		#endregion

		public override void AdjustProperties(DescriptorCollection<PropertyDescriptor> propertyDescriptors)
		{
			base.AdjustProperties(propertyDescriptors);
			// Positions set the display order in the property editor; the keys must match the
			// property names exactly.
			propertyDescriptors["Padding"].EditorProperties.Position = 1;
			propertyDescriptors["Reverse"].EditorProperties.Position = 2;
		}

		public override string ToString()
		{
			var builder = new StringBuilder();

			var orientation = ResourceHelper.Get(typeof(LayoutOrientation), LayoutOrientation.Horizontal.ToString());
			// The labels are read from the FlowLayout resources, not from this class's own
			// resources.
			builder.Append(orientation).Append("; ").Append(ResourceHelper.Get(typeof (FlowLayout), "Prop.Padding")).Append(": ").Append(Padding.ToString());

			if (Reverse)
			{
				builder.Append("; ").Append(ResourceHelper.Get(typeof (FlowLayout), "Prop.Reverse"));
			}
			return builder.ToString();

		}
	}
}
