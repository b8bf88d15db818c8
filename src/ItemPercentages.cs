/*
 * Holds an ordered list of numbers that is edited as one property and converted to and from
 * culture-formatted text separated by semicolons. Two instances are equal when their values match
 * in order. The hash uses the precomputed Sum, which equal sequences always share.
 */
namespace Zenlelio.WELVIREL.NGPS.Layout
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using WELVIREL.PiWeb.PropertyGrid;
    using Property.ViewModels;

    [EditorProperty(PresenterType = typeof(ItemPercentagesPropertyViewModel))]
    public class ItemPercentages
    {
        /// <summary>
        /// A default instance has no values, and its Sum stays 0.
        /// </summary>
        public double[] Values { get; } = new double[0];

        public ItemPercentages() { }

        public ItemPercentages( IEnumerable<double> values )
        {
            Values = values.ToArray();
            Sum = Values.Sum();
        }

        public double Sum { get; }

        public static ItemPercentages Parse( string value )
        {
            return Parse( value, CultureInfo.CurrentUICulture );
        }

        public static ItemPercentages Parse( string value, CultureInfo culture )
        {
            var values = new List<double>();
            if( value != null )
            {
                // Blank segments are skipped, so "10;;20; " yields two values. A segment that is
                // not a number makes Double.Parse throw.
                foreach( var item in value.Split( ';' ) )
                {
                    if( !String.IsNullOrWhiteSpace( item ) )
                    {
                        values.Add( Double.Parse( item, culture ) );
                    }
                }
            }
            return new ItemPercentages( values );
        }

        public override string ToString()
        {
            return ToString( CultureInfo.CurrentUICulture );
        }

        public string ToString( CultureInfo culture )
        {
            // The "; " separator still parses back: Parse splits on ';', and Double.Parse accepts
            // the leading space by default.
            return String.Join( "; ", Values.Select( i => i.ToString( culture ) ) );
        }

        public override bool Equals( object obj )
        {
            ItemPercentages percentages = obj as ItemPercentages;
            return percentages != null && Values.SequenceEqual( percentages.Values );
        }

        public override int GetHashCode()
        {
            return Sum.GetHashCode();
        }
    }
}
