namespace Zenlelio.WELVIREL.NGPS.Layout {
    using System.ComponentModel;
    using Zenlelio.WELVIREL.Globals;

    /// <summary>
    ///     Handler of the wrapping flow layout
    /// </summary>
    public class WrappingFlowLayoutHandler : LayoutHandler<WrappingFlowLayoutDefinition, WrappingFlowLayoutHandler> {
        #region Fields

        private FlowLayout Layout;

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override void OnInitialize(WrappingFlowLayoutDefinition layoutDefinition) {
            base.OnInitialize(layoutDefinition);

            // All flow settings are copied from the definition here; later edits reach the flow
            // engine only through the matching cases in OnLayoutDefinitionChanged.
            this.Layout = new FlowLayout(this.Container) {
                                                        LayoutOrientation = this.LayoutDefinition.LayoutOrientation,
                                                        Padding = this.LayoutDefinition.Padding,
                                                        Reverse = this.LayoutDefinition.Reverse,
                                                        AdjustElementSizes = this.LayoutDefinition.AdjustElementSizes,
                                                        ColPadding = this.LayoutDefinition.ColPadding,
                                                        RowPadding = this.LayoutDefinition.RowPadding,
                                                        HeaderHeight = this.LayoutDefinition.HeaderHeight
                                                    };
        }

        /// <inheritdoc />
        protected override void OnLayoutDefinitionChanged(object sender, PropertyChangedEventArgs e) {
            // Each case forwards one property by its name string, which must match the name the
            // definition passes to OnChanged.
            switch (e.PropertyName) {
                case "LayoutOrientation":
                    this.Layout.LayoutOrientation = this.LayoutDefinition.LayoutOrientation;
                    break;

                case "Padding":
                    this.Layout.Padding = LayoutDefinition.Padding;
                    break;

                case "ColPadding":
                    this.Layout.ColPadding = this.LayoutDefinition.ColPadding;
                    break;

                case "RowPadding":
                    this.Layout.RowPadding = this.LayoutDefinition.RowPadding;
                    break;

                case "HeaderHeight":
                    this.Layout.HeaderHeight = this.LayoutDefinition.HeaderHeight;
                    break;

                case "Reverse":
                    this.Layout.Reverse = LayoutDefinition.Reverse;
                    break;
                case "AdjustElementSizes":
                    this.Layout.AdjustElementSizes = this.LayoutDefinition.AdjustElementSizes;
                    break;
            }
            // The base call comes after forwarding, so any relayout it starts sees the updated
            // values.
            base.OnLayoutDefinitionChanged(sender, e);
        }

        /// <inheritdoc />
        protected override void OnLayoutParameterChanged(UnitValue width, UnitValue height) {
            // A change in the available width or height invalidates the wrapped layout, because
            // where rows or columns wrap depends on that size.
            this.InvalidateLayout();
            base.OnLayoutParameterChanged(width, height);
        }

        /// <inheritdoc />
        public override void InvalidateLayout() {
            // The flow engine's cache is cleared before the base invalidation so the next layout
            // pass recomputes the wrapping.
            this.Layout.InvalidateLayout();
            base.InvalidateLayout();
        }

        /// <inheritdoc />
        protected override void OnPerformLayout() {
            this.Layout.PerformLayout();
        }

        #endregion
    }
}
