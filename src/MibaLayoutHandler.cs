/*
 * Places elements that have CAD locations around an image that carries Miba information.
 * OnPerformLayout picks the image and collects the bound elements linked to it by lines. It maps
 * each element's first CAD location through the image's Miba transform into page millimeters, then
 * passes those points and a grid sized from the largest element to HolosLayoutHelper. Each element
 * is moved to the point the helper returns for it. The CAD data provider is required at
 * construction and answers every location lookup.
 */
namespace Zenlelio.WELVIREL.NGPS.Layout
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using Data.DataBinding;
    using Data.Qdb.CadDataProvider;
    using WELVIREL.NGPS;
    using WELVIREL.NGPS.Element;
    using WELVIREL.NGPS.Element.Line;
    using WELVIREL.NGPS.Globals;
    using Globals = WELVIREL.Globals;

    public class MibaLayoutHandler : LayoutHandler<MibaLayoutDefinition, MibaLayoutHandler>
    {
        private readonly ICadDataProvider _CadDataProvider;

        public MibaLayoutHandler( ICadDataProvider cadDataProvider )
        {
            _CadDataProvider = cadDataProvider ?? throw new ArgumentNullException( nameof( cadDataProvider ) );
        }

        protected override void OnPerformLayout()
        {
            IMibaInfoProvider image = GetMibaImageElement();
            if( image == null )
            {
                return;
            }

            var element = (Element) image;
            // The image's local center, at half its width and height in millimeters, is mapped
            // through its RenderTransform into the same space as the destination points.
            var imageCenter = element.RenderTransform.Transform( new Point( element.Transform.Size.AsMm.Width * 0.5, element.Transform.Size.AsMm.Height * 0.5 ) );
            double borderPadding = LayoutDefinition.BorderPadding.AsMm;
            double padding = LayoutDefinition.Padding.AsMm;

            // get elements to be arranged
            List<Element> mibaElements = GetArrangeElements( image, element.Page );

            // calculate cad locations
            var destinationPoints = new List<Point>( mibaElements.Count );
            foreach( Element mibaElement in mibaElements )
            {
                // Index 0 exists, and the transform has a value, because GetArrangeElements kept
                // only elements that meet both conditions. This keeps destinationPoints aligned
                // index by index with mibaElements.
                Globals.UnitPoint? mibaTransformed = image.MibaTransform( _CadDataProvider.GetElementCadLocations( mibaElement )[0].Location );
                if( mibaTransformed.HasValue )
                {
                    destinationPoints.Add( element.RenderTransform.Transform( mibaTransformed.Value.AsMm ) );
                }
            }

            // arrange elements
            Rect layoutMm = LayoutRect.AsMm;
            // Negative inflation shrinks the rect by borderPadding on every side, so a 100 mm wide
            // area with 2 mm border padding leaves 96 mm.
            layoutMm.Inflate( -borderPadding, -borderPadding );

            // calculate max element bounds
            Size boundsSize = new Size( 0d, 0d );
            foreach( Element mibaElement in mibaElements )
            {
                Rect bounds = mibaElement.GetBounds( BoundsReference.PointBounds );
                boundsSize = new Size( Math.Max( boundsSize.Width, bounds.Width ), Math.Max( boundsSize.Height, bounds.Height ) );
            }

            // Each cell is the largest element size plus padding. For example, 96 mm of width with
            // a 20 mm widest element and 2 mm padding gives floor(96 / 22) = 4 columns.
            int colCount = (int) Math.Floor( layoutMm.Width / (boundsSize.Width + padding) );
            int rowCount = (int) Math.Floor( layoutMm.Height / (boundsSize.Height + padding) );
            var layoutHelper = new HolosLayoutHelper( layoutMm, colCount, rowCount ) { Center = imageCenter };

            Point[] targetPoints;
            bool[] arranged;
            layoutHelper.Generate( destinationPoints.ToArray(), out targetPoints, out arranged );

            for( int i = 0; i < mibaElements.Count; i++ )
            {
                // Half the padding is added on both axes so the element sits inside its cell.
                mibaElements[i].Transform.Location = new Globals.UnitPoint( new Point( targetPoints[i].X + padding / 2.0, targetPoints[i].Y + padding / 2.0 ), Globals.PageUnit.Millimeter );
            }
        }

        private IMibaInfoProvider GetMibaImageElement()
        {
            IMibaInfoProvider image = null;

            // Scanning stops at the first child whose HasMibaInfo is true.
            foreach( Element element in Container.Children )
            {
                image = element as IMibaInfoProvider;
                if( image != null && image.HasMibaInfo )
                {
                    break;
                }
            }
            return image;
        }

        private List<Element> GetArrangeElements( IMibaInfoProvider image, Page page )
        {
            var arrangeElements = new List<Element>( Container.Children.Count );
            foreach( Element element in LayoutableElements )
            {
                // The first pass keeps non-line elements that have a data binding and at least one
                // CAD location.
                if( !( element is LineElement )
                    && !DataBinding.IsNullOrEmpty( element.DataBinding )
                    && _CadDataProvider.GetElementCadLocations( element ).Length > 0 )
                {
                    arrangeElements.Add( element );
                }
            }
            Element[] mibaElements = arrangeElements.ToArray();
            arrangeElements.Clear();
            arrangeElements.Capacity = arrangeElements.Count;

            IList<LineElement> linkedLines = ElementFinder.FindAll<LineElement>( page, true );
            // The second pass keeps only elements linked through the page's lines to the chosen
            // image, and only when the image can transform their first CAD location. The break
            // adds each element at most once.
            foreach( Element e in mibaElements )
            {
                foreach( IMibaInfoProvider mibaInfoProvider in MibaHelper.FindConnectedMibas( e, linkedLines, false ) )
                {
                    if( mibaInfoProvider == image
                        && image.MibaTransform( _CadDataProvider.GetElementCadLocations( e )[0].Location ).HasValue )
                    {
                        arrangeElements.Add( e );
                        break;
                    }
                }
            }

            return arrangeElements;
        }
    }
}
