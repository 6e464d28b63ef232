namespace StoreFactory
{
	public static class StoreFactory
	{
		/// <summary>The store of documents kept in the data folder.</summary>
		public static Core.EntryStore Create() => new Core.EntryStore();
	}
}
