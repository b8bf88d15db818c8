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
	///   Describes the size and points of a layout grid.
	/// </summary>
	[Icon(typeof (GridLayoutDefinition))]
	[I18NTooltip("Tooltip", typeof (GridLayoutDefinition))]
	[I18NDescription("Description", typeof (GridLayoutDefinition))]
	[Browsable(true)]
	public class GridLayoutDefinition : LayoutDefinition<GridLayoutHandler>
	{
		#region Fields and properties

		private UnitValue _RowPadding;
		private UnitValue _ColPadding;
		private int _Cols;

		#endregion

		/// <summary>
		/// Defaults to 3 columns with 2 mm padding between rows and between columns.
		/// </summary>
		public GridLayoutDefinition()
		{
			_RowPadding = _ColPadding = new UnitValue(2, PageUnit.Millimeter);
			_Cols = 3;
		}

		#region Properties
		
		/// <summary>
		///   Gets or sets the number of colums. This value must be greater than zero.
		/// </summary>
		[I18NName("Prop.Columns", typeof (GridLayoutDefinition))]
		[I18NDescription("Columns", typeof (GridLayoutDefinition))]
		[EditorProperty]
		public int Columns
		{
			get
			{
				return _Cols;
			}
			set
			{
				// Unlike the other properties, this raises Changed even when the value is
				// unchanged. Values below one become one column.
				_Cols = System.Math.Max(1, value);
				OnChanged("Columns");
			}
		}

		/// <summary>
		///   Gets or sets the padding between each row.
		/// </summary>
		[I18NName("Prop.RowPadding", typeof (GridLayoutDefinition))]
		[I18NDescription("RowPadding", typeof (GridLayoutDefinition))]
		[EditorProperty]
		public UnitValue RowPadding
		{
			get { return _RowPadding; }
			set
			{
				_RowPadding = value;
				OnChanged("RowPadding");
			}
		}

		/// <summary>
		///   Gets or sets the padding between each column.
		/// </summary>
		[I18NName("Prop.ColPadding", typeof (GridLayoutDefinition))]
		[I18NDescription("ColPadding", typeof (GridLayoutDefinition))]
		[EditorProperty]
		public UnitValue ColPadding
		{
			get { return _ColPadding; }
			set
			{
				_ColPadding = value;
				OnChanged("ColPadding");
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

			// Saved as "ColCount" even though the property is called Columns; Deserialize must
			// keep matching this name.
			node.WriteIntegerElement("ColCount", Columns);
			node.WriteSerializableElement("RowPadding", RowPadding);
			node.WriteSerializableElement("ColPadding", ColPadding);
		}

		/// <summary>
		///   Deserializes this element definition from the specified <paramref name="node" />.
		/// </summary>
		/// <param name="node"> The node containing the element data. </param>
		/// <returns> <c>true</c> if the element data could be deserialized; otherwise <c>false</c> </returns>
		public override bool Deserialize(IReadableNode node)
		{
			if (base.Deserialize(node))
			{
				return true;
			}

			switch (node.Name)
			{
				case "ColPadding":
					_ColPadding = node.ReadSerializableElement<UnitValue>();
					return true;

				case "RowPadding":
					_RowPadding = node.ReadSerializableElement<UnitValue>();
					return true;

				case "ColCount":
					// Assigns the field directly, so loading raises no Changed notification; like
					// the setter, it keeps at least one column.
					_Cols = System.Math.Max(1, node.ReadIntegerElement());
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
			propertyDescriptors["Columns"].EditorProperties.Position = 1;
			propertyDescriptors["RowPadding"].EditorProperties.Position = 2;
			propertyDescriptors["ColPadding"].EditorProperties.Position = 3;
		}

		/// <summary>
		/// Example: "3 Columns; Padding: 2 mm x 2 mm", with column padding first and row padding
		/// second.
		/// </summary>
		public override string ToString()
		{
			var builder = new StringBuilder();

			builder.Append(Columns.ToString()).Append(" ").Append(ResourceHelper.Get(typeof (GridLayoutDefinition), "Prop.Columns")).Append("; ").Append(ResourceHelper.Get( typeof(GridLayoutDefinition), "Padding")).Append(": ").Append(ColPadding.ToString()).Append(" x ").Append(RowPadding.ToString());
		
			return builder.ToString();

		}
	}
}
