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

		public string cbx() => key;

		public void cbx(string v) => key = v;

		public string cby() => owner;

		public void cby(string v) => owner = v;

		public string cbz() => kind;

		public void cbz(string v) => kind = v;

		public string cca() => author;

		public void cca(string v) => author = v;

		public string ccc() => category;

		public void ccc(string v) => category = v;

		public string ccd() => content;

		public void ccd(string content) => this.content = content;
	}
}
