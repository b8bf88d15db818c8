/*
 * Lays out a container's children in a horizontal flow by handing the work to a FlowLayout that
 * OnInitialize builds from the definition's Padding and Reverse. Later definition changes are
 * copied onto that FlowLayout, and sizes, invalidation and layout passes are forwarded to it, so
 * OnInitialize must run before any other member is used.
 */
namespace Zenlelio.WELVIREL.NGPS.Layout
{
    using System.ComponentModel;
    using Globals = WELVIREL.Globals;

    public class HorizontalFlowLayoutHandler : LayoutHandler<HorizontalFlowLayoutDefinition, HorizontalFlowLayoutHandler>
    {
        private FlowLayout _Layout;

        [Browsable(false)]
        public override Globals.UnitSize AvailableLayoutSize
        {
            get { return _Layout.AvailableLayoutSize; }
        }

        [Browsable(false)]
        public override Globals.UnitRect LayoutRect
        {
            get { return _Layout.LayoutRect; }
        }

        protected override void OnInitialize(HorizontalFlowLayoutDefinition layoutDefinition)
        {
            base.OnInitialize(layoutDefinition);

            // Orientation is fixed to Horizontal here and is not synced later. Only Padding and
            // Reverse follow the definition afterwards.
            _Layout = new FlowLayout(Container)
            {
                LayoutOrientation = LayoutOrientation.Horizontal,
                Padding = layoutDefinition.Padding,
                Reverse = layoutDefinition.Reverse
            };
        }

        protected override void OnLayoutDefinitionChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Padding":
                    _Layout.Padding = LayoutDefinition.Padding;
                    break;
                case "Reverse":
                    _Layout.Reverse = LayoutDefinition.Reverse;
                    break;
            }

            // The FlowLayout is updated before the base handling runs, so whatever the base does
            // in response already sees the new value.
            base.OnLayoutDefinitionChanged(sender, e);
        }

        public override void InvalidateLayout()
        {
            _Layout.InvalidateLayout();
            base.InvalidateLayout();
        }

        protected override void OnPerformLayout()
        {
            _Layout.PerformLayout();
        }
    }
}
