/*
 * Brings a detail component family into the document and returns its first family symbol,
 * activated so that it can be placed. GetOrLoadFamilySymbol first searches the loaded families of
 * one fixed category by name, ignoring case, and loads from the file path only when none matches.
 * LoadFamilySymbol loads from the path whenever the file exists, and FamilyLoadOptions makes that
 * load overwrite an existing copy. Both methods return null when the file is missing, and both end
 * in GetActiveSymbol, which may activate the symbol and regenerate the document, so they belong
 * inside an open Revit transaction.
 */
namespace App.Spreadsheets
{
    using Autodesk.Revit.DB;
    using RalviNix.SchematicTools.Models;
    using System;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Loads detail component families and returns their activated symbols.
    /// </summary>
    internal class FamilySymbolLoader
    {
        private readonly Document document;

        /// <param name="document"></param>
        public FamilySymbolLoader(Document document)
        {
            this.document = document;
        }

        /// <summary>
        /// Loads the detail family file into the current model.
        /// </summary>
        /// <param name="symbolModel"></param>
        /// <returns></returns>
        public FamilySymbol LoadFamilySymbol(SymbolModel symbolModel)
        {
            // A missing file ends here with null, before any load is tried.
            if (!File.Exists(symbolModel.DetailComponentPath))
            {
                return null;
            }

            // A null family coming back from the load is handled by GetActiveSymbol, which returns
            // null for it.
            document.LoadFamily(symbolModel.DetailComponentPath, new FamilyLoadOptions(), out Family family);

            return this.GetActiveSymbol(family);
        }

        /// <summary>
        /// Looks up the family within the current Document before loading in the detail family.
        /// </summary>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public FamilySymbol GetOrLoadFamilySymbol(SymbolModel symbol)
        {
            // A family already in the document is reused, so this path touches no file and does
            // not reload anything.
            Family family = this.FindFamily(symbol.DetailComponentName);
            if (family != null)
            {
                return this.GetActiveSymbol(family);
            }

            if (!File.Exists(symbol.DetailComponentPath))
            {
                return null;
            }

            // This overload passes no load options, unlike the one in LoadFamilySymbol.
            document.LoadFamily(symbol.DetailComponentPath, out family);

            return this.GetActiveSymbol(family);
        }

        /// <param name="family"></param>
        /// <returns></returns>
        private FamilySymbol GetActiveSymbol(Family family)
        {
            if (family == null)
            {
                return null;
            }

            // Only the first symbol of the family is taken. The as-cast turns anything that is not
            // a FamilySymbol into null.
            FamilySymbol symbol = document.GetElement(family.GetFamilySymbolIds().FirstOrDefault()) as FamilySymbol;
            if (symbol == null)
            {
                return null;
            }

            if (symbol.IsActive)
            {
                return symbol;
            }

            // An inactive symbol is activated and the document regenerated, so callers get a
            // symbol they can place straight away.
            symbol.Activate();
            document.Regenerate();

            return symbol;
        }

        /// <param name="familyName"></param>
        /// <returns></returns>
        private Family FindFamily(string familyName)
        {
            // Lower-cased names are compared, so "Valve" finds a family named "VALVE". The
            // category is matched against a fixed integer id.
            return new FilteredElementCollector(document)
                .OfClass(typeof(Family))
                .Cast<Family>()
                .Where(family => family.FamilyCategory.Id.IntegerValue == -2002000)
                .FirstOrDefault(family => family.Name.ToLower() == familyName.ToLower());
        }

        /// <summary>
        /// Overwrites an existing family and its parameter values when loading.
        /// </summary>
        public class FamilyLoadOptions : IFamilyLoadOptions
        {
            /// <inheritdoc />
            public bool OnFamilyFound(
              bool familyInUse,
              out bool overwriteParameterValues)
            {
                // Returning true with overwrite set lets the found family be replaced, parameter
                // values included, whether or not it is in use.
                overwriteParameterValues = true;
                return true;
            }

            /// <inheritdoc />
            bool Autodesk.Revit.DB.IFamilyLoadOptions.OnSharedFamilyFound(
              Family sharedFamily,
              bool familyInUse,
              out FamilySource source,
              out bool overwriteParameterValues)
            {
                // For a shared family, the version in the family file being loaded is chosen over
                // the one already in the project.
                source = FamilySource.Family;
                overwriteParameterValues = true;
                return true;
            }
        }
    }
}
