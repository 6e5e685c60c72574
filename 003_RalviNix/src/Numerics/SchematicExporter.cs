/*
 * Loads, merges and saves per-category symbol and pressure-loss settings for a fixed list of Revit
 * MEP categories. For each category, saved entries from a JSON file in the application data folder
 * are matched by family name against the family types found in the document. Symbols come from a
 * fixed provider and a live provider. BuildPages produces editable FamilyItem rows and SavePages
 * writes them back to the same file. BuildCategories produces FamilyModel entries from the same
 * sources, plus a default symbol for each category. Save requests raised by the live source are
 * forwarded to callbacks registered through SubscribeChanged.
 */
using Autodesk.Revit.DB;
using BranchRouting;
using RalviNix.SchematicTools.Managers;
using RalviNix.SchematicTools.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace Numerics
{
    class SchematicExporter : IDisposable
    {       
        /// <summary>
        /// Signature of the callbacks that are notified when the live symbol source asks for a
        /// save.
        /// </summary>
        public delegate void ChangeHandler();

        private readonly Document _doc;
        private readonly FixedSource _mepCategories;
        private readonly LiveSource _customMepCategories;
        /// <summary>
        /// Holds both providers in a fixed order, so the fixed source's symbols come before the
        /// live source's; this matters because later lookups take the first symbol that matches by
        /// title.
        /// </summary>
        private readonly IList<ISymbolProvider> _mepCategoriesSources;

        /// <summary>
        /// Categories to show, in page order; filled once by InitListAvailableCategories from the
        /// constructor.
        /// </summary>
        private List<BuiltInCategory> _availableCategories;

        /// <summary>
        /// Combined delegate of all subscribers; it is null while nobody is subscribed.
        /// </summary>
        private ChangeHandler _saveRequest;

        /// <summary>
        /// Adds a subscriber without a lock. The method combines the current delegate with the new
        /// one and stores the result only if the field still holds the value it read; otherwise it
        /// retries with the value another thread wrote.
        /// </summary>
        public void SubscribeChanged(ChangeHandler value)
        {
            ChangeHandler handler2;
            ChangeHandler _saveRequest = this._saveRequest;
            do
            {
                handler2 = _saveRequest;
                ChangeHandler handler3 = (ChangeHandler) Delegate.Combine(handler2, value);
                // CompareExchange returns the field's value from before the call, which equals
                // handler2 only if the swap took place; that ends the loop.
                _saveRequest = Interlocked.CompareExchange<ChangeHandler>(ref this._saveRequest, handler3, handler2);
            }
            while (_saveRequest != handler2);
        }

        /// <summary>
        /// Removes a subscriber with the same compare-and-swap retry as SubscribeChanged; removing
        /// a delegate that was never added leaves the combined delegate unchanged.
        /// </summary>
        public void UnsubscribeChanged(ChangeHandler value)
        {
            ChangeHandler handler2;
            ChangeHandler _saveRequest = this._saveRequest;
            do
            {
                handler2 = _saveRequest;
                ChangeHandler handler3 = (ChangeHandler) Delegate.Remove(handler2, value);
                _saveRequest = Interlocked.CompareExchange<ChangeHandler>(ref this._saveRequest, handler3, handler2);
            }
            while (_saveRequest != handler2);
        }
        public SchematicExporter(Document doc)
        {
            _doc = doc;
            // The category list must exist before BuildPages or BuildCategories iterate over it.
            InitListAvailableCategories();       
            _mepCategories = new FixedSource();
            _customMepCategories = new LiveSource();
            // Save requests from the live source are relayed to this class's own subscribers.
            _customMepCategories.SaveRequest += new LiveSource.ChangeCallback(SaveRequestHandler);
            _mepCategoriesSources = new List<ISymbolProvider>
            {
                _mepCategories,
                _customMepCategories
            };
        }
        /// <summary>
        /// The parent node name is not passed on, so subscribers only learn that a save was
        /// requested; nothing happens when there are no subscribers.
        /// </summary>
        private void SaveRequestHandler(string parentNodeName)
        {
            _saveRequest?.Invoke();
        }
        /// <summary>
        /// Builds one page per available category. Each page combines the saved settings for that
        /// category, or defaults if there are none, with the symbols both providers offer for it.
        /// The file is read again on every call.
        /// </summary>
        public List<CategoryItem> BuildPages()
        {
            List<CategoryJsonModel> dataFromFile = ReadDataFromFile();
            List<CategoryItem> categoryItems = new List<CategoryItem>();
            foreach (BuiltInCategory category in _availableCategories)
            {
                // If the file lists the same category more than once, only the first entry is
                // used.
                CategoryJsonModel categoryJsonModel = dataFromFile.FirstOrDefault(x => x.Category == category) ?? CategoryJsonModel.Default(category);

                List<SymbolModel> availableSymbols = _mepCategoriesSources
                    .SelectMany(x => x.GetSymbols(category))
                    .ToList();

                List<FamilyItem> families = GetFamilyModels(category, categoryJsonModel, availableSymbols);

                CategoryItem categoryItem = new CategoryItem
                {
                    Category = category,
                    Title = CategoryLabelUtils.GetLabelFor(category),
                    Families = families
                };
                categoryItems.Add(categoryItem);
            }
            return categoryItems;
        }
        public List<CategoryModel> BuildCategories()
        {
            List<CategoryJsonModel> dataFromFile = ReadDataFromFile();
            List<CategoryModel> categoryItems = new List<CategoryModel>();
            foreach (BuiltInCategory category in _availableCategories)
            {
                CategoryJsonModel categoryJsonModel = dataFromFile.FirstOrDefault(x => x.Category == category) ?? CategoryJsonModel.Default(category);

                List<SymbolModel> availableSymbols = _mepCategoriesSources
                    .SelectMany(x => x.GetSymbols(category))
                    .ToList();

                // The default symbol is the first one whose title ends with the category's suffix,
                // ignoring case. For categories with no suffix, the empty string matches every
                // title, so the first available symbol becomes the default.
                SymbolModel defaultSymbol = availableSymbols.FirstOrDefault(x => x.Title.EndsWith(ConvertCategoryToString(category), StringComparison.CurrentCultureIgnoreCase));

                List<FamilyModel> families = GetEntitiesForAssignPressureLossValues(category, categoryJsonModel, availableSymbols);

                CategoryModel categoryItem = new CategoryModel
                {
                    Category = category,
                    Title = CategoryLabelUtils.GetLabelFor(category),
                    Families = families,
                    DefaultSymbol = defaultSymbol
                };
                categoryItems.Add(categoryItem);
            }
            return categoryItems;
        }
        /// <summary>
        /// A missing file yields an empty list, so every category then falls back to
        /// CategoryJsonModel.Default.
        /// </summary>
        private List<CategoryJsonModel> ReadDataFromFile()
        {
            string filePath = GetConfigFilePath();
            if (!File.Exists(filePath))
                return new List<CategoryJsonModel>();

            string json = File.ReadAllText(filePath);
            return JsonConvert.DeserializeObject<List<CategoryJsonModel>>(json);
        }
        /// <summary>
        /// Creates one row per family found in the document and fills each row from the saved entry
        /// whose Title equals the family name. Families without a saved entry get the default
        /// symbol, a scale of 100, and zero or false for the other values.
        /// </summary>
        private List<FamilyItem> GetFamilyModels(BuiltInCategory category, CategoryJsonModel categoryJsonModel, List<SymbolModel> availableSymbols)
        {
            List<ElementType> typeElements = GetElements(category);
            SymbolModel defaultSymbolModel = availableSymbols.FirstOrDefault(x => x.Title.EndsWith(ConvertCategoryToString(category), StringComparison.CurrentCultureIgnoreCase));

            List<FamilyItem> items = new List<FamilyItem>();
            // The lookups accept duplicate titles; when titles repeat, the first saved entry or
            // symbol is used.
            var lookupFamilies = categoryJsonModel.Families.ToLookup(x => x.Title);
            var lookupSymbols = availableSymbols.ToLookup(x => x.Title);
            foreach (ElementType typeElement in typeElements)
            {
                FamilyJsonModel jsonFamilyModel = lookupFamilies[typeElement.FamilyName].FirstOrDefault();
                // If the saved symbol title is absent or no provider offers it any longer, the row
                // falls back to the category's default symbol, which may itself be null. Every row
                // starts with IsModified set to false.
                FamilyItem familyItem = new FamilyItem(typeElement, availableSymbols)
                {
                    Symbol = lookupSymbols[jsonFamilyModel?.SymbolTitle].FirstOrDefault() ?? defaultSymbolModel,
                    SymbolScale = jsonFamilyModel?.SymbolScale ?? 100,
                    EquipmentLoses = jsonFamilyModel?.PressureLossValue ?? 0,
                    KValue = jsonFamilyModel?.KValue ?? 0,
                    IsModified = false,
                    RotationDegree = jsonFamilyModel?.RotationDegree ?? 0,
                    LockOnRaiser = jsonFamilyModel?.LockOnRaiser ?? false
                };
                items.Add(familyItem);
            }
            // Rows are sorted by title, so page order does not depend on the order the collector
            // returns.
            return items.OrderBy(x => x.Title).ToList();
        }

        /// <summary>
        /// Performs the same merge as GetFamilyModels, but works only from family name strings with
        /// no ElementType attached, and produces FamilyModel entries.
        /// </summary>
        private List<FamilyModel> GetEntitiesForAssignPressureLossValues(BuiltInCategory category, CategoryJsonModel categoryJsonModel, List<SymbolModel> availableSymbols)
        {
            List<string> typeElements = GetElementsForAssignPressureLossValues(category);
            SymbolModel defaultSymbolModel = availableSymbols.FirstOrDefault(x => x.Title.EndsWith(ConvertCategoryToString(category), StringComparison.CurrentCultureIgnoreCase));

            List<FamilyModel> items = new List<FamilyModel>();
            var lookupFamilies = categoryJsonModel.Families.ToLookup(x => x.Title);
            var lookupSymbols = availableSymbols.ToLookup(x => x.Title);
            foreach (string title in typeElements)
            {
                FamilyJsonModel jsonFamilyModel = lookupFamilies[title].FirstOrDefault();
                FamilyModel familyItem = new FamilyModel
                {
                    Symbol = lookupSymbols[jsonFamilyModel?.SymbolTitle].FirstOrDefault() ?? defaultSymbolModel,
                    SymbolScale = jsonFamilyModel?.SymbolScale ?? 100,
                    PressureLossValue = jsonFamilyModel?.PressureLossValue ?? 0,
                    Title = title,       
                    KValue = jsonFamilyModel?.KValue ?? 0,
                    RotationDegree = jsonFamilyModel?.RotationDegree ?? 0,
                    LockOnRaiser = jsonFamilyModel?.LockOnRaiser ?? false
                };
                items.Add(familyItem);
            }
            return items.OrderBy(x => x.Title).ToList();
        }

        /// <summary>
        /// Returns one representative type per family. The category's element types are grouped by
        /// family name, groups with a null or empty name are dropped, and the first type in each
        /// group is kept. For example, three types of one family plus two of another give two
        /// results.
        /// </summary>
        private List<ElementType> GetElements(BuiltInCategory categoryName)
        {
            ElementCategoryFilter elementCategoryFilter = new ElementCategoryFilter(categoryName);
            FilteredElementCollector collector = new FilteredElementCollector(_doc);
            collector.WherePasses(elementCategoryFilter);

            IEnumerable<ElementType> elementTypes = collector.WhereElementIsElementType().Cast<ElementType>().ToList();
            IEnumerable<IGrouping<string, ElementType>> groupedTypes = elementTypes.GroupBy(x => x.FamilyName).Where(x => !string.IsNullOrEmpty(x.Key));
            return groupedTypes.Select(x => x.FirstOrDefault()).ToList();
        }

        /// <summary>
        /// Returns each distinct family name among the category's element types. Unlike
        /// GetElements, this method does not filter out empty names.
        /// </summary>
        private List<string> GetElementsForAssignPressureLossValues(BuiltInCategory categoryName)
        {
            ElementCategoryFilter elementCategoryFilter = new ElementCategoryFilter(categoryName);
            FilteredElementCollector collector = new FilteredElementCollector(_doc);
            collector.WherePasses(elementCategoryFilter);

            IEnumerable<ElementType> elementTypes = collector.WhereElementIsElementType().Cast<ElementType>().ToList();
            return elementTypes.Select(x => x.FamilyName).Distinct().ToList();
        }

        /// <summary>
        /// Maps a category to the title suffix used to pick its default symbol. Mechanical
        /// equipment and pipe accessories share one suffix, and categories outside the four listed
        /// cases get an empty string.
        /// </summary>
        private string ConvertCategoryToString(BuiltInCategory category)
        {
            switch (category)
            {
                case BuiltInCategory.OST_DuctTerminal:
                    return FabricationTypes.Elbow;
                case BuiltInCategory.OST_MechanicalEquipment:
                    return FabricationTypes.Valves;
                case BuiltInCategory.OST_DuctAccessory:
                    return FabricationTypes.DuctAccessories;
                case BuiltInCategory.OST_PipeAccessory:
                    return FabricationTypes.Valves;
            }
            return String.Empty;
        }

        /// <summary>
        /// The order of this list sets the order of the pages and categories that are returned.
        /// </summary>
        private void InitListAvailableCategories()
        {
            _availableCategories = new List<BuiltInCategory>
            {
                BuiltInCategory.OST_DuctTerminal,
                BuiltInCategory.OST_MechanicalEquipment,
                BuiltInCategory.OST_DuctAccessory,
                BuiltInCategory.OST_PipeAccessory,
                BuiltInCategory.OST_DuctFitting,
                BuiltInCategory.OST_PlumbingFixtures,
                BuiltInCategory.OST_FabricationDuctwork
            };
        }

        /// <summary>
        /// Overwrites the whole file with the given pages. A category left out of items has no
        /// saved entry afterwards and loads with defaults next time.
        /// </summary>
        public void SavePages(List<CategoryItem> items)
        {
            string json = JsonConvert.SerializeObject(OutputDataFromUi(items));
            File.WriteAllText(GetConfigFilePath(), json);
        }

        private List<CategoryJsonModel> OutputDataFromUi(List<CategoryItem> validCategories)
        {
            return validCategories.Select(x => new CategoryJsonModel
            {
                Category = x.Category,
                Families = x.Families.Select(CreateFamilyJsonModel).ToList()
            }).ToList();       
        }

        /// <summary>
        /// A null scale, K value or loss is written as 0, so a null scale reloads as 0 rather than
        /// the 100 given to families with no saved entry. The symbol is stored by title only and is
        /// resolved again by title on load.
        /// </summary>
        private FamilyJsonModel CreateFamilyJsonModel(FamilyItem x)
        {
            return new FamilyJsonModel
            {
                SymbolTitle = x.Symbol?.Title,
                Title = x.Title,
                SymbolScale = x.SymbolScale ?? 0,
                KValue = x.KValue ?? 0,
                PressureLossValue = x.EquipmentLoses ?? 0,
                RotationDegree = x.RotationDegree,
                LockOnRaiser = x.LockOnRaiser,
            };
        }

        /// <summary>
        /// Reading and saving both use this single path in the application data folder.
        /// </summary>
        private string GetConfigFilePath()
        {
            return Path.Combine(AppResources.GetAppDataFolder(), Constants.PressureLossConfig);
        }

        /// <summary>
        /// Releases the live symbol source.
        /// </summary>
        public void Dispose()
        {
            _customMepCategories?.Dispose();
        }
    }
}
