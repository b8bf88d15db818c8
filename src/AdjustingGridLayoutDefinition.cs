/*
 * Holds the settings for a grid layout that places elements in lines of cells. The settings are
 * the number of items per line (kept between 1 and 50), the direction, the row and column padding,
 * whether element width and height are adjusted, and optional per-item weights. The generic
 * argument ties these settings to AdjustingGridLayoutHandler. Each property setter stores its
 * value and raises OnChanged; NumberOfItems and Direction raise it only when the value really
 * changes. Serialize writes every setting as a named element, and Deserialize reads one element
 * per call by its name. AdjustProperties fixes the editor order and picks the labels that fit the
 * current direction.
 */
using System;
using System.Globalization;
using Zenlelio.WELVIREL.Globals;
using Zenlelio.WELVIREL.NGPS.Attributes;
using Zenlelio.WELVIREL.NGPS.Data;
using Zenlelio.WELVIREL.PiWeb.Common.Attributes;
using Zenlelio.WELVIREL.PiWeb.Common.Localization;
using Zenlelio.WELVIREL.PiWeb.PropertyGrid;
using Zenlelio.WELVIREL.PiWeb.PropertyGrid.Metadata;
using Zenlelio.WELVIREL.PiWeb.Serialization.Xml;

namespace Zenlelio.WELVIREL.NGPS.Layout
{
    [Icon(typeof(AdjustingGridLayoutDefinition))]
    [I18NTooltip( "Tooltip", typeof( AdjustingGridLayoutDefinition ) )]
    [I18NDescription( "Description", typeof( AdjustingGridLayoutDefinition ) )]
    [System.ComponentModel.Browsable(true)]
    public class AdjustingGridLayoutDefinition : LayoutDefinition<AdjustingGridLayoutHandler>
    {
        /// <summary>
        /// Upper bound used by LimitNumberOfItems, so a requested count of 80 is stored as 50.
        /// </summary>
        private const int MaxItemCount = 50;

        private UnitValue _RowPadding;

        private UnitValue _ColPadding;

        private int _NumberOfItems;

        private LayoutOrientation _Direction;

        /// <summary>
        /// Both adjust flags start true, so the handler tries dynamic fitting on both axes unless
        /// one is turned off.
        /// </summary>
        private bool _AdjustElementWidth = true;

        private bool _AdjustElementHeight = true;

        /// <summary>
        /// Null means no weights are set; the handler then gives every cell a weight of 1.0.
        /// </summary>
        private ItemPercentages? _ItemPercentages;

        /// <summary>
        /// The parameterless form gives three items per line, horizontal direction and 2 mm padding
        /// on both axes.
        /// </summary>
        public AdjustingGridLayoutDefinition()
            : this( 3, LayoutOrientation.Horizontal )
        {
        }

        public AdjustingGridLayoutDefinition( int items, LayoutOrientation direction )
        {
            // Rows and columns start with the same 2 mm padding; the constructors below that take
            // padding overwrite it afterwards.
            _ColPadding = _RowPadding = new UnitValue( 2, PageUnit.Mm, false );
            // The count is clamped, so 0 or a negative value becomes 1.
            _NumberOfItems = LimitNumberOfItems( items );
            _Direction = direction;
        }

        public AdjustingGridLayoutDefinition( int items, LayoutOrientation direction, UnitValue padding )
            : this( items, direction )
        {
            // Runs after the chained constructor, so this replaces the default 2 mm padding on
            // both axes.
            _ColPadding = _RowPadding = padding;
        }

        public AdjustingGridLayoutDefinition( int items, LayoutOrientation direction, UnitValue colPadding, UnitValue rowPadding )
            : this( items, direction )
        {
            _ColPadding = colPadding;
            _RowPadding = rowPadding;
        }

        [EditorProperty]
        [NumericPropertyMetadata( MinValue = 1 )]
        public int NumberOfItems
        {
            get => _NumberOfItems;
            set
            {
                // The clamped value is what gets compared, so setting 60 while the count is
                // already 50 raises no change.
                var limit = LimitNumberOfItems( value );
                if( limit == _NumberOfItems )
                {
                    return;
                }
                
                _NumberOfItems = limit;
                OnChanged(nameof( NumberOfItems ) );
            }
        }

        /// <summary>
        /// The editor is refreshed when Direction changes, because the labels chosen in
        /// AdjustProperties depend on it.
        /// </summary>
        [I18NName( "Prop.Direction", typeof( AdjustingGridLayoutDefinition ) )]
        [I18NDescription( "Direction", typeof( AdjustingGridLayoutDefinition ) )]
        [EditorProperty( RefreshEditorOnChange = true )]
        [EnumPropertyMetadata( ResourceType = typeof( LayoutOrientation ), Default = LayoutOrientation.Horizontal )]
        public LayoutOrientation Direction
        {
            get => _Direction;
            set
            {
                if( value == _Direction )
                {
                    return;
                }

                _Direction = value;
                OnChanged(nameof( Direction ) );
            }
        }

        [I18NName( "Prop.RowPadding", typeof( AdjustingGridLayoutDefinition ) )]
        [I18NDescription( "RowPadding", typeof( AdjustingGridLayoutDefinition ) )]
        [EditorProperty]
        public UnitValue RowPadding
        {
            get => _RowPadding;
            set
            {
                // Unlike NumberOfItems and Direction, this setter raises OnChanged even when the
                // new value equals the old one.
                _RowPadding = value;
                OnChanged(nameof( RowPadding ) );
            }
        }

        [I18NName( "Prop.ColPadding", typeof( AdjustingGridLayoutDefinition ) )]
        [I18NDescription( "ColPadding", typeof( AdjustingGridLayoutDefinition ) )]
        [EditorProperty]
        public UnitValue ColPadding
        {
            get => _ColPadding;
            set
            {
                _ColPadding = value;
                OnChanged(nameof( ColPadding ) );
            }
        }

        [I18NName( "Prop.AdjustElementHeight", typeof( AdjustingGridLayoutDefinition ) )]
        [I18NDescription( "AdjustElementHeight", typeof( AdjustingGridLayoutDefinition ) )]
        [EditorProperty]
        public bool AdjustElementHeight
        {
            get => _AdjustElementHeight;
            set
            {
                _AdjustElementHeight = value;
                OnChanged(nameof( AdjustElementHeight ) );
            }
        }

        [I18NName( "Prop.AdjustElementWidth", typeof( AdjustingGridLayoutDefinition ) )]
        [I18NDescription( "AdjustElementWidth", typeof( AdjustingGridLayoutDefinition ) )]
        [EditorProperty]
        public bool AdjustElementWidth
        {
            get => _AdjustElementWidth;
            set
            {
                _AdjustElementWidth = value;
                OnChanged(nameof( AdjustElementWidth ) );
            }
        }

        [I18NName( "Prop.ItemPercentages", typeof( AdjustingGridLayoutDefinition ) )]
        [EditorProperty]
        public ItemPercentages? ItemPercentages
        {
            get => _ItemPercentages;
            set
            {
                // Null is accepted here and turns the weights off again.
                _ItemPercentages = value;
                OnChanged( nameof( ItemPercentages ) );
            }
        }

        private static int LimitNumberOfItems( int numberOfItems )
        {
            // Clamps to the range 1 to MaxItemCount: -3 gives 1, 7 stays 7, and 120 gives 50.
            return Math.Min( MaxItemCount, Math.Max( 1, numberOfItems ) );
        }

        public override void Serialize( IWritableNode node )
        {
            // The base elements are written first, so this type's elements follow them inside the
            // same node.
            base.Serialize( node );

            node.WriteSerializableElement( "RowPadding", RowPadding );
            node.WriteSerializableElement( "ColPadding", ColPadding );

            node.WriteIntegerElement( "NumberOfItems", NumberOfItems );
            node.WriteEnumElement( "Direction", Direction );
            node.WriteBooleanElement( "AdjustElementWidth", AdjustElementWidth );
            node.WriteBooleanElement( "AdjustElementHeight", AdjustElementHeight );

            // Weights are left out when they are null or empty, so reading such a node leaves
            // _ItemPercentages as the instance already holds it.
            if( _ItemPercentages != null && _ItemPercentages.Values.Length != 0 )
            {
                // The invariant culture keeps the decimal separator fixed, matching the Parse call
                // in Deserialize.
                node.WriteStringElement( "ItemPercentages", _ItemPercentages.ToString( CultureInfo.InvariantCulture ) );
            }
        }

        public override bool Deserialize( IReadableNode node )
        {
            // The base class gets the first chance at each element; a true result means it already
            // consumed it.
            if( base.Deserialize( node ) )
            {
                return true;
            }

            // Each call handles one child element chosen by its name. A true result reports that
            // the element was recognized and read.
            switch( node.Name )
            {
                case "ColPadding":
                    _ColPadding = node.ReadSerializableElement<UnitValue>();
                    return true;
                case "RowPadding":
                    _RowPadding = node.ReadSerializableElement<UnitValue>();
                    return true;
                case "NumberOfItems":
                    _NumberOfItems = node.ReadIntegerElement();
                    return true;
                case "Direction":
                    _Direction = node.ReadEnumElement<LayoutOrientation>();
                    return true;
                // "Columns" is read into the same item count as "NumberOfItems"; Serialize itself
                // writes only "NumberOfItems".
                case "Columns":
                    _NumberOfItems = node.ReadIntegerElement();
                    return true;
                case "AdjustElementHeight":
                    _AdjustElementHeight = node.ReadBooleanElement();
                    return true;
                case "AdjustElementWidth":
                    _AdjustElementWidth = node.ReadBooleanElement();
                    return true;
                case "ItemPercentages":
                    // Parsed with the invariant culture, the same culture Serialize used to write
                    // the string.
                    _ItemPercentages = ItemPercentages.Parse( node.ReadStringElement(), CultureInfo.InvariantCulture );
                    return true;
            }

            // False tells the caller that neither the base nor this class knew the element.
            return false;
        }

        public override void AdjustProperties( DescriptorCollection<PropertyDescriptor> propertyDescriptors )
        {
            // The base runs first so that the positions and labels set below take precedence over
            // its settings.
            base.AdjustProperties( propertyDescriptors );

            // Set element positions
            propertyDescriptors[nameof( Direction )].EditorProperties.Position = 1;
            propertyDescriptors[nameof( NumberOfItems )].EditorProperties.Position = 2;
            propertyDescriptors[nameof( ItemPercentages )].EditorProperties.Position = 3;
            propertyDescriptors[nameof( AdjustElementHeight )].EditorProperties.Position = 4;
            propertyDescriptors[nameof( AdjustElementWidth )].EditorProperties.Position = 5;
            propertyDescriptors[nameof( RowPadding )].EditorProperties.Position = 6;
            propertyDescriptors[nameof( ColPadding )].EditorProperties.Position = 7;

            // Set names of different directions
            if( Direction == LayoutOrientation.Horizontal )
            {
                // Horizontal uses the "Horizontal" resource keys; every other Direction value
                // falls to the branch with the "Vertical" keys.
                propertyDescriptors[nameof( NumberOfItems )].Name = ResourceHelper.Get<AdjustingGridLayoutDefinition>( "Prop.NumberOfItemsHorizontal" );
                propertyDescriptors[nameof( NumberOfItems )].Description = ResourceHelper.Get<AdjustingGridLayoutDefinition>( "NumberOfItemsHorizontal" );
                propertyDescriptors[nameof( ItemPercentages )].Description = ResourceHelper.Get<AdjustingGridLayoutDefinition>( "ItemPercentagesHorizontal" );
            }
            else
            {
                propertyDescriptors[nameof( NumberOfItems )].Name = ResourceHelper.Get<AdjustingGridLayoutDefinition>( "Prop.NumberOfItemsVertical" );
                propertyDescriptors[nameof( NumberOfItems )].Description = ResourceHelper.Get<AdjustingGridLayoutDefinition>( "NumberOfItemsVertical" );
                propertyDescriptors[nameof( ItemPercentages )].Description = ResourceHelper.Get<AdjustingGridLayoutDefinition>( "ItemPercentagesVertical" );
            }
        }
    }
}
