using System;
using Core;

namespace Configuration
{
	public static class ProfileStore
	{
		/// <summary>
		/// The stored profile of that name, or the default profile when the store has none of the
		/// name.
		/// </summary>
		public static FilterResult FindOrDefault(string name, string defaultName)
		{
			bool stored = StoreFactory.StoreFactory.Create().Search(name, null, null, null, null, null, App.StringTable.oxd(), null, null).Count != 0;
			return new FilterResult(stored ? name : defaultName);
		}

		/// <summary>The author recorded with a saved profile: the user who saves it.</summary>
		public static string CurrentAuthor() => Environment.UserName;
	}
}
