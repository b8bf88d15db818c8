// Replacement for the maker's shared library PiWeb.PropertyGrid: the editor attributes, property
// descriptors built from an object's [EditorProperty] properties, the presenter made for a
// property, connectors to the edited objects, commands and an in-process clipboard.
namespace Zenlelio.WELVIREL.PiWeb.PropertyGrid
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;
	using Zenlelio.WELVIREL.PiWeb.Common.Attributes;
	using Zenlelio.WELVIREL.PiWeb.PropertyGrid.Connector;
	using Zenlelio.WELVIREL.PiWeb.PropertyGrid.Metadata;

	/// <summary>Shows a property in the editor; on a class, names the presenter that edits values of that class.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
	public class EditorPropertyAttribute : Attribute
	{
		public int Position { get; set; }
		public bool RefreshEditorOnChange { get; set; }
		public Type? PresenterType { get; set; }
	}

	/// <summary>One editor entry made of the properties at the given paths.</summary>
	public class CompositeEditorPropertyAttribute : EditorPropertyAttribute
	{
		public CompositeEditorPropertyAttribute(params string[] paths)
		{
			Paths = paths;
		}

		public string[] Paths { get; }
		public bool CollapseChildrenByDefault { get; set; } = true;
	}

	public class PropertyDescriptor
	{
		public PropertyDescriptor(string path)
		{
			Path = path;
			Name = path;
		}

		public string Path { get; }
		public string Name { get; set; }
		public string? Description { get; set; }
		public PropertyCategory? Category { get; set; }
		public EditorPropertyAttribute EditorProperties { get; set; } = new EditorPropertyAttribute();
	}

	public class PropertyCategory
	{
		public PropertyCategory(I18NCategoryAttribute category)
		{
			Name = category.Text;
		}

		public string Name { get; }
	}

	public class DescriptorCollection<T> : IEnumerable<T> where T : PropertyDescriptor
	{
		private readonly List<T> _Descriptors;

		public DescriptorCollection(IEnumerable<T> descriptors)
		{
			_Descriptors = descriptors.ToList();
		}

		public T this[string path] => _Descriptors.Single(descriptor => descriptor.Path == path);

		public IEnumerator<T> GetEnumerator() => _Descriptors.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	/// <summary>What the property grid makes for the objects it edits.</summary>
	public static class EditorFactory
	{
		/// <summary>
		/// Describes the [EditorProperty] properties of <paramref name="edited" />, named and described by their
		/// I18N attributes, then lets the object adjust them through its AdjustProperties method.
		/// </summary>
		public static DescriptorCollection<PropertyDescriptor> CreateDescriptors(object edited)
		{
			var descriptors = new DescriptorCollection<PropertyDescriptor>(
				from property in edited.GetType().GetProperties()
				let editorProperties = property.GetCustomAttribute<EditorPropertyAttribute>()
				where editorProperties != null
				select new PropertyDescriptor(property.Name)
				{
					Name = property.GetCustomAttribute<I18NNameAttribute>()?.Text ?? property.Name,
					Description = property.GetCustomAttribute<I18NDescriptionAttribute>()?.Text,
					EditorProperties = editorProperties
				});
			edited.GetType().GetMethod("AdjustProperties", new[] { descriptors.GetType() })?.Invoke(edited, new object[] { descriptors });
			return descriptors;
		}

		/// <summary>
		/// Makes the presenter named by the property's [EditorProperty], or else by its type's, over a connector to
		/// the property of every edited object, with the property's metadata.
		/// </summary>
		public static object CreatePresenter(string propertyName, params object[] edited)
		{
			var property = edited[0].GetType().GetProperty(propertyName);
			var presenterType = property.GetCustomAttribute<EditorPropertyAttribute>()?.PresenterType
				?? property.PropertyType.GetCustomAttribute<EditorPropertyAttribute>()?.PresenterType
				?? throw new InvalidOperationException("No presenter for " + propertyName);
			var connector = Activator.CreateInstance(typeof(PropertyConnector<>).MakeGenericType(property.PropertyType), propertyName, edited);
			var metadata = property.GetCustomAttributes().OfType<IPropertyMetadata>().FirstOrDefault();
			return presenterType.GetConstructors()[0].Invoke(new[] { connector, metadata });
		}
	}

	public static class CompareHelper
	{
		/// <summary>True when all values are equal; <paramref name="value" /> is then that value.</summary>
		public static bool HasOneDistinctValue<T>(IEnumerable<T> values, out T value)
		{
			var distinct = values.Distinct().Take(2).ToList();
			value = distinct.Count == 1 ? distinct[0] : default!;
			return distinct.Count == 1;
		}
	}

	/// <summary>A command whose handler, given false, tells whether it can run and, given true, also runs it.</summary>
	public class CommandInfo
	{
		private readonly Func<bool, bool> _Handler;

		public CommandInfo(string rule, Func<bool, bool> handler)
		{
			Rule = rule;
			_Handler = handler;
		}

		public string Rule { get; }

		public bool CanExecute() => _Handler(false);

		public bool Execute() => _Handler(true);

		public static class Rules
		{
			public const string CopyCommand = "Copy";
			public const string PasteCommand = "Paste";
		}
	}

	/// <summary>A clipboard inside this process that keeps one text for each type.</summary>
	public static class SerializableClipboardHelper
	{
		private static readonly Dictionary<Type, string> Data = new Dictionary<Type, string>();

		public static void Store<T>(string data) => Data[typeof(T)] = data;

		public static bool HasDataFor<T>() => Data.ContainsKey(typeof(T));

		public static string? GetData<T>() => Data.TryGetValue(typeof(T), out var data) ? data : null;
	}
}

namespace Zenlelio.WELVIREL.PiWeb.PropertyGrid.Metadata
{
	using System;

	public interface IPropertyMetadata
	{
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class NumericPropertyMetadataAttribute : Attribute, IPropertyMetadata
	{
		public string? Format { get; set; }
		public string? EditFormat { get; set; }
		public double MinValue { get; set; } = double.MinValue;
		public double MaxValue { get; set; } = double.MaxValue;
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Enum)]
	public class EnumPropertyMetadataAttribute : Attribute, IPropertyMetadata
	{
		/// <summary>The type whose resources name the enum's values.</summary>
		public Type? ResourceType { get; set; }
		public object? Default { get; set; }
		public int ColumnCount { get; set; }
	}
}

namespace Zenlelio.WELVIREL.PiWeb.PropertyGrid.Connector
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;

	public interface IPropertyConnector<T>
	{
		/// <summary>The first edited object's value; setting it sets every edited object's.</summary>
		T Value { get; set; }

		IEnumerable<T> Values { get; }

		/// <summary>Level 0 gives the values, level 1 the objects that own the property.</summary>
		IEnumerable<object> GetWrappedObjects(int level);
	}

	/// <summary>Connects to the property of that name on each edited object.</summary>
	public class PropertyConnector<T> : IPropertyConnector<T>
	{
		private readonly PropertyInfo _Property;
		private readonly object[] _Owners;

		public PropertyConnector(string propertyName, params object[] owners)
		{
			_Property = owners[0].GetType().GetProperty(propertyName);
			_Owners = owners;
		}

		public T Value
		{
			get => (T)_Property.GetValue(_Owners[0]);
			set
			{
				foreach (var owner in _Owners)
				{
					_Property.SetValue(owner, value);
				}
			}
		}

		public IEnumerable<T> Values => _Owners.Select(owner => (T)_Property.GetValue(owner)).ToList();

		public IEnumerable<object> GetWrappedObjects(int level)
		{
			return level == 0 ? Values.Cast<object>() : level == 1 ? _Owners : Enumerable.Empty<object>();
		}
	}
}
