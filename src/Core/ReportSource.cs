namespace Core
{
	/// <summary>The source named in a document summary: a label and a value.</summary>
	public class ReportSource
	{
		private readonly object label;

		private readonly object value;

		public ReportSource(object label, object value)
		{
			this.label = label;
			this.value = value;
		}

		public object Label() => label;

		public object Value() => value;
	}
}
