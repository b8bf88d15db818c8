/*
 * Checks how layout definitions appear in the property editor: the order, names and descriptions
 * of their settings, localized enum names and summary strings. It also covers the wrapping flow's
 * grouped entry, ItemPercentages parsing, and the ItemPercentages editor with its preview, edits,
 * copy and paste. Descriptors come from EditorFactory.CreateDescriptors, and the editor comes from
 * CreatePresenter over one or more definitions.
 */
namespace Zenlelio.WELVIREL.NGPS.Layout.Tests
{
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using System.Linq;
	using System.Threading;
	using System.Xml.Linq;
	using Xunit;
	using Zenlelio.WELVIREL.NGPS.Property.ViewModels;
	using Zenlelio.WELVIREL.PiWeb.PropertyGrid;
	using Zenlelio.WELVIREL.PiWeb.PropertyGrid.ViewModels;
	using Zenlelio.WELVIREL.PiWeb.Serialization.Xml;
	using PropertyDescriptor = Zenlelio.WELVIREL.PiWeb.PropertyGrid.PropertyDescriptor;

	public class PropertyEditorTests
	{
		/// <summary>
		/// Sorts descriptors by EditorProperties.Position and returns their paths, so each expected
		/// array states a definition's display order.
		/// </summary>
		private static string[] Order(LayoutDefinition definition) =>
			EditorFactory.CreateDescriptors(definition).OrderBy(d => d.EditorProperties.Position).Select(d => d.Path).ToArray();

		private static PropertyDescriptor Descriptor(LayoutDefinition definition, string path) => EditorFactory.CreateDescriptors(definition)[path];

		[Fact]
		public void EachDefinitionListsItsSettingsInTheOrderItSets()
		{
			var adjustingGrid = new[] { "Direction", "NumberOfItems", "ItemPercentages", "AdjustElementHeight", "AdjustElementWidth", "RowPadding", "ColPadding" };
			Assert.Equal(new[] { "Columns", "RowPadding", "ColPadding" }, Order(new GridLayoutDefinition()));
			Assert.Equal(adjustingGrid, Order(new AdjustingGridLayoutDefinition()));
			Assert.Equal(adjustingGrid, Order(new ConstrainedAdjustingGridLayoutDefinition()));
			Assert.Equal(new[] { "Padding", "Reverse" }, Order(new HorizontalFlowLayoutDefinition()));
			Assert.Equal(new[] { "Padding", "Reverse" }, Order(new VerticalFlowLayoutDefinition()));
			Assert.Equal(new[] { "LayoutOrientation", "Reverse", "Padding", "HeaderHeight", "RowPadding", "ColPadding" }, Order(new WrappingFlowLayoutDefinition()));
			Assert.Equal(new[] { "ItemType", "NumberOfItems", "Direction", "Constraint", "UnifyColumnWidth", "UnifyRowHeight", "UsePreferredSize", "CellAlignment", "BorderPadding", "HeaderHeight", "RowPadding", "ColPadding" },
			             Order(new TableLayoutDefinition()));
			Assert.Equal(new[] { "Padding", "BorderPadding" }, Order(new MibaLayoutDefinition()));
		}

		[Fact]
		public void SettingsAreNamedAndDescribedFromTheResources()
		{
			var padding = Descriptor(new HorizontalFlowLayoutDefinition(), "Padding");

			Assert.Equal("Padding", padding.Name);
			Assert.Equal("The space before each element.", padding.Description);
		}

		[Fact]
		public void NumberOfItemsIsNamedForTheDirectionOrItemType()
		{
			Assert.Equal("Columns", Descriptor(new AdjustingGridLayoutDefinition(), "NumberOfItems").Name);
			Assert.Equal("Rows", Descriptor(new AdjustingGridLayoutDefinition(3, LayoutOrientation.Vertical), "NumberOfItems").Name);
			Assert.Equal("The share of the height that each row gets.", Descriptor(new AdjustingGridLayoutDefinition(3, LayoutOrientation.Vertical), "ItemPercentages").Description);
			Assert.Equal("Columns", Descriptor(new TableLayoutDefinition(), "NumberOfItems").Name);
			Assert.Equal("Rows", Descriptor(new TableLayoutDefinition { ItemType = TableLayoutItemType.Row }, "NumberOfItems").Name);
		}

		[Theory]
		[InlineData(LayoutOrientation.Vertical, "Vertical")]
		[InlineData(LayoutConstraint.KeepBoth, "Keep size")]
		[InlineData(TableLayoutItemType.Row, "Rows")]
		public void EnumSettingsShowTheirLocalizedNames(object value, string name)
		{
			// The converter must map the value to its localized name and that name back to the
			// same value.
			var converter = TypeDescriptor.GetConverter(value.GetType());

			Assert.Equal(name, converter.ConvertToString(value));
			Assert.Equal(value, converter.ConvertFromString(name));
		}

		[Fact]
		public void SummariesNameTheSettings()
		{
			// Each summary is compared as full text, so a change to a default or to a resource
			// string shows up here.
			Assert.Equal("3 Columns; Padding: 2 mm x 2 mm", new GridLayoutDefinition().ToString());
			Assert.Equal("Horizontal; Padding: 2 mm", new HorizontalFlowLayoutDefinition().ToString());
			Assert.Equal("Horizontal; Padding: 2 mm; Reverse", new HorizontalFlowLayoutDefinition { Reverse = true }.ToString());
			Assert.Equal("Vertical; Padding: 2 mm; Reverse", new VerticalFlowLayoutDefinition { Reverse = true }.ToString());
			Assert.Equal("3 Horizontal; Padding: 1 mm x 1 mm; 1 mm", new TableLayoutDefinition().ToString());
		}

		[Fact]
		public void WrappingFlowGroupsItsSpacingIntoOneExpandedEntry()
		{
			var group = WrappingFlowLayoutDefinition.CreateGroupPropertyDescriptor();
			var composite = Assert.IsType<CompositeEditorPropertyAttribute>(group.EditorProperties);

			Assert.Equal("Layout", group.Name);
			Assert.Equal("Appearance", group.Category?.Name);
			Assert.Equal(new[] { "Layout.Padding", "Layout.RowPadding", "Layout.ColPadding", "Layout.HeaderHeight", "Layout.Reverse" }, composite.Paths);
			Assert.Equal(10, composite.Position);
			Assert.False(composite.CollapseChildrenByDefault);
		}

		[Fact]
		public void ItemPercentagesParseAndPrintInAGivenCulture()
		{
			var german = new CultureInfo("de-DE");
			// Under German culture the comma is the decimal separator and the semicolon splits
			// entries. The empty entry is dropped, the order of values counts for equality, and a
			// non-number throws.
			var parsed = ItemPercentages.Parse("1,5; ;2", german);

			Assert.Equal(new[] { 1.5, 2 }, parsed.Values);
			Assert.Equal("1,5; 2", parsed.ToString(german));
			Assert.NotEqual(ItemPercentages.Parse("2; 1,5", german), parsed);
			Assert.Throws<FormatException>(() => ItemPercentages.Parse("1; x", german));
		}

		/// <summary>
		/// Creates the editor for the ItemPercentages path over all given definitions and refreshes
		/// it before any test reads Preview.
		/// </summary>
		private static ItemPercentagesPropertyViewModel Editor(params AdjustingGridLayoutDefinition[] definitions)
		{
			var editor = Assert.IsType<ItemPercentagesPropertyViewModel>(EditorFactory.CreatePresenter("ItemPercentages", definitions));
			editor.Refresh();
			return editor;
		}

		/// <summary>
		/// Parses the weights with the invariant culture, so "0.5" reads as one half whatever the
		/// thread's culture is.
		/// </summary>
		private static AdjustingGridLayoutDefinition Weighted(string weights, int items = 3) =>
			new AdjustingGridLayoutDefinition(items, LayoutOrientation.Horizontal) { ItemPercentages = ItemPercentages.Parse(weights, CultureInfo.InvariantCulture) };

		[Fact]
		public void EditorPreviewsTheWeightsAsPercentages()
		{
			// Weights 1:1:2 give 25, 25 and 50 %; with no weights, four items share equally;
			// definitions whose weights differ give a DifferentValuesPreviewModel.
			Assert.Equal("25 % | 25 % | 50 %", Editor(Weighted("1; 1; 2")).Preview?.Text);
			Assert.Equal("25 % | 25 % | 25 % | 25 %", Editor(new AdjustingGridLayoutDefinition(4, LayoutOrientation.Horizontal)).Preview?.Text);
			Assert.IsType<DifferentValuesPreviewModel>(Editor(Weighted("1; 1; 2"), Weighted("1; 2; 1")).Preview);

			var loaded = new AdjustingGridLayoutDefinition();
			XmlElementNode.Load(new XElement("Layout", new XElement("NumberOfItems", 0)), loaded.Deserialize);
			// A zero item count loaded from XML shows the preview text None.
			Assert.Equal("None", Editor(loaded).Preview?.Text);
		}

		[Fact]
		public void SettingOneItemKeepsTheOthersInTheirRatio()
		{
			var definition = Weighted("1; 1; 2");
			var editor = Editor(definition);

			// Setting the first item to 50 % leaves 50 % for the others in their 1:2 ratio, 16.67
			// and 33.33, shown as 17 and 33. The stored values become the fractions 0.5, 0.167 and
			// 0.333.
			editor.SetDisplayValue(0, 50);

			Assert.Equal("50 % | 17 % | 33 %", editor.Preview?.Text);
			Assert.Equal(new[] { 0.5, 0.167, 0.333 }, definition.ItemPercentages!.Values.Select(v => Math.Round(v, 3)));
		}

		/// <summary>
		/// Single throws unless the editor offers exactly one command with the given rule.
		/// </summary>
		private static CommandInfo Command(ItemPercentagesPropertyViewModel editor, string rule) => editor.GetCommands().Single(c => c.Rule == rule);

		[Fact]
		public void CopiedWeightsPasteOntoADefinitionWithAsManyItems()
		{
			// The UI culture belongs to the whole thread, so it is restored in finally even when
			// an assertion fails.
			var uiCulture = Thread.CurrentThread.CurrentUICulture;
			try
			{
				// Copy and paste run under a culture whose decimal separator is a comma, while the
				// weights were parsed with the invariant culture.
				Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
				var target = new AdjustingGridLayoutDefinition();
				var smaller = Weighted("1; 1", 2);
				Command(Editor(Weighted("0.5; 0.25; 0.25")), CommandInfo.Rules.CopyCommand).Execute();

				Command(Editor(target), CommandInfo.Rules.PasteCommand).Execute();
				// The two-item definition cannot take three weights: CanExecute and Execute both
				// return false, and its weights stay 1 and 1.
				var pasteOntoSmaller = Command(Editor(smaller), CommandInfo.Rules.PasteCommand);

				Assert.Equal(new[] { 0.5, 0.25, 0.25 }, target.ItemPercentages?.Values);
				Assert.False(pasteOntoSmaller.CanExecute());
				Assert.False(pasteOntoSmaller.Execute());
				Assert.Equal(new[] { 1.0, 1 }, smaller.ItemPercentages?.Values);
			}
			finally
			{
				Thread.CurrentThread.CurrentUICulture = uiCulture;
			}
		}
	}
}
