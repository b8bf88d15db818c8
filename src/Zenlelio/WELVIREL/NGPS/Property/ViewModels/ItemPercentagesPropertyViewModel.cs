/*
 * Edits an ItemPercentages value in the property grid as a row of weights shown as percentages of
 * their sum. The number of entries comes from a wrapped AdjustingGridLayoutDefinition's
 * NumberOfItems when there is one, and otherwise from the stored values. Missing weights count as
 * 1. Refreshing builds a preview such as "50 % | 25 % | 25 %". Copy and paste move the value
 * through the clipboard in its invariant string form.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zenlelio.WELVIREL.NGPS.Data;
using Zenlelio.WELVIREL.NGPS.Layout;
using Zenlelio.WELVIREL.PiWeb.Common.Localization;
using Zenlelio.WELVIREL.PiWeb.PropertyGrid;
using Zenlelio.WELVIREL.PiWeb.PropertyGrid.Connector;
using Zenlelio.WELVIREL.PiWeb.PropertyGrid.Metadata;
using Zenlelio.WELVIREL.PiWeb.PropertyGrid.ViewModels;

namespace Zenlelio.WELVIREL.NGPS.Property.ViewModels
{
    public class ItemPercentagesPropertyViewModel : WeightedValuesViewModelBase<ItemPercentages>
    {
        /// <summary>
        /// The escaped percent sign is printed literally, so the number is not multiplied by 100 a
        /// second time by the format.
        /// </summary>
        private const string PercentageFormat = "0 \\%";

        private const string PercentageEditFormat = "0.# \\%";

        private static readonly NumericPropertyMetadataAttribute NumericMetadata =
            new NumericPropertyMetadataAttribute { Format = PercentageFormat, EditFormat = PercentageEditFormat, MinValue = 0.0, MaxValue = 100.0 };

        public ItemPercentagesPropertyViewModel( IPropertyConnector<ItemPercentages> model, IPropertyMetadata? metadata = null )
            : base( model, metadata )
        {
        }

        protected override NumericPropertyMetadataAttribute? NumericValueMetadata => NumericMetadata;

        protected override void RefreshRequested()
        {
            base.RefreshRequested();

            // Null model values are replaced by an empty ItemPercentages before checking whether
            // all selected objects share one value.
            HasDifferentValues = !CompareHelper.HasOneDistinctValue( Model.Values.Select( value => value ?? new ItemPercentages() ), out _ );

            if( HasDifferentValues )
            {
                Preview = new DifferentValuesPreviewModel();
                return;
            }

            if( GetCount() == 0 )
            {
                Preview = new PreviewModel(ResourceHelper.Get<ItemPercentagesPropertyViewModel>( "None" ) );
                return;
            }

            // Each weight is shown as a share of the sum: weights [2, 1, 1] sum to 4 and give "50
            // % | 25 % | 25 %".
            var sum = GetWeightSum();
            Preview = new PreviewModel( string.Join( " | ", GetAllWeights().Select( value => ( value / sum * 100 ).ToString( PercentageFormat ) ) ) );
        }

        protected override void CommandsRequested( IList<CommandInfo> commands )
        {
            commands.Add( new CommandInfo( CommandInfo.Rules.CopyCommand, CanCopy ) );
            commands.Add( new CommandInfo( CommandInfo.Rules.PasteCommand, CanPaste ) );
        }

        protected override int GetCount()
        {
            // When the edited object is a grid definition, its item count wins, so the editor
            // shows one entry per cell even if fewer weights are stored.
            var adjustingGridLayoutDefinition = Model.GetWrappedObjects( 1 ).OfType<AdjustingGridLayoutDefinition>().FirstOrDefault();
            if( adjustingGridLayoutDefinition != null )
            {
                return adjustingGridLayoutDefinition.NumberOfItems;
            }

            return Model.Value?.Values.Length ?? 0;
        }

        /// <summary>
        /// Converts a stored weight into its percentage of the current sum; FromDisplayValue stores
        /// an entered 50 as a weight of 0.5.
        /// </summary>
        protected override double ToDisplayValue( double value ) => value / GetWeightSum() * 100;

        protected override double FromDisplayValue( double value ) => value / 100;

        /// <summary>
        /// An index past the stored values, or a null value, gives weight 1, matching the handler's
        /// default.
        /// </summary>
        private double GetWeight( int index ) => index < Model.Value?.Values.Length ? Model.Value!.Values[ index ] : 1;

        protected override void UpdateModel( IReadOnlyList<double> weights ) => Model.Value = new ItemPercentages( weights );

        protected override IEnumerable<double> GetAllWeights()
        {
            return Enumerable.Range( 0, GetCount() ).Select( GetWeight );
        }

        /// <summary>
        /// With performExecute false this only reports whether copy is possible; copying needs a
        /// single shared, non-null value.
        /// </summary>
        private bool CanCopy( bool performExecute )
        {
            var isValid = !HasDifferentValues && Model.Value != null;
            if( isValid && performExecute )
            {
                SerializableClipboardHelper.Store<ItemPercentages>( Model.Value!.ToString( CultureInfo.InvariantCulture ) );
            }

            return isValid;
        }

        private bool CanPaste( bool performExecute )
        {
            var isValid = SerializableClipboardHelper.HasDataFor<ItemPercentages>();
            if( isValid )
            {
                var clipData = SerializableClipboardHelper.GetData<ItemPercentages>();

                if( clipData != null )
                {
                    // Pasting is allowed only when the parsed clipboard value has exactly as many
                    // weights as the editor currently shows.
                    isValid = ItemPercentages.Parse( clipData, CultureInfo.InvariantCulture ).Values.Length == GetCount();

                    if( isValid && performExecute )
                    {
                        Model.Value = ItemPercentages.Parse( clipData, CultureInfo.InvariantCulture );
                    }
                }
            }

            return isValid;
        }
    }
}
