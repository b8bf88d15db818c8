// Replacement for the maker's shared library PiWeb.Common: double comparison with a tolerance, a
// reversed list view, resource lookup, a localizing enum converter and the I18N attributes.
namespace Zenlelio.WELVIREL.PiWeb.Common.Util
{
	using System;

	public static class DoubleExtensions
	{
		private const double Tolerance = 1e-9;

		public static bool IsEqualTo(this double a, double b) => Math.Abs(a - b) <= Tolerance;
		public static bool IsGreaterThanOrEqualTo(this double a, double b) => a >= b - Tolerance;
		public static bool IsLessThanOrEqualTo(this double a, double b) => a <= b + Tolerance;
	}
}

namespace Zenlelio.WELVIREL.PiWeb.Common.Collections
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>Shows a list last item first, without copying it.</summary>
	public class ReverseReadOnlyListAdapter<T> : IReadOnlyList<T>
	{
		private readonly IReadOnlyList<T> _List;

		public ReverseReadOnlyListAdapter(IReadOnlyList<T> list)
		{
			_List = list;
		}

		public int Count => _List.Count;
		public T this[int index] => _List[_List.Count - 1 - index];
		public IEnumerator<T> GetEnumerator() => Enumerable.Range(0, Count).Select(i => this[i]).GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}

namespace Zenlelio.WELVIREL.PiWeb.Common.Localization
{
	using System;
	using System.Collections.Concurrent;
	using System.ComponentModel;
	using System.Globalization;
	using System.Linq;
	using System.Resources;

	/// <summary>Reads a string from the resources embedded under a type's full name; a missing key gives the key.</summary>
	public static class ResourceHelper
	{
		private static readonly ConcurrentDictionary<Type, ResourceManager> Managers = new ConcurrentDictionary<Type, ResourceManager>();

		public static string Get<T>(string key) => Get(typeof(T), key);
		public static string Get(Type type, string key) => Managers.GetOrAdd(type, t => new ResourceManager(t)).GetString(key) ?? key;
	}

	/// <summary>Converts an enum value to and from its name in the enum's own resources.</summary>
	public class LocalizableEnumConverter : EnumConverter
	{
		public LocalizableEnumConverter(Type type) : base(type)
		{
		}

		public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type destinationType)
		{
			return destinationType == typeof(string) && value != null && EnumType.IsInstanceOfType(value)
				? ResourceHelper.Get(EnumType, value.ToString())
				: base.ConvertTo(context, culture, value, destinationType);
		}

		public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object value)
		{
			var localized = Enum.GetValues(EnumType).Cast<object>().FirstOrDefault(item => ResourceHelper.Get(EnumType, item.ToString()) == value as string);
			return localized ?? base.ConvertFrom(context, culture, value);
		}
	}
}

namespace Zenlelio.WELVIREL.PiWeb.Common.Attributes
{
	using System;
	using Zenlelio.WELVIREL.PiWeb.Common.Localization;

	/// <summary>A text kept in the resources of a type, under a key.</summary>
	[AttributeUsage(AttributeTargets.All, Inherited = true)]
	public abstract class I18NTextAttribute : Attribute
	{
		protected I18NTextAttribute(string key, Type type)
		{
			Key = key;
			Type = type;
		}

		public string Key { get; }
		public Type Type { get; }
		public string Text => ResourceHelper.Get(Type, Key);
	}

	public sealed class I18NNameAttribute : I18NTextAttribute
	{
		public I18NNameAttribute(string key, Type type) : base(key, type)
		{
		}
	}

	public sealed class I18NDescriptionAttribute : I18NTextAttribute
	{
		public I18NDescriptionAttribute(string key, Type type) : base(key, type)
		{
		}
	}

	public sealed class I18NTooltipAttribute : I18NTextAttribute
	{
		public I18NTooltipAttribute(string key, Type type) : base(key, type)
		{
		}
	}

	public sealed class I18NCategoryAttribute : I18NTextAttribute
	{
		public I18NCategoryAttribute(string key, Type type) : base(key, type)
		{
		}
	}
}
