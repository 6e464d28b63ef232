using System.Collections.Generic;
using System.Linq;

namespace Configuration
{
	public static class ConfigModels
	{
		public class Setting
		{
			public string Name { get; set; }

			public string Value { get; set; }
		}

		public class SettingGroup
		{
			public ICollection<Setting> Settings { get; } = new List<Setting>();

			/// <summary>Sets the value of the named setting, adding it when the group lacks it.</summary>
			public void SetSetting(string name, string value)
			{
				Setting setting = Settings.FirstOrDefault(s => s.Name == name);
				if (setting == null) Settings.Add(setting = new Setting { Name = name });
				setting.Value = value;
			}

			/// <summary>Settings whose name ends with the affix (suffix true) or starts with it.</summary>
			public IEnumerable<Setting> FilterByAffix(string affix, bool suffix) => Settings.Where(s => suffix ? s.Name.EndsWith(affix) : s.Name.StartsWith(affix));
		}
	}
}
