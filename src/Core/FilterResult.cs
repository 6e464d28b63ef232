namespace Core
{
	/// <summary>The stored document a profile filter chose.</summary>
	public class FilterResult
	{
		private readonly string fileName;

		public FilterResult(string fileName)
		{
			this.fileName = fileName;
		}

		public string FileName() => fileName;
	}
}
