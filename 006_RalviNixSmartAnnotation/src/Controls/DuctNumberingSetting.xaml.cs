/*
 * Loads and saves the duct numbering settings, which are kept as one JSON string through
 * SettingHelper's auto-tag setting. GetSettingModel first builds a default model that lists every
 * element type in the duct and duct fitting categories. It then overlays the saved prefix, start
 * value, suffix, counter, minimum length and per-type selections on that model. SaveSetting
 * flattens the model through PullData into a NumberingSettingModel, serializes it and writes it
 * inside a transaction. When convertUnits is true, MinLengthToIgnore is converted between feet and
 * the document's length display units in both directions.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.RevitJsonModels;
using RalviNix.SmartAnnotation.Repositories;
using RalviNix.SmartAnnotation.ViewModels;
using ElementCategoryModel = RalviNix.SmartAnnotation.Models.ElementCategoryModel;
using Newtonsoft.Json;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace RalviNix.SmartAnnotation.Controls
{
    public class DuctNumberingSetting
    {
        private readonly Document document;
        public DuctNumberingSetting(Document document)
        {
            this.document = document;
        }

        /// <summary>
        /// Any exception, such as malformed JSON or a saved document with a null Categories list,
        /// is logged, and the caller gets freshly built defaults rather than a partly filled model.
        /// </summary>
        public DuctNumberingSettingModel GetSettingModel(bool convertUnits = false)
        {
            try
            {
                string result = null;
                // The helper is disposed as soon as the string has been read, before the
                // document's element types are queried.
                using (Helpers.SettingHelpers.SettingHelper mainSettingHelper = new Helpers.SettingHelpers.SettingHelper(document))
                {
                    result = mainSettingHelper.GetAutoTagSetting();
                }
                var ductNumberingSettingModel = SetNumberingSettingModel();
                // With nothing saved, the defaults return unconverted. This makes no difference,
                // because their MinLengthToIgnore is 0 and 0 converts to 0.
                if (string.IsNullOrEmpty(result))
                    return ductNumberingSettingModel;
                var settingJson = JsonConvert.DeserializeObject<NumberingSettingModel>(result);
                ductNumberingSettingModel.NumberingPrefix = settingJson.NumberingPrefix;
                ductNumberingSettingModel.NumberingStartWith = settingJson.NumberingStartWith;
                ductNumberingSettingModel.NumberingSuffix = settingJson.NumberingSuffix;
                // To prevent lose last value when user not change any settings
                ductNumberingSettingModel.LastCounterValue = string.IsNullOrEmpty(settingJson.LastCounterValue) ? settingJson.NumberingStartWith : settingJson.LastCounterValue;
                ductNumberingSettingModel.MinLengthToIgnore = settingJson.MinLengthToIgnore;
                foreach (var category in ductNumberingSettingModel.Categories)
                {
                    // Saved categories match on the integer value of the BuiltInCategory. A
                    // category absent from the JSON keeps every type unselected.
                    var savedCategory = settingJson.Categories.FirstOrDefault(x => x.BuiltInCategoryId == (int)category.Category);
                    var savedElementIds = savedCategory?.ElementTypesId;
                    if (savedElementIds == null)
                        continue;

                    foreach (ElementTypeSelect item in category.ElementTypes)
                    {
                        // A type is selected only if its id was saved. Types added to the document
                        // since then stay unselected, and saved ids that no longer exist are
                        // ignored.
                        item.Selected = savedElementIds.Any(x => x == item.Id);
                    }
                }
                if (convertUnits)
                    SetSettingUnitValue(ductNumberingSettingModel);
                return ductNumberingSettingModel;
            }
            catch (Exception ex)
            {
                Log.Warning(ex, nameof(GetSettingModel));
                // Rebuilds the defaults from scratch, so any values already copied into the
                // earlier model are dropped.
                return SetNumberingSettingModel();
            }
        }

        private void SetSettingUnitValue(DuctNumberingSettingModel settings)
        {
            var docunit = document.GetUnits();
            FormatOptions fm = docunit.GetFormatOptions(UnitType.UT_Length);
            // Stored lengths are in feet. For example, a stored 1.5 with millimetre display units
            // becomes 457.2.
            settings.MinLengthToIgnore = UnitUtils.Convert(settings.MinLengthToIgnore, DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES, fm.DisplayUnits);
        }
        private DuctNumberingSettingModel SetNumberingSettingModel()
        {
            // The element types of each category are read from the current document, so the list
            // reflects what is loaded in this project.
            var categories = GetNumberingCategories().Select(x => new ElementCategoryModel(x.ElementCategory, x.Title, x.Class.ToString(), false)).ToList();
            foreach (ElementCategoryModel category in categories)
            {
                var elements = EditFamilyHelpers.GetTypesInCategory(document, new[] { category.Category });
                category.ElementTypes = new BindingList<IElementType>();
                foreach (var element in elements)
                {
                    var elementType = new ElementTypeSelect(element);
                    category.ElementTypes.Add(elementType);
                }
            }
            // LastCounterValue stays null and MinLengthToIgnore stays 0 until saved values
            // overwrite them.
            var ductNumberingSettingModel = new DuctNumberingSettingModel
            {
                Categories = new BindingList<ElementCategoryModel>(categories),
                NumberingPrefix = string.Empty,
                NumberingStartWith = "1",
                NumberingSuffix = string.Empty
            };
            return ductNumberingSettingModel;
        }

        public static List<ElementInfoModel> GetNumberingCategories()
        {
            var selections = new List<BuiltInCategory> { BuiltInCategory.OST_DuctCurves, BuiltInCategory.OST_DuctFitting };
            // Returns the MechanicalElementsList entries whose category is duct curves or duct
            // fittings, in the repository's order.
            return ElementTypeRepository.MechanicalElementsList.Where(x => selections.Contains(x.ElementCategory)).ToList();
        }

        internal void SaveSetting(DuctNumberingSettingModel settings, bool convertUnits = false)
        {
            var settingJson = PullData(settings);
            if (convertUnits)
                SetSettingJsonUnitValue(settingJson);
            var serializeObject = JsonConvert.SerializeObject(settingJson);

            // SetAutoTagSetting writes to the document, so it must run between Start and Commit.
            // If it throws, disposing the uncommitted transaction rolls it back.
            using (Transaction tg = new Transaction(document, "Save All Settings"))
            {
                tg.Start();
                using (Helpers.SettingHelpers.SettingHelper mainSettingHelper = new Helpers.SettingHelpers.SettingHelper(document))
                {
                    mainSettingHelper.SetAutoTagSetting(serializeObject);
                }
                tg.Commit();
            }
        }

        private void SetSettingJsonUnitValue(NumberingSettingModel settings)
        {
            var docunit = document.GetUnits();
            FormatOptions fm = docunit.GetFormatOptions(UnitType.UT_Length);
            // Reverses the load-time conversion, so 457.2 in millimetre display units is stored as
            // 1.5 feet.
            settings.MinLengthToIgnore = UnitUtils.Convert(settings.MinLengthToIgnore, fm.DisplayUnits, DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES);
        }

        private NumberingSettingModel PullData(DuctNumberingSettingModel data)
        {
            return new NumberingSettingModel
            {
                NumberingPrefix = data.NumberingPrefix,
                NumberingStartWith = data.NumberingStartWith,
                NumberingSuffix = data.NumberingSuffix,
                LastCounterValue = data.LastCounterValue,
                Categories = ElementCategoryModel.GetJsonModel(data.Categories),
                MinLengthToIgnore = data.MinLengthToIgnore
            };
        }

        /// <summary>
        /// Bindable view of the settings; most setters raise PropertyChanged so the form refreshes.
        /// </summary>
        public class DuctNumberingSettingModel : INotifyPropertyChanged
        {
            private BindingList<ElementCategoryModel> _categories;

            public BindingList<ElementCategoryModel> Categories
            {
                get => _categories;
                set
                {
                    _categories = value;
                    // The handler is attached without a null check, so assigning null throws here.
                    _categories.ListChanged += Categories_ListChanged;
                }
            }

            private void Categories_ListChanged(object sender, ListChangedEventArgs e)
            {
                // ListChanged fires on add, remove and reset, and on item changes if the items
                // raise PropertyChanged. Each one re-announces the checkbox title.
                OnPropertyChanged("SelectedCategoriesCheckboxTitle");
            }

            private string _numberingPrefix;
            public string NumberingPrefix
            {
                get => _numberingPrefix;
                set
                {
                    _numberingPrefix = value;
                    OnPropertyChanged("NumberingPrefix");
                }
            }
            private string _numberingStartWith;
            public string NumberingStartWith
            {
                get => _numberingStartWith;
                set
                {
                    _numberingStartWith = value;
                    OnPropertyChanged("NumberingStartWith");
                }
            }
            private string _numberingSuffix;
            public string NumberingSuffix
            {
                get => _numberingSuffix;
                set
                {
                    _numberingSuffix = value;
                    OnPropertyChanged("NumberingSuffix");
                }
            }

            private double _minLengthToIgnore;

            public double MinLengthToIgnore
            {
                get => _minLengthToIgnore;
                set
                {
                    _minLengthToIgnore = value;
                    OnPropertyChanged("MinLengthToIgnore");
                }
            }

            private string _lastCounterValue;

            public string LastCounterValue
            {
                get => _lastCounterValue;
                // Unlike the other properties, this setter raises no PropertyChanged, so bound
                // controls are not told when the counter changes.
                set => _lastCounterValue = value;
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected virtual void OnPropertyChanged(string propertyName = null)
            {
                // When nothing has subscribed, the null-conditional call does nothing.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
