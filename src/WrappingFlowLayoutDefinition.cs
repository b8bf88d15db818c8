/*
 * Holds the settings of a wrapping flow layout: orientation, element padding, separate row and
 * column padding, a header height, the reverse flag, and a flag hidden from the property browser.
 * Each property setter raises a change notification named after its property. Serialize and
 * Deserialize store all seven values as named child elements. AdjustProperties orders the editable
 * properties, and a static helper builds one composite property-grid entry that groups the layout
 * values under a single heading.
 */
namespace Zenlelio.WELVIREL.NGPS.Layout {
    using System.ComponentModel;
    using Zenlelio.WELVIREL.Globals;
    using Zenlelio.WELVIREL.NGPS.Attributes;
    using Zenlelio.WELVIREL.PiWeb.Common.Attributes;
    using Zenlelio.WELVIREL.PiWeb.Common.Localization;
    using Zenlelio.WELVIREL.PiWeb.PropertyGrid;
    using Zenlelio.WELVIREL.PiWeb.PropertyGrid.Metadata;
    using Zenlelio.WELVIREL.PiWeb.Serialization.Xml;
    using Container = Zenlelio.WELVIREL.NGPS.Element.Container;
    using PropertyDescriptor = Zenlelio.WELVIREL.PiWeb.PropertyGrid.PropertyDescriptor;

    /// <summary>
    ///     Configuration of the flow layout handler
    /// </summary>
    [Icon(typeof(WrappingFlowLayoutDefinition))]
    [I18NTooltip("Tooltip", typeof(WrappingFlowLayoutDefinition))]
    [I18NDescription("Description", typeof(WrappingFlowLayoutDefinition))]
    [Browsable(true)]
    public class WrappingFlowLayoutDefinition : LayoutDefinition<WrappingFlowLayoutHandler> {
        #region Fields

        private bool _Reverse;
        #endregion

        /// <summary>
        /// Hidden from the property browser but still serialized, under the name
        /// AdjustElementSizes.
        /// </summary>
        private bool _AdjustElementSizes;

        /// <summary>
        /// Vertical unless a constructor sets another orientation.
        /// </summary>
        private LayoutOrientation _LayoutOrientation = LayoutOrientation.Vertical;

        /// <summary>
        /// Element, row and column padding each default to 2 mm; the header height defaults to
        /// zero.
        /// </summary>
        private UnitValue _Padding = new UnitValue(2, PageUnit.Millimeter);
        private UnitValue _RowPadding = new UnitValue(2, PageUnit.Millimeter);
        private UnitValue _ColPadding = new UnitValue(2, PageUnit.Millimeter);
        private UnitValue _HeaderHeight = UnitValue.Zero;


        #region Construction

        /// <summary>
        ///     Create new layout definition from default padding value
        /// </summary>
        public WrappingFlowLayoutDefinition() {}

        /// <summary>
        ///     Create new layout definition
        /// </summary>
        /// <param name="orientation">flow layout orientation</param>
        public WrappingFlowLayoutDefinition(LayoutOrientation orientation) {
            // Constructors write the backing fields directly, so no change notification is raised
            // during construction.
            this._LayoutOrientation = orientation;
        }

        /// <summary>
        ///     Create new layout definition
        /// </summary>
        /// <param name="orientation">flow layout orientation</param>
        /// <param name="padding">Padding/Distance between the elements</param>
        public WrappingFlowLayoutDefinition(LayoutOrientation orientation, UnitValue padding) {
            this._LayoutOrientation = orientation;
            this._Padding = padding;
        }

        /// <summary>
        /// Create new layout definition
        /// </summary>
        /// <param name="orientation">flow layout orientation</param>
        /// <param name="padding">Padding/Distance between the elements</param>
        /// <param name="colpadding">Padding between the columns</param>
        /// <param name="rowpadding">Padding between the rows</param>
        public WrappingFlowLayoutDefinition(LayoutOrientation orientation, UnitValue padding, UnitValue colpadding, UnitValue rowpadding) {
            this._LayoutOrientation = orientation;
            this._Padding = padding;
            // Note the parameter order: column padding comes before row padding.
            this._ColPadding = colpadding;
            this._RowPadding = rowpadding;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets orientation of the layout
        /// </summary>
        [I18NName("Prop.LayoutType", typeof(WrappingFlowLayoutDefinition))]
        [I18NDescription("LayoutType", typeof(WrappingFlowLayoutDefinition))]
        [EditorProperty]
        [EnumPropertyMetadata(ResourceType = typeof(LayoutOrientation))]
        public LayoutOrientation LayoutOrientation {
            get { return this._LayoutOrientation; }

            set {
                // An equal value returns early without raising a notification.
                if (value == this._LayoutOrientation) {
                    return;
                }

                this._LayoutOrientation = value;
                this.OnChanged("LayoutOrientation");
            }
        }

        /// <summary>
        ///     Gets or sets the padding between the elements
        /// </summary>
        [I18NName("Prop.Padding", typeof(WrappingFlowLayoutDefinition))]
        [I18NDescription("Padding", typeof(WrappingFlowLayoutDefinition))]
        [EditorProperty]
        public UnitValue Padding {
            get { return _Padding; }
            set {
                if (value == _Padding) {
                    return;
                }
                _Padding = value;
                OnChanged("Padding");
            }
        }

        /// <summary>
        /// Get or set the padding between the rows
        /// </summary>
        [I18NName("Prop.RowPadding", typeof(WrappingFlowLayoutDefinition))]
        [I18NDescription("RowPadding", typeof(WrappingFlowLayoutDefinition))]
        [EditorProperty]
        public UnitValue RowPadding {
            get { return _RowPadding; }
            set {
                if (value == _RowPadding) {
                    return;
                }
                _RowPadding = value;
                this.OnChanged("RowPadding");
            }
        }

        /// <summary>
        /// Get or set the padding between the columns
        /// </summary>
        [I18NName("Prop.ColPadding", typeof(WrappingFlowLayoutDefinition))]
        [I18NDescription("ColPadding", typeof(WrappingFlowLayoutDefinition))]
        [EditorProperty]
        public UnitValue ColPadding {
            get { return _ColPadding; }
            set {
                if (value == _ColPadding) {
                    return;
                }
                _ColPadding = value;
                this.OnChanged("ColPadding");
            }
        }

        /// <summary>
        /// Get or set the height of a header row above each second or more column
        /// </summary>
        [I18NName("Prop.HeaderHeight", typeof(WrappingFlowLayoutDefinition))]
        [I18NDescription("HeaderHeight", typeof(WrappingFlowLayoutDefinition))]
        [EditorProperty]
        public UnitValue HeaderHeight {
            get { return this._HeaderHeight; }
            set {
                this._HeaderHeight = value;
                this.OnChanged("HeaderHeight");
            }
        }

        [I18NName("Prop.Reverse", typeof(WrappingFlowLayoutDefinition))]
        [I18NDescription("Reverse", typeof(WrappingFlowLayoutDefinition))]
        [EditorProperty]
        public bool Reverse {
            get { return _Reverse; }
            set {
                if (value == _Reverse) {
                    return;
                }
                _Reverse = value;
                this.OnChanged("Reverse");
            }
        }

        [Browsable(false)]
        public bool AdjustElementSizes {
            get { return this._AdjustElementSizes; }

            set {
                if (this._AdjustElementSizes == value) {
                    return;
                }

                this._AdjustElementSizes = value;
                this.OnChanged("AdjustElementSizes");
            }
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void Serialize(IWritableNode node) {
            base.Serialize(node);
            // The orientation is stored under the element name LayoutType rather than its property
            // name, and Deserialize must match that name.
            node.WriteEnumElement("LayoutType", this.LayoutOrientation);
            node.WriteSerializableElement("Padding", Padding);
            node.WriteSerializableElement("ColPadding", ColPadding);
            node.WriteSerializableElement("RowPadding", RowPadding);
            node.WriteBooleanElement("Reverse", Reverse);
            node.WriteSerializableElement("HeaderHeight", this.HeaderHeight);
            // Written even though the property is hidden from the editor, so the value survives
            // saving and loading.
            node.WriteBooleanElement("AdjustElementSizes", this.AdjustElementSizes);
        }

        /// <inheritdoc />
        public override bool Deserialize(IReadableNode node) {
            // Called once per child node. The base class is asked first, then the node name
            // selects the field, and unknown names return false.
            if (base.Deserialize(node))
                return true;

            switch (node.Name) {
                case "LayoutType":
                    // Fields are set directly, so a loaded definition raises no change
                    // notifications.
                    this._LayoutOrientation = node.ReadEnumElement<LayoutOrientation>();
                    return true;

                case "Padding":
                    _Padding = node.ReadSerializableElement<UnitValue>();
                    return true;

                case "ColPadding":
                    _ColPadding = node.ReadSerializableElement<UnitValue>();
                    return true;

                case "RowPadding":
                    _RowPadding = node.ReadSerializableElement<UnitValue>();
                    return true;
                    
                case "Reverse":
                    _Reverse = node.ReadBooleanElement();
                    return true;

                case "HeaderHeight":
                    this._HeaderHeight = node.ReadSerializableElement<UnitValue>();
                    return true;

                case "AdjustElementSizes":
                    this._AdjustElementSizes = node.ReadBooleanElement();
                    return true;

                default:
                    return false;
            }
        }

        /// <inheritdoc />
        public override void AdjustProperties(DescriptorCollection<PropertyDescriptor> propertyDescriptors) {
            base.AdjustProperties(propertyDescriptors);
            // The editor order is orientation, reverse, padding, header height, row padding, then
            // column padding. AdjustElementSizes is not browsable and gets no position.
            propertyDescriptors["LayoutOrientation"].EditorProperties.Position = 1;
            propertyDescriptors["Reverse"].EditorProperties.Position = 2;
            propertyDescriptors["Padding"].EditorProperties.Position = 3;
            propertyDescriptors["HeaderHeight"].EditorProperties.Position = 4;
            propertyDescriptors["RowPadding"].EditorProperties.Position = 5;
            propertyDescriptors["ColPadding"].EditorProperties.Position = 6;
        }

        /// <summary>
        /// Builds one property-grid entry that bundles five layout sub-properties under the
        /// container's localized Layout name, in the Appearance category. The entry sits at
        /// position 10 and is shown expanded. Orientation is not among the bundled sub-properties.
        /// </summary>
        public static PropertyDescriptor CreateGroupPropertyDescriptor() {
            return new PropertyDescriptor("LayoutGroup") {
                Name = ResourceHelper.Get<Container>("Prop.Layout"),
                Description = ResourceHelper.Get<WrappingFlowLayoutDefinition>("Description"),
                Category = new PropertyCategory(new I18NCategoryAttribute("Appearance", typeof(WellKnownCategories))),
                EditorProperties = new CompositeEditorPropertyAttribute("Layout.Padding", "Layout.RowPadding", "Layout.ColPadding", "Layout.HeaderHeight", "Layout.Reverse") {
                                                                                                                                                         Position = 10,
                                                                                                                                                         CollapseChildrenByDefault = false
                                                                                                                                                     }
            };
        }

        #endregion
    }
}
