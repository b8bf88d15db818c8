namespace Zenlelio.WELVIREL.NGPS.Data.DataBinding
{
	/// <summary>
	/// Binds an element to the data at a path.
	/// </summary>
	public class DataBinding
	{
		public DataBinding(string path)
		{
			Path = path;
		}

		public string Path { get; }

		public static bool IsNullOrEmpty(DataBinding? binding) => binding == null || string.IsNullOrEmpty(binding.Path);
	}
}
