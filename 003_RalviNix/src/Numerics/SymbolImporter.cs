using System.IO;
using Autodesk.Revit.DB;

namespace Numerics
{
    /// <summary>
    /// Adds a family and its preview image to the user's symbols of a category.
    /// </summary>
    internal class SymbolImporter
    {
        public void ImportParameters(string familyFilePath, string imagePath, BuiltInCategory category)
        {
            var folder = SymbolFolder.CategoryFolder(SymbolFolder.UserRoot, category);
            Directory.CreateDirectory(folder);
            var target = Path.Combine(folder, Path.GetFileName(familyFilePath));
            File.Copy(familyFilePath, target, true);
            File.Copy(imagePath, Path.ChangeExtension(target, ".png"), true);
        }
    }
}
