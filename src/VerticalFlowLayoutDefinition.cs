/*
 * Holds the settings for a vertical flow layout: the gap between elements and the reverse flag.
 * Property setters raise a change notification only when the value actually changes. Serialize and
 * Deserialize store both values under the element names Padding and Reverse, and ToString builds a
 * localized one-line summary.
 */
namespace Zenlelio.WELVIREL.NGPS.Layout {
    using System.ComponentModel;
    using System.Text;
    using Zenlelio.WELVIREL.Globals;
    using Zenlelio.WELVIREL.NGPS.Attributes;
    using Zenlelio.WELVIREL.PiWeb.Common.Attributes;
    using Zenlelio.WELVIREL.PiWeb.Common.Localization;
    using Zenlelio.WELVIREL.PiWeb.PropertyGrid;
    using Zenlelio.WELVIREL.PiWeb.Serialization.Xml;
    using PropertyDescriptor = Zenlelio.WELVIREL.PiWeb.PropertyGrid.PropertyDescriptor;

    /// <summary>
    ///     Configuration of the flow layout handler
    /// </summary>
    [Icon(typeof(VerticalFlowLayoutDefinition))]
    [I18NTooltip("Tooltip", typeof(VerticalFlowLayoutDefinition))]
    [I18NDescription("Description", typeof(VerticalFlowLayoutDefinition))]
    [Browsable(true)]
    public class VerticalFlowLayoutDefinition : LayoutDefinition<VerticalFlowLayoutHandler> {
        #region Fields

        private bool _Reverse;

        /// <summary>
        /// Stays at 2 mm when the parameterless constructor is used.
        /// </summary>
        private UnitValue _Padding = new UnitValue(2, PageUnit.Millimeter);

        #endregion

        #region Construction

        /// <summary>
        ///     Create new layout definition from default padding value
        /// </summary>
        public VerticalFlowLayoutDefinition() {}

        /// <summary>
        ///     Create new layout definition
        /// </summary>
        /// <param name="padding">Padding/Distance between the elements</param>
        public VerticalFlowLayoutDefinition(UnitValue padding) {
            // Goes through the setter, so a change notification is raised if the value differs
            // from the 2 mm default.
            Padding = padding;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets the padding between the elements
        /// </summary>
        [I18NName("Prop.Padding", typeof(VerticalFlowLayoutDefinition))]
        [I18NDescription("Padding", typeof(VerticalFlowLayoutDefinition))]
        [EditorProperty]
        public UnitValue Padding {
            get { return _Padding; }
            set {
                // Assigning an equal value does nothing and raises no notification.
                if (value == _Padding) {
                    return;
                }
                _Padding = value;
                OnChanged("Padding");
            }
        }

        [I18NName("Prop.Reverse", typeof(VerticalFlowLayoutDefinition))]
        [I18NDescription("Reverse", typeof(VerticalFlowLayoutDefinition))]
        [EditorProperty]
        public bool Reverse {
            get { return _Reverse; }
            set {
                if (value == _Reverse) {
                    return;
                }
                _Reverse = value;
                OnChanged("Reverse");
            }
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void Serialize(IWritableNode node) {
            base.Serialize(node);
            node.WriteSerializableElement("Padding", Padding);
            node.WriteBooleanElement("Reverse", Reverse);
        }

        /// <inheritdoc />
        public override bool Deserialize(IReadableNode node) {
            // Called once per child node. The base class gets the first claim on the node name,
            // and false is returned for names that neither the base nor this class recognizes.
            if (base.Deserialize(node)) {
                return true;
            }
            switch (node.Name) {
                case "Padding":
                    // Writes the backing field directly, so loading raises no change
                    // notifications.
                    _Padding = node.ReadSerializableElement<UnitValue>();
                    return true;

                case "Reverse":
                    _Reverse = node.ReadBooleanElement();
                    return true;

                default:
                    return false;
            }
        }

        /// <inheritdoc />
        public override void AdjustProperties(DescriptorCollection<PropertyDescriptor> propertyDescriptors) {
            base.AdjustProperties(propertyDescriptors);

            // Places Padding first and Reverse second in the editor.
            propertyDescriptors["Padding"].EditorProperties.Position = 1;
            propertyDescriptors["Reverse"].EditorProperties.Position = 2;
        }

        /// <inheritdoc />
        public override string ToString() {
            var sb = new StringBuilder();
            string orientation = ResourceHelper.Get(typeof(LayoutOrientation), LayoutOrientation.Vertical.ToString());
            // The summary is the orientation name, then the padding label with its value,
            // separated by a semicolon; the reverse label is appended only when Reverse is set.
            sb.Append(orientation)
              .Append("; ")
              .Append(ResourceHelper.Get(typeof(VerticalFlowLayoutDefinition), "Prop.Padding")).Append(": ").Append(Padding.ToString());
            if (Reverse) {
                sb.Append("; ").Append(ResourceHelper.Get(typeof(VerticalFlowLayoutDefinition), "Prop.Reverse"));
            }
            return sb.ToString();
        }

        #endregion
    }
}
