/*
 * Checks that layout definitions write their settings into an XML element and read them back
 * unchanged. Save wraps a fresh "Layout" element in an XmlElementNode and lets the definition
 * serialize into it. Load and AssertRoundTrips build a new instance and hand its Deserialize
 * method to XmlElementNode.Load. The remaining tests pin element names, legacy names, culture
 * handling and the omission of empty values.
 */
namespace Zenlelio.WELVIREL.NGPS.Layout.Tests
{
	using System.Drawing;
	using System.Globalization;
	using System.Linq;
	using System.Threading;
	using System.Xml.Linq;
	using Xunit;
	using Zenlelio.WELVIREL.Globals;
	using Zenlelio.WELVIREL.PiWeb.Serialization.Xml;

	public class SerializationTests
	{
		private static UnitValue Mm(double value) => new UnitValue(value, PageUnit.Millimeter);

		private static XElement Save(LayoutDefinition definition)
		{
			var element = new XElement("Layout");
			definition.Serialize(new XmlElementNode(element));
			return element;
		}

		private static T Load<T>(XElement element) where T : LayoutDefinition, new()
		{
			var definition = new T();
			XmlElementNode.Load(element, definition.Deserialize);
			return definition;
		}

		/// <summary>
		/// Compares every writable property of the original against a freshly deserialized copy,
		/// found by reflection so properties added later are covered without editing the test.
		/// </summary>
		private static void AssertRoundTrips<T>(T definition) where T : LayoutDefinition, new()
		{
			// Counts PropertyChanged events on the loaded copy; deserializing must set values
			// without raising any.
			var changes = 0;
			var loaded = new T();
			loaded.PropertyChanged += (sender, e) => changes++;
			XmlElementNode.Load(Save(definition), loaded.Deserialize);

			foreach (var property in typeof(T).GetProperties().Where(p => p.CanWrite))
			{
				// Each property must differ from a new instance's default, otherwise a setting
				// that is never saved would still pass the equality check below.
				Assert.NotEqual(property.GetValue(new T()), property.GetValue(definition));
				Assert.Equal(property.GetValue(definition), property.GetValue(loaded));
			}
			Assert.Equal(0, changes);
		}

		[Fact]
		public void EveryDefinitionLoadsTheSettingsItSaved()
		{
			// Every writable property of each definition is set away from its default here,
			// because AssertRoundTrips fails on any property left at the default.
			AssertRoundTrips(new GridLayoutDefinition { Columns = 5, RowPadding = Mm(2.5), ColPadding = Mm(3.5) });
			AssertRoundTrips(new AdjustingGridLayoutDefinition(4, LayoutOrientation.Vertical, Mm(3.5), Mm(2.5))
			{
				AdjustElementWidth = false, AdjustElementHeight = false, ItemPercentages = ItemPercentages.Parse("1.5; 2", CultureInfo.InvariantCulture)
			});
			AssertRoundTrips(new ConstrainedAdjustingGridLayoutDefinition(4, LayoutOrientation.Vertical, LayoutConstraint.KeepBoth)
			{
				RowPadding = Mm(2.5), ColPadding = Mm(3.5), AdjustElementWidth = false, AdjustElementHeight = false, ItemPercentages = new ItemPercentages(new[] { 1.0, 3.0 })
			});
			AssertRoundTrips(new HorizontalFlowLayoutDefinition(Mm(2.5)) { Reverse = true });
			AssertRoundTrips(new VerticalFlowLayoutDefinition(Mm(2.5)) { Reverse = true });
			AssertRoundTrips(new WrappingFlowLayoutDefinition(LayoutOrientation.Horizontal, Mm(2.5), Mm(3.5), Mm(4.5))
			{
				HeaderHeight = Mm(5.5), Reverse = true, AdjustElementSizes = true
			});
			AssertRoundTrips(new TableLayoutDefinition(4, LayoutOrientation.Vertical)
			{
				RowPadding = Mm(2.5), ColPadding = Mm(3.5), BorderPadding = Mm(4.5), HeaderHeight = Mm(5.5), Constraint = LayoutConstraint.KeepHeight,
				UnifyColumnWidth = false, UnifyRowHeight = false, UsePreferredSize = true, CellAlignment = ContentAlignment.BottomRight
			});
			AssertRoundTrips(new MibaLayoutDefinition { BorderPadding = Mm(2.5), Padding = Mm(3.5) });
		}

		[Fact]
		public void AnUnknownNameIsNotReadAndChangesNothing()
		{
			var definition = new GridLayoutDefinition();

			// Deserialize is called directly on a node named "Columns", which GridLayoutDefinition
			// does not read since it saves Columns as "ColCount"; it returns false and Columns
			// stays at its default of 3.
			Assert.False(definition.Deserialize(new XmlElementNode(new XElement("Columns", 7))));
			Assert.Equal(3, definition.Columns);
		}

		[Fact]
		public void SettingsAreSavedUnderTheirOwnElementNames()
		{
			// Element names differ from property names: Columns is stored as ColCount, the
			// orientation as LayoutType and Constraint as Constrain.
			Assert.Equal("5", Save(new GridLayoutDefinition { Columns = 5 }).Element("ColCount")?.Value);
			Assert.Equal("Horizontal", Save(new WrappingFlowLayoutDefinition(LayoutOrientation.Horizontal)).Element("LayoutType")?.Value);
			Assert.Equal("KeepWidth", Save(new TableLayoutDefinition { Constraint = LayoutConstraint.KeepWidth }).Element("Constrain")?.Value);
			Assert.Equal("KeepBoth", Save(new ConstrainedAdjustingGridLayoutDefinition(3, LayoutOrientation.Horizontal, LayoutConstraint.KeepBoth)).Element("Constrain")?.Value);
		}

		[Fact]
		public void AdjustingGridSavesItemPercentagesInTheInvariantCultureAndOnlyWhenThereAreAny()
		{
			// Both cultures are captured and restored in finally so the de-DE setting cannot leak
			// into later tests on the same thread.
			var culture = Thread.CurrentThread.CurrentCulture;
			var uiCulture = Thread.CurrentThread.CurrentUICulture;
			try
			{
				// de-DE uses a comma as the decimal separator, so the "1.5" expected below shows
				// the values are written with the invariant culture.
				Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
				var saved = Save(new AdjustingGridLayoutDefinition { ItemPercentages = new ItemPercentages(new[] { 1.5, 2 }) });

				Assert.Equal("1.5; 2", saved.Element("ItemPercentages")?.Value);
				Assert.Equal(new[] { 1.5, 2 }, Load<AdjustingGridLayoutDefinition>(saved).ItemPercentages?.Values);
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
				Thread.CurrentThread.CurrentUICulture = uiCulture;
			}

			// An empty ItemPercentages writes no element at all rather than an empty one.
			Assert.Null(Save(new AdjustingGridLayoutDefinition { ItemPercentages = new ItemPercentages() }).Element("ItemPercentages"));
		}

		[Fact]
		public void AdjustingGridReadsTheOldColumnsNameAndDoesNotClampWhatItLoads()
		{
			// The count is also accepted under the older "Columns" name and ends up in
			// NumberOfItems.
			Assert.Equal(4, Load<AdjustingGridLayoutDefinition>(new XElement("Layout", new XElement("Columns", 4))).NumberOfItems);
			// A count of 80 comes back as 80, so loading applies no upper limit.
			Assert.Equal(80, Load<AdjustingGridLayoutDefinition>(new XElement("Layout", new XElement("NumberOfItems", 80))).NumberOfItems);
		}
	}
}
