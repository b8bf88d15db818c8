// Replacement for the maker's shared library PiWeb.Serialization.Xml: named child elements written
// to and read from an XML element, and the loop that hands each child element to a reader.
namespace Zenlelio.WELVIREL.PiWeb.Serialization.Xml
{
	using System;
	using System.Xml.Linq;
	using System.Xml.Serialization;

	public interface IWritableNode
	{
		void WriteIntegerElement(string name, int value);
		void WriteBooleanElement(string name, bool value);
		void WriteStringElement(string name, string value);
		void WriteEnumElement<T>(string name, T value) where T : struct, Enum;
		void WriteSerializableElement<T>(string name, T value) where T : IXmlSerializable;
	}

	public interface IReadableNode
	{
		string Name { get; }
		int ReadIntegerElement();
		bool ReadBooleanElement();
		string ReadStringElement();
		T ReadEnumElement<T>() where T : struct, Enum;
		T ReadSerializableElement<T>() where T : IXmlSerializable, new();
	}

	/// <summary>Writes child elements into an XML element, or reads the element itself.</summary>
	public sealed class XmlElementNode : IWritableNode, IReadableNode
	{
		public XmlElementNode(XElement element)
		{
			Element = element;
		}

		public XElement Element { get; }

		public string Name => Element.Name.LocalName;

		/// <summary>Hands each child element of <paramref name="parent" /> to <paramref name="read" />, which returns false for a name it does not know.</summary>
		public static void Load(XElement parent, Func<IReadableNode, bool> read)
		{
			foreach (var child in parent.Elements())
			{
				read(new XmlElementNode(child));
			}
		}

		public void WriteIntegerElement(string name, int value) => Element.Add(new XElement(name, value));
		public void WriteBooleanElement(string name, bool value) => Element.Add(new XElement(name, value));
		public void WriteStringElement(string name, string value) => Element.Add(new XElement(name, value));
		public void WriteEnumElement<T>(string name, T value) where T : struct, Enum => Element.Add(new XElement(name, value.ToString()));

		public void WriteSerializableElement<T>(string name, T value) where T : IXmlSerializable
		{
			var child = new XElement(name);
			Element.Add(child);
			using (var writer = child.CreateWriter())
			{
				value.WriteXml(writer);
			}
		}

		public int ReadIntegerElement() => (int)Element;
		public bool ReadBooleanElement() => (bool)Element;
		public string ReadStringElement() => Element.Value;
		public T ReadEnumElement<T>() where T : struct, Enum => (T)Enum.Parse(typeof(T), Element.Value);

		public T ReadSerializableElement<T>() where T : IXmlSerializable, new()
		{
			var value = new T();
			using (var reader = Element.CreateReader())
			{
				reader.MoveToContent();
				value.ReadXml(reader);
			}
			return value;
		}
	}
}
