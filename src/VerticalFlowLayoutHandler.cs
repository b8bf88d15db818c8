/*
 * Hands a vertical flow layout over to a FlowLayout built over the container, forwarding the
 * layout size, the layout rectangle, invalidation and layout runs to it. OnInitialize must run
 * first, because the FlowLayout only exists from that point on. Later definition changes to
 * Padding and Reverse are copied onto it.
 */
namespace Zenlelio.WELVIREL.NGPS.Layout {
    using System.ComponentModel;
    using Zenlelio.WELVIREL.Globals;

    /// <summary>
    ///     Handler of the vertical flow layout
    /// </summary>
    public class VerticalFlowLayoutHandler : LayoutHandler<VerticalFlowLayoutDefinition, VerticalFlowLayoutHandler> {
        #region Fields

        private FlowLayout _Layout;

        #endregion

        #region Properties

        /// <inheritdoc />
        [Browsable(false)]
        public override UnitSize AvailableLayoutSize {
            get { return _Layout.AvailableLayoutSize; }
        }

        /// <inheritdoc />
        [Browsable(false)]
        public override UnitRect LayoutRect {
            get { return _Layout.LayoutRect; }
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override void OnInitialize(VerticalFlowLayoutDefinition layoutDefinition) {
            base.OnInitialize(layoutDefinition);

            // The orientation is fixed to vertical here; only Padding and Reverse follow the
            // definition afterwards.
            _Layout = new FlowLayout(Container) {
                LayoutOrientation = LayoutOrientation.Vertical,
                Padding = layoutDefinition.Padding,
                Reverse = layoutDefinition.Reverse
            };
        }

        /// <inheritdoc />
        protected override void OnLayoutDefinitionChanged(object sender, PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
                case "Padding":
                    // Property names other than these two are only passed on to the base handler.
                    _Layout.Padding = LayoutDefinition.Padding;
                    break;
                case "Reverse":
                    _Layout.Reverse = LayoutDefinition.Reverse;
                    break;
            }
            base.OnLayoutDefinitionChanged(sender, e);
        }

        /// <inheritdoc />
        public override void InvalidateLayout() {
            // Invalidates the inner FlowLayout as well as the handler itself.
            _Layout.InvalidateLayout();
            base.InvalidateLayout();
        }

        /// <inheritdoc />
        protected override void OnPerformLayout() {
            _Layout.PerformLayout();
        }

        #endregion
    }
}
