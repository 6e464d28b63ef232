namespace Core
{
	/// <summary>A stored document: its key, owner, kind, author, category and content.</summary>
	public class SearchEntry
	{
		private string key;

		private string owner;

		private string kind;

		private string author;

		private string category;

		private string content;

		public string Key() => key;

		public void SetKey(string v) => key = v;

		public string Owner() => owner;

		public void SetOwner(string v) => owner = v;

		public string Kind() => kind;

		public void SetKind(string v) => kind = v;

		public string Author() => author;

		public void SetAuthor(string v) => author = v;

		public string Category() => category;

		public void SetCategory(string v) => category = v;

		public string Content() => content;

		public void SetContent(string content) => this.content = content;
	}
}
