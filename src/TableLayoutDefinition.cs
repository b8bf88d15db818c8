/*
 * Holds the settings for a table layout: how many rows or columns, fill direction, paddings,
 * header height, constraint, unified row heights and column widths, preferred sizing and cell
 * alignment. Setters raise OnChanged with the property's name. Serialize and Deserialize store the
 * same values as XML elements, and Deserialize assigns fields directly, so loading raises no
 * change events. AdjustProperties fixes the editor order and labels NumberOfItems as columns or
 * rows depending on ItemType.
 */
namespace Zenlelio.WELVIREL.NGPS.Layout
{
    using System;
    using System.Drawing;
    using System.Text;
    using WELVIREL.NGPS;
    using WELVIREL.NGPS.Attributes;
    using WELVIREL.NGPS.Element.Label;
    using WELVIREL.PiWeb.Common.Attributes;
    using WELVIREL.PiWeb.Common.Localization;
    using WELVIREL.PiWeb.PropertyGrid;
    using WELVIREL.PiWeb.PropertyGrid.Metadata;
    using WELVIREL.PiWeb.Serialization.Xml;
    using Globals = WELVIREL.Globals;

    [Icon( typeof( TableLayoutDefinition ) )]
    [I18NTooltip( "Tooltip", typeof( TableLayoutDefinition ) )]
    [I18NDescription( "Description", typeof( TableLayoutDefinition ) )]
    [System.ComponentModel.Browsable( true )]
    public class TableLayoutDefinition : LayoutDefinition<TableLayoutHandler>
    {
        /// <summary>
        /// Upper bound on NumberOfItems, enforced by the two-argument constructor's clamp and by
        /// the setter's range check.
        /// </summary>
        private const int MaxItemCount = 50;
        private LayoutConstraint _Constraint;
        private TableLayoutItemType _ItemType;
        private LayoutOrientation _Direction;
        private bool _UsePreferredSize;
        /// <summary>
        /// Three items by default. The parameterless constructor leaves Direction, ItemType and
        /// Constraint at their enum defaults.
        /// </summary>
        private int _NumberOfItems = 3;
        /// <summary>
        /// Row, column and border padding each start at 1 mm, and the header height starts at zero.
        /// </summary>
        private Globals.UnitValue _RowPadding = new Globals.UnitValue( 1, Globals.PageUnit.Millimeter );
        private Globals.UnitValue _ColPadding = new Globals.UnitValue( 1, Globals.PageUnit.Millimeter );
        private Globals.UnitValue _BorderPadding = new Globals.UnitValue( 1, Globals.PageUnit.Millimeter );
        private Globals.UnitValue _HeaderHeight = Globals.UnitValue.Zero;
        /// <summary>
        /// Row heights and column widths are unified unless switched off, and cells are aligned top
        /// left by default.
        /// </summary>
        private bool _UnifyRowHeight = true;
        private bool _UnifyColumnWidth = true;
        private ContentAlignment _CellAlignment = ContentAlignment.TopLeft;

        public TableLayoutDefinition() { }

        public TableLayoutDefinition( int items, LayoutOrientation direction )
            : this()
        {
            // Clamps the count into the range 1 to 50, so 0 becomes 1 and 80 becomes 50.
            _NumberOfItems = Math.Min( Math.Max( items, 1 ), MaxItemCount );
            _Direction = direction;
            // ItemType is derived from the direction: Horizontal produces columns, and any other
            // direction produces rows.
            _ItemType = _Direction == LayoutOrientation.Horizontal ? TableLayoutItemType.Column : TableLayoutItemType.Row;
        }

        public TableLayoutDefinition( int items, LayoutOrientation direction, Globals.UnitValue padding )
            : this( items, direction )
        {
            // One padding value is used for border, column and row spacing alike.
            _BorderPadding = _ColPadding = _RowPadding = padding;
        }

        [EditorProperty]
        public int NumberOfItems
        {
            get { return _NumberOfItems; }
            set
            {
                // Values outside 1 to 50 are dropped without clamping and without an event, so
                // assigning 0 or 51 keeps the current count. The constructor, by contrast, clamps.
                if( value <= 0 || value > MaxItemCount || value == _NumberOfItems )
                {
                    return;
                }

                _NumberOfItems = value;

                OnChanged( nameof( NumberOfItems ) );
            }
        }

        /// <summary>
        /// The editor refreshes when ItemType changes because AdjustProperties picks the
        /// NumberOfItems label and description from it.
        /// </summary>
        [I18NName( "Prop.ItemType", typeof( TableLayoutDefinition ) )]
        [I18NDescription( "ItemType", typeof( TableLayoutDefinition ) )]
        [EditorProperty( RefreshEditorOnChange = true )]
        [EnumPropertyMetadata( ResourceType = typeof( TableLayoutItemType ) )]
        public TableLayoutItemType ItemType
        {
            get { return _ItemType; }
            set
            {
                if( value == _ItemType )
                {
                    return;
                }

                _ItemType = value;
                OnChanged( "ItemType" );
            }
        }

        [I18NName( "Prop.Direction", typeof( TableLayoutDefinition ) )]
        [I18NDescription( "Direction", typeof( TableLayoutDefinition ) )]
        [EditorProperty]
        [EnumPropertyMetadata( ResourceType = typeof( LayoutOrientation ) )]
        public LayoutOrientation Direction
        {
            get { return _Direction; }
            set
            {
                if( value == _Direction )
                {
                    return;
                }

                // Changing Direction here leaves ItemType untouched. After construction the two
                // are set independently.
                _Direction = value;
                OnChanged( "Direction" );
            }
        }

        [I18NName( "Prop.RowPadding", typeof( TableLayoutDefinition ) )]
        [I18NDescription( "RowPadding", typeof( TableLayoutDefinition ) )]
        [EditorProperty]
        public Globals.UnitValue RowPadding
        {
            get { return _RowPadding; }
            set
            {
                // The padding and header height setters raise OnChanged on every assignment, even
                // when the new value equals the old one.
                _RowPadding = value;
                OnChanged( "RowPadding" );
            }
        }

        [I18NName( "Prop.ColPadding", typeof( TableLayoutDefinition ) )]
        [I18NDescription( "ColPadding", typeof( TableLayoutDefinition ) )]
        [EditorProperty]
        public Globals.UnitValue ColPadding
        {
            get { return _ColPadding; }
            set
            {
                _ColPadding = value;
                OnChanged( "ColPadding" );
            }
        }

        [I18NName( "Prop.BorderPadding", typeof( TableLayoutDefinition ) )]
        [I18NDescription( "BorderPadding", typeof( TableLayoutDefinition ) )]
        [EditorProperty]
        public Globals.UnitValue BorderPadding
        {
            get { return _BorderPadding; }
            set
            {
                _BorderPadding = value;
                OnChanged( "BorderPadding" );
            }
        }

        [I18NName( "Prop.HeaderHeight", typeof( TableLayoutDefinition ) )]
        [I18NDescription( "HeaderHeight", typeof( TableLayoutDefinition ) )]
        [EditorProperty]
        public Globals.UnitValue HeaderHeight
        {
            get { return _HeaderHeight; }
            set
            {
                _HeaderHeight = value;
                OnChanged( "HeaderHeight" );
            }
        }

        /// <summary>
        /// The property is named Constraint, but its localization keys and the stored XML element
        /// use "Constrain".
        /// </summary>
        [I18NName( "Prop.Constrain", typeof( TableLayoutDefinition ) )]
        [I18NDescription( "Constrain", typeof( TableLayoutDefinition ) )]
        [EditorProperty]
        [EnumPropertyMetadata( ResourceType = typeof( LayoutConstraint ) )]
        public LayoutConstraint Constraint
        {
            get { return _Constraint; }
            set
            {
                if ( _Constraint == value )
                {
                    return;
                }

                _Constraint = value;

                OnChanged( "Constraint" );
            }
        }

        [I18NName( "Prop.UnifyRowHeight", typeof( TableLayoutDefinition ) )]
        [I18NDescription( "UnifyRowHeight", typeof( TableLayoutDefinition ) )]
        [EditorProperty]
        public bool UnifyRowHeight
        {
            get { return _UnifyRowHeight; }
            set
            {
                if ( _UnifyRowHeight == value )
                {
                    return;
                }

                _UnifyRowHeight = value;

                OnChanged( "UnifyRowHeight" );
            }
        }

        [I18NName( "Prop.UnifyColumnWidth", typeof( TableLayoutDefinition ) )]
        [I18NDescription( "UnifyColumnWidth", typeof( TableLayoutDefinition ) )]
        [EditorProperty]
        public bool UnifyColumnWidth
        {
            get { return _UnifyColumnWidth; }
            set
            {
                if ( _UnifyColumnWidth == value )
                {
                    return;
                }

                _UnifyColumnWidth = value;

                OnChanged( "UnifyColumnWidth" );
            }
        }

        [I18NName( "Prop.UsePreferredSize", typeof( TableLayoutDefinition ) )]
        [I18NDescription( "UsePreferredSize", typeof( TableLayoutDefinition ) )]
        [EditorProperty]
        public bool UsePreferredSize
        {
            get { return _UsePreferredSize; }
            set
            {
                if ( _UsePreferredSize == value )
                {
                    return;
                }

                _UsePreferredSize = value;

                OnChanged( "UsePreferredSize" );
            }
        }

        /// <summary>
        /// The alignment choices take their display texts from LabelElement's resources and are
        /// shown in three columns.
        /// </summary>
        [I18NName( "Prop.CellAlignment", typeof( TableLayoutDefinition ) )]
        [I18NDescription( "CellAlignment", typeof( TableLayoutDefinition ) )]
        [EditorProperty]
        [EnumPropertyMetadata( ResourceType = typeof( LabelElement ), ColumnCount = 3 )]
        public ContentAlignment CellAlignment
        {
            get { return _CellAlignment; }
            set
            {
                if( _CellAlignment == value )
                {
                    return;
                }

                _CellAlignment = value;
                OnChanged( nameof( CellAlignment ) );
            }
        }

        /// <summary>
        /// Writes one element per property with a typed writer: integer, enum, boolean, or
        /// serializable for unit values. Every name here must match a case in Deserialize, which
        /// handles the elements in whatever order they arrive.
        /// </summary>
        public override void Serialize( IWritableNode node )
        {
            base.Serialize( node );
            node.WriteIntegerElement( nameof( NumberOfItems ), NumberOfItems );
            node.WriteEnumElement( nameof( ItemType ), ItemType );
            node.WriteEnumElement( nameof( Direction ), Direction );
            node.WriteSerializableElement( nameof( RowPadding ), RowPadding );
            node.WriteSerializableElement( nameof( ColPadding ), ColPadding );
            node.WriteSerializableElement( nameof( BorderPadding ), BorderPadding );
            node.WriteSerializableElement( nameof( HeaderHeight ), HeaderHeight );
            // This string and the "Constrain" case in Deserialize must change together, or the
            // constraint would not be read back.
            node.WriteEnumElement( "Constrain", Constraint );
            node.WriteBooleanElement( nameof( UnifyColumnWidth ), UnifyColumnWidth );
            node.WriteBooleanElement( nameof( UnifyRowHeight ), UnifyRowHeight );
            node.WriteBooleanElement( nameof( UsePreferredSize ), UsePreferredSize );
            node.WriteEnumElement( nameof( CellAlignment ), CellAlignment );
        }

        public override bool Deserialize( IReadableNode node )
        {
            // The base class gets the first chance at each node, and a true result means it was
            // consumed there.
            if( base.Deserialize( node ) )
            {
                return true;
            }

            switch( node.Name )
            {
                case "ColPadding":
                    _ColPadding = node.ReadSerializableElement<Globals.UnitValue>();
                    return true;

                case "RowPadding":
                    _RowPadding = node.ReadSerializableElement<Globals.UnitValue>();
                    return true;

                case "BorderPadding":
                    _BorderPadding = node.ReadSerializableElement<Globals.UnitValue>();
                    return true;

                case "HeaderHeight":
                    _HeaderHeight = node.ReadSerializableElement<Globals.UnitValue>();
                    return true;

                case "NumberOfItems":
                    // The count is read without a range check.
                    _NumberOfItems = node.ReadIntegerElement();
                    return true;

                case "ItemType":
                    _ItemType = node.ReadEnumElement<TableLayoutItemType>();
                    return true;

                case "Direction":
                    _Direction = node.ReadEnumElement<LayoutOrientation>();
                    return true;

                case "Constrain":
                    _Constraint = node.ReadEnumElement<LayoutConstraint>();
                    return true;

                case "UnifyColumnWidth":
                    _UnifyColumnWidth = node.ReadBooleanElement();
                    return true;

                case "UnifyRowHeight":
                    _UnifyRowHeight = node.ReadBooleanElement();
                    return true;

                case "UsePreferredSize":
                    _UsePreferredSize = node.ReadBooleanElement();
                    return true;

                case "CellAlignment":
                    _CellAlignment = node.ReadEnumElement<ContentAlignment>();
                    return true;

                // Unknown element names return false so the caller can treat them as not handled
                // here.
                default:
                    return false;
            }
        }

        public override void AdjustProperties( DescriptorCollection<PropertyDescriptor> propertyDescriptors )
        {
            base.AdjustProperties( propertyDescriptors );

            // The keys are property names, so "Constraint" is spelled in full here. The order runs
            // from ItemType first to the paddings last, and position 9 is unused.
            propertyDescriptors["ItemType"].EditorProperties.Position = 1;
            propertyDescriptors["NumberOfItems"].EditorProperties.Position = 2;
            propertyDescriptors["Direction"].EditorProperties.Position = 3;
            propertyDescriptors["Constraint"].EditorProperties.Position = 4;
            propertyDescriptors["UnifyColumnWidth"].EditorProperties.Position = 5;
            propertyDescriptors["UnifyRowHeight"].EditorProperties.Position = 6;
            propertyDescriptors["UsePreferredSize"].EditorProperties.Position = 7;
            propertyDescriptors["CellAlignment"].EditorProperties.Position = 8;
            propertyDescriptors["BorderPadding"].EditorProperties.Position = 10;
            propertyDescriptors["HeaderHeight"].EditorProperties.Position = 11;
            propertyDescriptors["RowPadding"].EditorProperties.Position = 12;
            propertyDescriptors["ColPadding"].EditorProperties.Position = 13;

            // Only Column gets the column wording. Every other ItemType value gets the row
            // wording.
            if( ItemType == TableLayoutItemType.Column )
            {
                propertyDescriptors["NumberOfItems"].Name = ResourceHelper.Get<TableLayoutDefinition>( "Prop.NumberOfItemsColumns" );
                propertyDescriptors["NumberOfItems"].Description = ResourceHelper.Get<TableLayoutDefinition>( "NumberOfItemsColumns" );
            }
            else
            {
                propertyDescriptors["NumberOfItems"].Name = ResourceHelper.Get<TableLayoutDefinition>( "Prop.NumberOfItemsRows" );
                propertyDescriptors["NumberOfItems"].Description = ResourceHelper.Get<TableLayoutDefinition>( "NumberOfItemsRows" );
            }
        }

        /// <summary>
        /// Builds a one-line summary. For three horizontal items it starts with 3 and the localized
        /// direction name, then the localized Padding label with column and row padding joined by "
        /// x ", then the border padding after "; ". Each UnitValue is appended through its own
        /// ToString.
        /// </summary>
        public override string ToString()
        {
            var result = new StringBuilder();
            result.Append( NumberOfItems ).Append( " " )
                .Append( ResourceHelper.Get( typeof( LayoutOrientation ), Direction.ToString() ) ).Append( "; " )
                .Append( ResourceHelper.Get( typeof( TableLayoutDefinition ), "Padding" ) ).Append( ": " )
                .Append( ColPadding ).Append( " x " )
                .Append( RowPadding ).Append( "; " )
                .Append( BorderPadding );

            return result.ToString();
        }
    }
}
