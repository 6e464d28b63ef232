using System.Collections.Generic;
using System.IO;
using App.Balance;
using App.Hosting;
using Core;

namespace App.Shared
{
    /// <summary>Where the entry catalogues come from: the built-in one of each profile.</summary>
    public static class AppConfig
    {
        public static string GetCatalogDirectory() => Path.Combine(AppBranding.GetDataDirectory(), StringTable.DataFolderName());

        public static IDictionary<string, CatalogBase> GetDefaults() => new Dictionary<string, CatalogBase>
        {
            [Profile.DefaultProfile().Title()] = new App.Balance.ItemCatalog(),
            [Profile.AlternateProfile().Title()] = new AlternateItemCatalog(),
            [Profile.ExtendedProfile().Title()] = new BalanceTable(),
        };
    }
}
