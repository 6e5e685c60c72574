using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Models;

namespace Numerics
{
    /// <summary>
    /// A folder of symbols, one subfolder per category: each symbol is a detail component family
    /// (.rfa) with its preview image (.png) of the same name.
    /// </summary>
    internal static class SymbolFolder
    {
        /// <summary>
        /// The user's imported symbols, in the app data folder.
        /// </summary>
        public static string UserRoot => Path.Combine(AppResources.GetAppDataFolder(), "Symbols");

        public static string CategoryFolder(string root, BuiltInCategory category) => Path.Combine(root, category.ToString());

        public static IEnumerable<SymbolModel> Read(string root, BuiltInCategory category)
        {
            var folder = CategoryFolder(root, category);
            if (!Directory.Exists(folder))
                return Enumerable.Empty<SymbolModel>();

            return Directory.GetFiles(folder, "*.rfa")
                .OrderBy(f => f)
                .Select(f => new SymbolModel
                {
                    Title = Path.GetFileNameWithoutExtension(f),
                    Category = category,
                    DetailComponentPath = f,
                    DetailComponentName = Path.GetFileNameWithoutExtension(f),
                    ImagePath = Path.ChangeExtension(f, ".png"),
                })
                .ToList();
        }
    }
}
