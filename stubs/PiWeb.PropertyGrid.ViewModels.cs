// Replacement for the maker's shared library PiWeb.PropertyGrid.ViewModels: the base of an editor
// for a list of weights shown as display values, and its previews.
namespace Zenlelio.WELVIREL.PiWeb.PropertyGrid.ViewModels
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Zenlelio.WELVIREL.PiWeb.PropertyGrid.Connector;
	using Zenlelio.WELVIREL.PiWeb.PropertyGrid.Metadata;

	public class PreviewModel
	{
		public PreviewModel(string text)
		{
			Text = text;
		}

		public string Text { get; }
	}

	/// <summary>The preview of edited objects whose values differ.</summary>
	public class DifferentValuesPreviewModel : PreviewModel
	{
		public DifferentValuesPreviewModel() : base(string.Empty)
		{
		}
	}

	public abstract class WeightedValuesViewModelBase<T>
	{
		private readonly IPropertyMetadata? _Metadata;

		protected WeightedValuesViewModelBase(IPropertyConnector<T> model, IPropertyMetadata? metadata)
		{
			Model = model;
			_Metadata = metadata;
		}

		public IPropertyConnector<T> Model { get; }

		public bool HasDifferentValues { get; protected set; }

		public PreviewModel? Preview { get; protected set; }

		/// <summary>Each item's displayed value, as of the last refresh.</summary>
		public IReadOnlyList<double> DisplayValues { get; private set; } = new double[0];

		protected virtual NumericPropertyMetadataAttribute? NumericValueMetadata => _Metadata as NumericPropertyMetadataAttribute;

		public void Refresh() => RefreshRequested();

		public IReadOnlyList<CommandInfo> GetCommands()
		{
			var commands = new List<CommandInfo>();
			CommandsRequested(commands);
			return commands;
		}

		/// <summary>
		/// Sets one item's displayed value, within the metadata's range; the other items keep their ratio and share
		/// what is left of the total. The new weights go to the model.
		/// </summary>
		public void SetDisplayValue(int index, double displayValue)
		{
			var metadata = NumericValueMetadata;
			if (metadata != null)
			{
				displayValue = Math.Max(metadata.MinValue, Math.Min(metadata.MaxValue, displayValue));
			}

			var values = GetAllWeights().Select(ToDisplayValue).ToArray();
			var total = values.Sum();
			var othersSum = total - values[index];
			for (var i = 0; i < values.Length; i++)
			{
				values[i] = i == index ? displayValue
					: othersSum > 0 ? values[i] * (total - displayValue) / othersSum
					: (total - displayValue) / (values.Length - 1);
			}

			UpdateModel(values.Select(FromDisplayValue).ToList());
			Refresh();
		}

		protected virtual void RefreshRequested() => DisplayValues = GetAllWeights().Select(ToDisplayValue).ToList();

		protected abstract void CommandsRequested(IList<CommandInfo> commands);

		protected abstract int GetCount();

		protected abstract IEnumerable<double> GetAllWeights();

		protected double GetWeightSum() => GetAllWeights().Sum();

		protected abstract double ToDisplayValue(double value);

		protected abstract double FromDisplayValue(double value);

		protected abstract void UpdateModel(IReadOnlyList<double> weights);
	}
}
