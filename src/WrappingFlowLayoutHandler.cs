/*
 * Invalidates the wrapping flow layout whenever the width or height layout parameters change,
 * before the base class handles the new values.
 */
namespace Zenlelio.WELVIREL.NGPS.Layout {
    using System.ComponentModel;
    using Zenlelio.WELVIREL.Globals;

    /// <summary>
    ///     Handler of the wrapping flow layout
    /// </summary>
    public partial class WrappingFlowLayoutHandler : LayoutHandler<WrappingFlowLayoutDefinition, WrappingFlowLayoutHandler> {
        #region Methods

        /// <inheritdoc />
        protected override void OnLayoutParameterChanged(UnitValue width, UnitValue height) {
            this.InvalidateLayout();
            base.OnLayoutParameterChanged(width, height);
        }

        #endregion
    }
}
