/*
 * Maps log category keys to display styles: a private table of StyleEntry values holds a color,
 * label, icon and description for each category, and four lookup methods scan it by key, each with
 * its own fallback. Three properties expose nested category lists: BaseCategories is the first
 * five keys of CoreCategories, and CoreCategories is the first seven of AllCategories. The table
 * is built once, when the class is first used, and takes every key and text from StringTable.
 */
using System.Collections.ObjectModel;
using System.Drawing;
using App;

namespace App.Diagnostics
{
	/// <summary>
	///   EventLevel declaration
	/// </summary>
	public static class LogStyles
	{
		#region **.constants
		public const string CommunicationTag = "com";
		public const string DebugTag = "dbg";
		public const string DesignTag = "dsn";
		public const string ErrorTag = "err";
		public const string ExceptionTag = "exc";
		public const string InfoTag = "inf";
		public const string LogTag = "log";
		public const string ProgramTag = "prg";
		public const string SystemTag = "sys";
		public const string WarningTag = "wrn";
		public const string ValidationTag = "val";
		public const string SuccessTag = "suc";
		private const string STATUS_COM = "🟤";
		private const string STATUS_ERR = "🔴";
		private const string STATUS_EXC = "🟠";
		private const string STATUS_DBG = "🟡";
		private const string STATUS_VAL = "🟢";
		private const string STATUS_INF = "🔵";
		private const string STATUS_LOG = "🟣";
		private const string STATUS_WRN = "⚫";
		private const string STATUS_SUC = "⚪";
		private const string STATUS_DEF = "◌";
		#endregion

		#region **.static.properties
		/// <summary>
		/// Each access builds a new collection, so a caller may add or remove items without
		/// changing what the next caller gets. Every key listed here has a matching entry in
		/// log_code_list.
		/// </summary>
		public static Collection<string> AllCategories =>
			new Collection<string>
			{
				StringTable.CachedText327(),
				StringTable.CachedText329(),
				StringTable.CachedText326(),
				StringTable.CachedText325(),
				StringTable.CachedText330(),
				StringTable.CachedText328(),
				StringTable.CachedText331(),
				StringTable.CachedText324(),
				StringTable.CachedText334(),
				StringTable.CachedText335()
			};

		/// <summary>
		/// Holds the first seven keys of AllCategories in the same order. BaseCategories below
		/// keeps the first five of these.
		/// </summary>
		public static Collection<string> CoreCategories =>
			new Collection<string>
			{
				StringTable.CachedText327(),
				StringTable.CachedText329(),
				StringTable.CachedText326(),
				StringTable.CachedText325(),
				StringTable.CachedText330(),
				StringTable.CachedText328(),
				StringTable.CachedText331()
			};

		public static Collection<string> BaseCategories =>
			new Collection<string>
			{
				StringTable.CachedText327(),
				StringTable.CachedText329(),
				StringTable.CachedText326(),
				StringTable.CachedText325(),
				StringTable.CachedText330()
			};
		#endregion

		#region **.static.subs
		/// <summary>
		/// Scans log_code_list in order and compares keys with string ==, which is ordinal and
		/// case-sensitive. The first matching entry wins, and an unknown code gets DimGray.
		/// </summary>
		public static Color GetColor(string code)
		{
			foreach (var value in log_code_list)
			{
				if (value.Category == code)
				{
					return value.Color;
				}
			}

			return Color.DimGray;
		}

		/// <summary>
		/// Scans the table the same way as GetColor. An unknown code yields an empty label rather
		/// than null.
		/// </summary>
		public static string GetLabel(string code)
		{
			foreach (var value in log_code_list)
			{
				if (value.Category == code)
				{
					return value.Label;
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// Same scan again; an unknown code gets an empty string, not a fallback glyph.
		/// </summary>
		public static string GetIcon(string code)
		{
			foreach (var value in log_code_list)
			{
				if (value.Category == code)
				{
					return value.Icon;
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// Unlike the other lookups, an unknown code falls back to a StringTable text instead of an
		/// empty string.
		/// </summary>
		public static string GetDescription(string code)
		{
			foreach (var value in log_code_list)
			{
				if (value.Category == code)
				{
					return value.Description;
				}
			}

			return StringTable.CachedText337();
		}
		#endregion

		#region **.auxiliary.properties
		/// <summary>
		/// Eleven entries: one for each of the ten keys of AllCategories, plus CachedText336. That
		/// key appears in no collection but is the category Logger uses for its field and pair
		/// records. Every entry passes its icon explicitly, so the constructor's default is not
		/// used here.
		/// </summary>
		private static readonly StyleEntry[] log_code_list =
		{
			new StyleEntry(StringTable.CachedText324(),
						   StringTable.CachedText338(),
						   Color.DarkGreen,
						   StringTable.CachedText339(),
						   StringTable.CachedText340()),
			new StyleEntry(StringTable.CachedText334(),
						   StringTable.CachedText341(),
						   Color.Magenta,
						   StringTable.CachedText342(),
						   StringTable.CachedText343()),
			new StyleEntry(StringTable.CachedText335(),
						   StringTable.CachedText203(),
						   Color.FromArgb(76, 74, 72),
						   StringTable.CachedText342(),
						   StringTable.CachedText344()),
			new StyleEntry(StringTable.CachedText325(),
						   StringTable.CachedText345(),
						   Color.Red,
						   StringTable.CachedText346(),
						   StringTable.CachedText347()),
			new StyleEntry(StringTable.CachedText326(),
						   StringTable.CachedText348(),
						   Color.Maroon,
						   StringTable.CachedText346(),
						   StringTable.CachedText347()),
			new StyleEntry(StringTable.CachedText331(),
						   StringTable.CachedText349(),
						   Color.FromArgb(76, 74, 72),
						   StringTable.CachedText342(),
						   StringTable.CachedText350()),
			new StyleEntry(StringTable.CachedText328(),
						   StringTable.CachedText351(),
						   Color.FromArgb(48, 112, 176),
						   StringTable.CachedText352(),
						   StringTable.CachedText353()),
			new StyleEntry(StringTable.CachedText327(),
						   StringTable.CachedText354(),
						   Color.Blue,
						   StringTable.CachedText355(),
						   StringTable.CachedText356()),
			new StyleEntry(StringTable.CachedText329(),
						   StringTable.CachedText357(),
						   Color.Red,
						   StringTable.CachedText346(),
						   StringTable.CachedText358()),
			new StyleEntry(StringTable.CachedText330(),
						   StringTable.CachedText359(),
						   Color.SaddleBrown,
						   StringTable.CachedText346(),
						   StringTable.CachedText360()),
			new StyleEntry(StringTable.CachedText336(),
						   StringTable.CachedText100(),
						   Color.FromArgb(76, 74, 72),
						   StringTable.CachedText342(),
						   StringTable.CachedText340())
		};

		/// <summary>
		///   struct StyleEntry
		/// </summary>
		private struct StyleEntry
		{
			/// <summary>
			/// These are public mutable fields, and the readonly modifier on the array only fixes
			/// the reference, so entries could still be changed in place through an index.
			/// </summary>
			public string Category;
			public string Description;
			public Color  Color;
			public string Label;
			public string Icon;

			/// <summary>
			///   constructor StyleEntry
			/// </summary>
			/// <param name="aCode"></param>
			/// <param name="aName"></param>
			/// <param name="aColor"></param>
			/// <param name="aLabel"></param>
			/// <param name="anIcon"></param>
			public StyleEntry(string aCode,
							  string aName,
							  Color  aColor,
							  string aLabel,
							  string anIcon = "⚪")
			{
				// The first argument becomes Category and the second Description, which is the
				// order the table above relies on.
				Category    = aCode;
				Description = aName;
				Color       = aColor;
				Label       = aLabel;
				Icon        = anIcon;
			}
		}
		#endregion
	}
}
