/*
 * Stores the two spacing values for the Miba layout, each 2 mm by default, and exposes them to the
 * property editor. The setters raise OnChanged only when the value differs. Deserialize writes the
 * fields directly, so loading raises no change events. Serialize writes each value under its
 * property name, and Deserialize matches those same names after the base class has had the first
 * chance to claim a node.
 */
namespace Zenlelio.WELVIREL.NGPS.Layout
{
    using WELVIREL.NGPS;
    using WELVIREL.NGPS.Attributes;
    using WELVIREL.PiWeb.Common.Attributes;
    using WELVIREL.PiWeb.PropertyGrid;
    using WELVIREL.PiWeb.Serialization.Xml;
    using Globals = WELVIREL.Globals;

    [Icon( typeof( MibaLayoutDefinition ) )]
    [I18NTooltip( "Tooltip", typeof( MibaLayoutDefinition ) )]
    [I18NDescription( "Description", typeof( MibaLayoutDefinition ) )]
    [System.ComponentModel.Browsable( true )]
    public class MibaLayoutDefinition : LayoutDefinition<MibaLayoutHandler>
    {
        private Globals.UnitValue _BorderPadding = new Globals.UnitValue( 2, Globals.PageUnit.Millimeter );
        private Globals.UnitValue _Padding = new Globals.UnitValue( 2, Globals.PageUnit.Millimeter );

        [I18NName( "Prop.BorderPadding", typeof( MibaLayoutDefinition ) )]
        [I18NDescription( "BorderPadding", typeof( MibaLayoutDefinition ) )]
        [EditorProperty]
        public virtual Globals.UnitValue BorderPadding
        {
            get { return _BorderPadding; }
            set
            {
                // Skipping equal values keeps listeners from being notified when nothing changed.
                if( value != _BorderPadding )
                {
                    _BorderPadding = value;

                    OnChanged( nameof( BorderPadding ) );
                }
            }
        }

        [I18NName( "Prop.Padding", typeof( MibaLayoutDefinition ) )]
        [I18NDescription( "Padding", typeof( MibaLayoutDefinition ) )]
        [EditorProperty]
        public virtual Globals.UnitValue Padding
        {
            get { return _Padding; }
            set
            {
                if( value != _Padding )
                {
                    _Padding = value;

                    OnChanged( nameof( Padding ) );
                }
            }
        }

        public override void Serialize( IWritableNode node )
        {
            base.Serialize( node );

            // Element names come from nameof. Renaming a property therefore changes the stored
            // name, and data written under the old name would no longer match a case in
            // Deserialize.
            node.WriteSerializableElement( nameof( BorderPadding ), BorderPadding );
            node.WriteSerializableElement( nameof( Padding ), Padding );
        }

        public override bool Deserialize( IReadableNode node )
        {
            // A true result means the base class consumed this node. Only otherwise are this
            // class's own elements checked, and false tells the caller the node is unknown.
            if( base.Deserialize( node ) )
            {
                return true;
            }

            switch( node.Name )
            {
                case nameof( BorderPadding ):
                    _BorderPadding = node.ReadSerializableElement<Globals.UnitValue>();
                    return true;

                case nameof( Padding ):
                    _Padding = node.ReadSerializableElement<Globals.UnitValue>();
                    return true;

                default:
                    return false;
            }
        }

        public override void AdjustProperties( DescriptorCollection<PropertyDescriptor> propertyDescriptors )
        {
            base.AdjustProperties( propertyDescriptors );

            // Places Padding above BorderPadding in the editor.
            propertyDescriptors[nameof( Padding )].EditorProperties.Position = 1;
            propertyDescriptors[nameof( BorderPadding )].EditorProperties.Position = 2;
        }
    }
}
