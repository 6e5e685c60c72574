/*
 * Edits tag-placement setting templates for a Revit document in a tabbed window. The constructor
 * builds one tab per element category, grouped into mechanical, electrical, piping, general (plus
 * a spot elevation tab) and fabrication tab controls. Each tab header carries a checkbox whose
 * value drives both the tab's selection and whether its content control is enabled. Choosing a
 * template in the combo box pushes its tag settings into every tab. Saving reads the enabled tabs
 * back into a SettingTemplateModel and stores it through the repository. The _changesIsNotSaved
 * flag and the Save button track edits so the user is prompted before switching templates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Commands;
using RalviNix.SmartAnnotation.Controls;
using SettingsTemplate = RalviNix.SmartAnnotation.Repositories.SettingsTemplateRepository;
using RalviNix.SmartAnnotation.ExternalEvents;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Properties;
using RalviNix.SmartAnnotation.Repositories;
using Binding = System.Windows.Data.Binding;

namespace RalviNix.SmartAnnotation.Views
{
    public partial class TagsSettingUI
    {
        /// <summary>
        /// Document given at construction; every repository, service and tab control is built
        /// against it.
        /// </summary>
        private readonly Document _commandDocument;
        /// <summary>
        /// Family types loaded once and shared by the spot elevation tab and the family-avoid
        /// dialog.
        /// </summary>
        private readonly List<ElementCategoryModel> _familyTypesList;
        private readonly SettingsTemplate _settingsTemplate;
        private readonly ExternalEventsToolbox _externalEventsToolbox;
        /// <summary>
        /// Set by TabPropertyChanged and cleared after a save, a combo reload or a template load;
        /// CheckChanges reads it to decide whether to prompt.
        /// </summary>
        private bool _changesIsNotSaved;
        /// <summary>
        /// Last template picked in the combo box; its FamiliesToAvoid and spot elevation model feed
        /// later saves and loads. It is null until the first selection, so the family-types button
        /// does nothing before then.
        /// </summary>
        private SettingTemplateModel _currentSettingTheme;
        private List<SettingTemplateModel> _listSettingTemplateModels = null;
        /// <summary>
        /// Created by CreateSpotElevationTab during AddMEPTabs. GetSettingTemplate reads it on
        /// every save or export, so the tabs must be built first.
        /// </summary>
        private SpotElevationSetting _spotElevationSetting;
        private readonly IList<ElementCategoryModel> _mepCategories;
        private readonly IList<ViewModels.FabricationServiceViewModel> _fabricationServices;
        private readonly Services.UnitConvertService _unitConvertService;

        /// <summary>
        /// The order matters: named controls exist only after InitializeComponent, and the category
        /// data and services must be loaded before AddMEPTabs, because CreateTabItemHeader reads
        /// them.
        /// </summary>
        public TagsSettingUI(Document document, ExternalEventsToolbox eventsToolbox = null)
        {
            InitializeComponent();
            _commandDocument = document;
            _externalEventsToolbox = eventsToolbox;
            _settingsTemplate = new SettingsTemplate(document);
            var familyTypeSettings = new FamilyTypeSettings(document);
            _familyTypesList = familyTypeSettings.GetFamilyTypes();
            _mepCategories = _settingsTemplate.GetMepCategories();
            _fabricationServices = new Services.FabricationServiceFilterService(document).GetFabricationServices();
            _unitConvertService = new Services.UnitConvertService(document);
            // Subscribes to an application-wide static event; TagsSettingUI_OnClosing removes the
            // handler again.
            SmartAnnotationApplication.OnFiltersChanged += ReloadDataAllTabs;
            AddMEPTabs();
            // Selecting an item raises SelectionChanged, which fills the tabs, so the tabs are
            // added first. The handler enables Save, so the next two lines reset it to a clean
            // state.
            ReloadComboBoxSettings();
            BtnSave.IsEnabled = false;
            _changesIsNotSaved = false;
        }

        private void ReloadComboBoxSettings()
        {
            // The list includes the built-in default entry whose name is the SettingTemplateMsg
            // resource.
            _listSettingTemplateModels = _settingsTemplate.GetSettingTemplatesIncludeDefaultTemplate();
            ComboBoxSettingTemplate.ItemsSource = _listSettingTemplateModels;
            // A template marked IsDefault is selected by setting Text, which matches by name;
            // without one the first item is selected.
            var defaultSetting = _listSettingTemplateModels.FirstOrDefault(x => x.IsDefault);
            if (defaultSetting == null)
            {
                ComboBoxSettingTemplate.SelectedIndex = 0;
            }
            else
            {
                ComboBoxSettingTemplate.Text = defaultSetting.Name;
            }
            _changesIsNotSaved = false;
        }

        #region MEP Tags init
        private void AddMEPTabs()
        {
            // All five groups come from one list filtered by Class, and tabs appear in list order.
            foreach (var mechanicalTabModel in ElementTypeRepository.MechanicalElementsList.Where(x => x.Class == ElementCategoryClass.Mechanical))
            {
                var tabHeader = CreateTabItemHeader(mechanicalTabModel);
                MechanicalTagsTabControl.Items.Insert(MechanicalTagsTabControl.Items.Count, tabHeader);
                MechanicalTagsTabControl.SelectionChanged += TabControlSelectionChanged;
            }

            foreach (var electricalTabModel in ElementTypeRepository.MechanicalElementsList.Where(x => x.Class == ElementCategoryClass.Electrical))
            {
                var tabHeader = CreateTabItemHeader(electricalTabModel);
                ElectricalTagsTabControl.Items.Insert(ElectricalTagsTabControl.Items.Count, tabHeader);
                ElectricalTagsTabControl.SelectionChanged += TabControlSelectionChanged;
            }

            foreach (var pipingTabModel in ElementTypeRepository.MechanicalElementsList.Where(x => x.Class == ElementCategoryClass.Piping))
            {
                var tabHeader = CreateTabItemHeader(pipingTabModel);
                PipingTagsTabControl.Items.Insert(PipingTagsTabControl.Items.Count, tabHeader);
                PipingTagsTabControl.SelectionChanged += TabControlSelectionChanged;
            }
            
            foreach (var generalTabModel in ElementTypeRepository.MechanicalElementsList.Where(x => x.Class == ElementCategoryClass.General))
            {
                var tabHeader = CreateTabItemHeader(generalTabModel);
                GeneralTagsTabControl.Items.Insert(GeneralTagsTabControl.Items.Count, tabHeader);
                GeneralTagsTabControl.SelectionChanged += TabControlSelectionChanged;
            }

            // The spot elevation tab goes last in the general group. Its content is not a
            // TagPositionControl, so AllTabControls, CheckTagsError and CollectTagPositions skip
            // it.
            var spotElevationHeader = CreateSpotElevationTab();
            GeneralTagsTabControl.Items.Insert(GeneralTagsTabControl.Items.Count, spotElevationHeader);

            foreach (var fabricationTabModel in ElementTypeRepository.MechanicalElementsList.Where(x => x.Class == ElementCategoryClass.FabricationPart))
            {
                var tabHeader = CreateTabItemHeader(fabricationTabModel);
                FabricationTagsTabControl.Items.Insert(FabricationTagsTabControl.Items.Count, tabHeader);
                FabricationTagsTabControl.SelectionChanged += TabControlSelectionChanged;
            }
        }

        /// <summary>
        /// Selecting a tab ticks its header checkbox. Through the binding from CreateTabItemHeader,
        /// this enables the tab's control, so a visited tab becomes part of the saved settings.
        /// </summary>
        private void TabControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(!(sender is TabControl tabControl) || !(tabControl.SelectedItem is TabItem selectedTabItem))
                return;
            var tagPositionControl = selectedTabItem.Content as TagPositionControl;
            tagPositionControl?.ClearSelection();
            SetTabItemChecked(selectedTabItem, true);
        }
        
        /// <summary>
        /// Looks up the non-linked MEP category entry for this element category. If there is none,
        /// it builds a fallback model from the category's name and title with the flag set to
        /// false.
        /// </summary>
        private TabItem CreateTabItemHeader(ElementInfoModel categoryModel)
        {
            var tagPositionControl = new TagPositionControl(new Autodesk.Revit.UI.UIDocument(_commandDocument), categoryModel,
                _mepCategories.FirstOrDefault(c => c.Category == categoryModel.ElementCategory && !c.Link)
                ?? new ElementCategoryModel(categoryModel.ElementCategory, categoryModel.ElementCategory.ToString(), categoryModel.Title, false),
                _unitConvertService, _fabricationServices);
            // The checkbox must be the first child of the header panel, because SetTabItemChecked
            // reads Children[0].
            var checkBox = new CheckBox
            {
                Content = string.Empty,
                Width = 20
            };
            var tab = new TextBlock
            {
                Text = categoryModel.Title,
                Width = 130
            };
            var stackPanel = new StackPanel
            {
                Orientation = Orientation.Horizontal
            };
            stackPanel.Children.Add(checkBox);
            stackPanel.Children.Add(tab);
            var tabHeader = new TabItem()
            {
                Header = stackPanel,
                Content = tagPositionControl
            };
            // One binding from the checkbox's IsChecked drives two targets: the tab's IsSelected
            // and the control's IsEnabled. An unchecked tab's control is disabled and left out of
            // CollectTagPositions.
            var bindExp = new Binding(nameof(checkBox.IsChecked))
            {
                Source = checkBox,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            tabHeader.SetBinding(TabItem.IsSelectedProperty, bindExp);
            tagPositionControl.SetBinding(IsEnabledProperty, bindExp);
            // Any property change inside the control marks the template as unsaved.
            tagPositionControl.PropertyChanged += TabPropertyChanged;
            return tabHeader;
        }

        /// <summary>
        /// Builds the same header layout as category tabs, keeping the control in
        /// _spotElevationSetting so saves and loads can reach it directly.
        /// </summary>
        private TabItem CreateSpotElevationTab()
        {
            _spotElevationSetting = new SpotElevationSetting(_commandDocument, _familyTypesList);
            var checkBox = new CheckBox
            {
                Content = string.Empty,
                Width = 20
            };
            var tab = new TextBlock
            {
                Text = "Spot Elevation",
                Width = 130
            };
            var stackPanel = new StackPanel
            {
                Orientation = Orientation.Horizontal
            };
            stackPanel.Children.Add(checkBox);
            stackPanel.Children.Add(tab);
            var tabHeader = new TabItem
            {
                Header = stackPanel,
                Content = _spotElevationSetting
            };
            var bindExp = new Binding(nameof(checkBox.IsChecked))
            {
                Source = checkBox,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            tabHeader.SetBinding(TabItem.IsSelectedProperty, bindExp);
            _spotElevationSetting.SetBinding(IsEnabledProperty, bindExp);
            _spotElevationSetting.PropertyChanged += TabPropertyChanged;
            return tabHeader;
        }

        /// <summary>
        /// The event args are ignored; BtnSelectFamilyTypes_OnClick calls this with null to mark an
        /// edit.
        /// </summary>
        private void TabPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            BtnSave.IsEnabled = true;
            _changesIsNotSaved = true;
        }
        #endregion
        #region Event Handlers
        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Forwards key presses to the selected tab of the first visible group, checked in the
        /// listed order. If that tab holds the spot elevation control, nothing is forwarded.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            TabItem selectedTab = null;
            
            if (MechanicalTagsTabControl.IsVisible)
                selectedTab = MechanicalTagsTabControl.SelectedItem as TabItem;
            else if (ElectricalTagsTabControl.IsVisible) 
                selectedTab = ElectricalTagsTabControl.SelectedItem as TabItem;
            else if (PipingTagsTabControl.IsVisible) 
                selectedTab = PipingTagsTabControl.SelectedItem as TabItem;
            else if (GeneralTagsTabControl.IsVisible) 
                selectedTab = GeneralTagsTabControl.SelectedItem as TabItem;
            else if (FabricationTagsTabControl.IsVisible) 
                selectedTab = FabricationTagsTabControl.SelectedItem as TabItem;

            var currentUi = selectedTab?.Content as TagPositionControl;
            currentUi?.Window_KeyDown(sender, e);
        }

        /// <summary>
        /// Returns true when a collision was found and reported, which callers treat as a reason to
        /// abort.
        /// </summary>
        private bool CheckTagsListsCollision()
        {
            var hasCollision = CheckTagsError();
            if (hasCollision)
            {
                MessageBox.Show(Properties.Resources.TagsCollisionMessage, 
                    Properties.Resources.TagsCollisionTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Lazy iterator over every tab in the five groups; it yields only TagPositionControl
        /// content.
        /// </summary>
        private IEnumerable<TagPositionControl> AllTabControls()
        {
            var tabControls = new List<TabControl>
            {
                MechanicalTagsTabControl,
                ElectricalTagsTabControl,
                PipingTagsTabControl,
                GeneralTagsTabControl,
                FabricationTagsTabControl
            };
            foreach (var tabcontrol in tabControls)
            {
                foreach (TabItem tabItem in tabcontrol.Items)
                {
                    if (tabItem?.Content is TagPositionControl tagCategoryTagTypeControl)
                        yield return tagCategoryTagTypeControl;
                }
            }
        }
        /// <summary>
        /// Stops at the first control that reports an error and selects its tab, so the message box
        /// leaves the user looking at the problem.
        /// </summary>
        private bool CheckTagsError()
        {
            var tabControls = new List<TabControl>
            {
                MechanicalTagsTabControl,
                ElectricalTagsTabControl,
                PipingTagsTabControl,
                GeneralTagsTabControl,
                FabricationTagsTabControl
            };
            foreach (var tabcontrol in tabControls)
            {
                foreach (TabItem tabItem in tabcontrol.Items)
                {
                    if (!(tabItem?.Content is TagPositionControl tagCategoryTagTypeControl))
                    {
                        continue;
                    }
                    var hasCollision = tagCategoryTagTypeControl.CheckTagsError();
                    if (hasCollision)
                    {
                        tabItem.IsSelected = true;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Only enabled controls count, which means tabs whose header checkbox is ticked.
        /// </summary>
        private List<TagSettingModel> CollectTagPositions()
        {
            var tagPositions = new List<TagSettingModel>();

            var tabsIsEnabled = AllTabControls().Where(tab => tab.IsEnabled);
            foreach (var tab in tabsIsEnabled)
            {
                tagPositions.AddRange(tab.GetTagSettings().TagSettings);
            }
            return tagPositions;
        }

        /// <summary>
        /// OK closes the window only when the save went through.
        /// </summary>
        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            if (!SaveSettings()) return;
            Close();
        }

        /// <summary>
        /// After a successful save, Save stays disabled until the next edit or template load.
        /// </summary>
        private void BtnSave_OnClick(object sender, RoutedEventArgs e)
        {
            if (!SaveSettings()) return;
            BtnSave.IsEnabled = false;
        }

        /// <summary>
        /// GetTemplateName falls back to the placeholder name when nothing is selected, which sends
        /// SaveSettingTheme down the ask-for-a-name path.
        /// </summary>
        private bool SaveSettings()
        {
            var templateName = GetTemplateName();
            if (!SaveSettingTheme(templateName)) return false;
            _changesIsNotSaved = false;
            return true;
        }

        /// <summary>
        /// Saving under the placeholder name asks for a new name, stores the template, makes it the
        /// default and reloads the combo. Cancelling the name dialog aborts with false. Any other
        /// name overwrites that template and marks it default.
        /// </summary>
        private bool SaveSettingTheme(string templateName)
        {
            if (CheckTagsListsCollision()) return false;
            var saveSettingTheme = GetSettingTemplate(templateName);
            if (templateName == Properties.Resources.SettingTemplateMsg)
            {
                var saveSettingTemplateWindow = new SettingTemplateName();
                var dialogResult = saveSettingTemplateWindow.ShowDialog();
                if (dialogResult == false) return false;
                saveSettingTheme.Name = saveSettingTemplateWindow.FileName;
                _settingsTemplate.SetToStorage(saveSettingTheme);
                _settingsTemplate.SetDefaultSettingTemplate(saveSettingTheme.Name);
                _changesIsNotSaved = false;
                ReloadComboBoxSettings();
            }
            else
            {
                _settingsTemplate.SetToStorage(saveSettingTheme);
                _settingsTemplate.SetDefaultSettingTemplate(saveSettingTheme.Name);
            }
            return true;
        }

        /// <summary>
        /// Returns the selected template's name, or the placeholder name when the selection is
        /// empty or not a SettingTemplateModel.
        /// </summary>
        private string GetTemplateName()
        {
            var saveSettingTheme = ComboBoxSettingTemplate.SelectedItem as SettingTemplateModel;
            return saveSettingTheme?.Name ?? Properties.Resources.SettingTemplateMsg;
        }

        /// <summary>
        /// Returns true when the combo switch may go ahead. There is no prompt if nothing is
        /// unsaved or no item was deselected.
        /// </summary>
        private bool CheckChanges(SelectionChangedEventArgs e)
        {
            if(!_changesIsNotSaved|| e.RemovedItems.Count <= 0)
                return true;
            
            var previousSelectedItem = e.RemovedItems[0] as SettingTemplateModel;
            if (previousSelectedItem == null)
                return true;
            var messageText = string.Format(Properties.Resources.SaveSettingTemplateMessage, previousSelectedItem.Name);
            var result = MessageBox.Show(messageText, Properties.Resources.SaveSettingTemplateCaption, MessageBoxButton.YesNo);
            // Any answer other than No clears the flag and lets the switch go ahead. No puts the
            // previous item back and blocks the load.
            if (result != MessageBoxResult.No)
            {
                _changesIsNotSaved = false;
                return true;
            }
            // The handler is detached while the old item is restored, so the restore does not
            // re-enter this method.
            ComboBoxSettingTemplate.SelectionChanged -= TypeComboBoxSelectionChanged;
            ComboBoxSettingTemplate.SelectedItem = e.RemovedItems[0];
            ComboBoxSettingTemplate.SelectionChanged += TypeComboBoxSelectionChanged;
            return false;
        }

        /// <summary>
        /// Loads the chosen template into every tab. Each category control gets the settings whose
        /// ElementCategory text equals its category's ToString(). Its header is ticked only when at
        /// least one matches, and through the binding that also enables the control.
        /// </summary>
        private void TypeComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!CheckChanges(e)) return;
            if (e.AddedItems.Count <= 0)
                return;
            _currentSettingTheme = e.AddedItems[0] as SettingTemplateModel;
            // A null selection yields an empty list, so every category tab is cleared and
            // unchecked.
            var settingThemeModel = (_currentSettingTheme == null ? null : _settingsTemplate.CreateNewSettingTemplateViewModel(_currentSettingTheme.Name,
                _currentSettingTheme.Type, _currentSettingTheme.TagSettings))?.TagSettings ?? new List<ViewModels.TagPropertiesViewModel>();
            // MEPTabControl holds the five group tab controls as tab contents; other root tabs are
            // skipped.
            foreach (TabItem rootTabItem in MEPTabControl.Items)
            {
                if (!(rootTabItem?.Content is TabControl mepTabControl))
                    continue;
                foreach (TabItem tabItem in mepTabControl.Items)
                {
                    switch (tabItem?.Content)
                    {
                        case TagPositionControl tagCategoryTagTypeControl:
                            // Settings are matched to a tab by comparing their category name with
                            // the control's category as text.
                            var tagSymbols = settingThemeModel.Where(x => x.ElementCategory == tagCategoryTagTypeControl.ElementInfo.ElementCategory.ToString()).ToList();
                            SetTabItemChecked(tabItem, tagSymbols.Any());
                            tagCategoryTagTypeControl.SetPreviousSelectTags(tagSymbols, null);
                            break;
                        case SpotElevationSetting spotElevationControl:
                            // A template without a spot elevation model loads an empty one. The
                            // tab is ticked only if that model ContainsValue.
                            var spotElevationSettingModel = _currentSettingTheme?.SpotElevationSettingModel ?? new RalviNix.SmartAnnotation.ViewModels.SpotElevationSettingModel();
                            spotElevationControl.LoadSetting(spotElevationSettingModel);
                            SetTabItemChecked(tabItem, spotElevationSettingModel.ContainsValue);
                            break;
                    }
                }
            }
            // A fresh load counts as clean. Save is still enabled so the loaded template can be
            // written back. Delete is disabled for the placeholder entry.
            _changesIsNotSaved = false;
            BtnSave.IsEnabled = true;
            BtnDelete.IsEnabled = _currentSettingTheme?.Name != Properties.Resources.SettingTemplateMsg;
        }

        /// <summary>
        /// Relies on the header layout from CreateTabItemHeader, where the checkbox is child 0.
        /// Other headers are left unchanged.
        /// </summary>
        private void SetTabItemChecked(TabItem tabItem, bool isChecked)
        {
            var stackPanel = tabItem?.Header as StackPanel;
            if (stackPanel?.Children[0] is CheckBox checkBox)
                checkBox.IsChecked = isChecked;
        }

        /// <summary>
        /// Imports a .config file and reloads the combo only when the repository reports that
        /// something changed.
        /// </summary>
        private void ImportTemplateButtonClicked(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new Microsoft.Win32.OpenFileDialog { Filter = "Config File (*.config)|*.config" };
            if (openFileDialog.ShowDialog() != true) return;
            var isUpdate = _settingsTemplate.ImportNewTemplate(openFileDialog.FileName);
            if (isUpdate) ReloadComboBoxSettings();
        }

        /// <summary>
        /// Always passes the placeholder name, so the current tab state is saved as a new template
        /// under a name the user enters.
        /// </summary>
        private void NewTemplateButtonClicked(object sender, RoutedEventArgs e)
        {
            var defaultName = Properties.Resources.SettingTemplateMsg;
            if (!SaveSettingTheme(defaultName)) return;
            BtnSave.IsEnabled = false;
        }

        /// <summary>
        /// Exports the current tab state under the selected name, after the same collision check as
        /// saving.
        /// </summary>
        private void BtnExport_OnClick(object sender, RoutedEventArgs e)
        {
            if (CheckTagsListsCollision())
                return;
            var templateName = GetTemplateName();
            var saveSettingTheme = GetSettingTemplate(templateName);
            _settingsTemplate.ExportSetting(saveSettingTheme);
        }

        /// <summary>
        /// Builds a snapshot from the enabled tabs and the spot elevation control. FamiliesToAvoid
        /// is carried over from the current template, or is empty when there is none.
        /// </summary>
        SettingTemplateModel GetSettingTemplate(string name)
        {
            var tagPositions = CollectTagPositions();
            return new SettingTemplateModel
            {
                TagSettings = tagPositions,
                Name = name,
                FamiliesToAvoid = _currentSettingTheme?.FamiliesToAvoid ?? new List<Models.SettingTemplate.FamilyTypeSelectModel>(),
                SpotElevationSetting = _spotElevationSetting.SaveSetting()
            };
        }

        /// <summary>
        /// After confirming, deletes the selected template and reloads the combo. If the reload
        /// selects a real template, the current tab state is saved into it, and that also makes it
        /// the default.
        /// </summary>
        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            var selectedSettingTemplateName = GetTemplateName();
            var messageText = string.Format(Properties.Resources.DeleteSettingTemplateMessage, selectedSettingTemplateName);
            var result = MessageBox.Show(messageText, Properties.Resources.DeleteSettingTemplateCaption, MessageBoxButton.OKCancel);
            if (result != MessageBoxResult.OK) return;
            _settingsTemplate.DeleteSetting(selectedSettingTemplateName);
            ReloadComboBoxSettings();
            if(GetTemplateName() != Properties.Resources.SettingTemplateMsg)
            {
                SaveSettings();
            }
        }

        /// <summary>
        /// Loads an empty tag list into the placeholder entry, giving a blank template.
        /// </summary>
        private void BtnNew_OnClick(object sender, RoutedEventArgs e)
        {
            LoadDefaultTemplate(new List<TagPosition>());
        }

        /// <summary>
        /// Builds the placeholder template from the tags already placed in the active view.
        /// </summary>
        public void BtnGenerate_OnClick(object sender, RoutedEventArgs e)
        {
            var tagPositions = GetTagsPositionFromCurrentView();
            LoadDefaultTemplate(tagPositions);
        }

        /// <summary>
        /// Rebuilds tag settings from tags in the view. Suppose two tags of tag type 501 sit on
        /// hosts of family F in one category. This yields one TagPosition with TagId 501 and that
        /// category's id. Its ElementTypes holds the ids of every element type in the document
        /// whose FamilyName is F.
        /// </summary>
        private List<TagPosition> GetTagsPositionFromCurrentView()
        {
            // A dependent view has a primary view id above zero, and then its primary view is
            // searched instead.
            var currentViewId = _commandDocument.ActiveView.GetPrimaryViewId().IntegerValue > 0
                ? _commandDocument.ActiveView.GetPrimaryViewId()
                : _commandDocument.ActiveView.Id;
            #region Collect Tags from current view
            var allElemIds = new List<BuiltInCategory>(ElementTypeRepository.GetTagsCategories());

            var multiCategoryFilter = new ElementMulticategoryFilter(allElemIds);
            var independentTagsCollection = from element in new FilteredElementCollector(_commandDocument,
                        currentViewId).WherePasses(multiCategoryFilter)
                    .WhereElementIsNotElementType()
                    .OfClass(typeof(IndependentTag))
                where element.OwnerViewId == currentViewId
                select element as IndependentTag;
            // Groups the view's tags by the id of the local element they tag.
            var independentTagsByHost = independentTagsCollection.ToLookup(x => x.TaggedLocalElementId);
            #endregion
            #region Collect default settings
            // Every element category starts with an empty set of tag type ids, so categories with
            // no tags still get a key.
            var settings = new Dictionary<BuiltInCategory, HashSet<int>>();
            foreach (var elementBuiltInCategory in ElementTypeRepository.GetElementsCategories())
            {
                settings.Add(elementBuiltInCategory, new HashSet<int>());
            }
            var typeFromTagSettings = new Dictionary<int, HashSet<string>>();
            foreach (var independentTags in independentTagsByHost)
            {
                var element = _commandDocument.GetElement(independentTags.Key);
                if (element == null)
                    continue;
                var elementCategory = (BuiltInCategory)element.Category.Id.IntegerValue;
                // Tag type ids are deduplicated, and zero or negative ids are dropped.
                var tagIds = independentTags.Select(x => x.GetTypeId()?.IntegerValue ?? 0).Distinct().ToList();
                tagIds = tagIds.Where(t => t > 0).ToList();
                foreach (var tagId in tagIds)
                {
                    settings[elementCategory].Add(tagId);
                    // Records, for each tag type, the family names of the host types it was found
                    // on.
                    if (!typeFromTagSettings.ContainsKey(tagId))
                    {
                        typeFromTagSettings.Add(tagId, new HashSet<string>());
                    }
                    var types = element.GetTypeId();
                    if (types != null)
                    {
                        var type = _commandDocument.GetElement(types) as ElementType;
                        typeFromTagSettings[tagId].Add(type?.FamilyName);
                    }
                }
            }
            #endregion
            #region Build Tags
            // Every element type in the document, grouped by family name; a name with no types
            // yields an empty group.
            var allTypesFromTags =
                new FilteredElementCollector(_commandDocument).WhereElementIsElementType().Cast<ElementType>().ToLookup(
                    x => x.FamilyName);
            var settingsTheme = new List<TagPosition>();
            foreach (var settingPair in settings)
            {
                var binInCategory = settingPair.Key;
                foreach (var tagPairValue in settingPair.Value)
                {
                    var newTagCategoryTagTypeTabItem = new TagPosition
                    {
                        TagId = tagPairValue,
                        ElementCategoryId = (int)binInCategory,
                        RemoveTagOptions = RemoveNullTagOption.RemoveNullTags
                    };
                    if (typeFromTagSettings.ContainsKey(tagPairValue))
                    {
                        var types = typeFromTagSettings[tagPairValue];
                        var typeIds = types.SelectMany(t => allTypesFromTags[t].Select(x => x.Id?.IntegerValue));
                        newTagCategoryTagTypeTabItem.ElementTypes = typeIds.Where(t => t.HasValue).Cast<int>().ToList();
                    }
                    settingsTheme.Add(newTagCategoryTagTypeTabItem);
                }
            }
            #endregion
            return settingsTheme;
        }

        /// <summary>
        /// Finds the placeholder entry in the combo source and replaces its tag settings and
        /// symbols with a model built from the given positions.
        /// </summary>
        private void LoadDefaultTemplate(List<TagPosition> currentViewSettingsTheme)
        {
            var defaultSettingTemplateModel =  
                ComboBoxSettingTemplate.ItemsSource.Cast<SettingTemplateModel>().FirstOrDefault(x => x.Name == Properties.Resources.SettingTemplateMsg);
            var newDefaultSettingTemplateModel = _settingsTemplate.CreateNewSettingTemplateModel(
                Properties.Resources.SettingTemplateMsg, SettingTemplateType.Model, SettingTemplateModel.InstanceDefaultModel(currentViewSettingsTheme).TagSettings);
            defaultSettingTemplateModel.TagSettings = newDefaultSettingTemplateModel.TagSettings;
            defaultSettingTemplateModel.TagSymbols = newDefaultSettingTemplateModel.TagSymbols;
            // Clearing Text first makes the reselect raise SelectionChanged even when the
            // placeholder is already selected, so the tabs refill.
            ComboBoxSettingTemplate.Text = string.Empty;
            ComboBoxSettingTemplate.Text = Properties.Resources.SettingTemplateMsg;
        }

        /// <summary>
        /// Opens the family-avoid dialog for the current template. A false result aborts. Otherwise
        /// the chosen list replaces FamiliesToAvoid and the template is marked unsaved.
        /// </summary>
        private void BtnSelectFamilyTypes_OnClick(object sender, RoutedEventArgs e)
        {
            if (_currentSettingTheme == null)
                return;
            var currentMaskFamilyTypes = _currentSettingTheme.FamiliesToAvoid ?? new List<Models.SettingTemplate.FamilyTypeSelectModel>();
            var arrangerSetting = new ArrangerSetting(_commandDocument, _familyTypesList, currentMaskFamilyTypes);
            var dialogResult = arrangerSetting.ShowDialog();
            if (dialogResult == false)
                return;
            _currentSettingTheme.FamiliesToAvoid = arrangerSetting.GetSelecetdFamilyTypesList();
            TabPropertyChanged(this, null);
        }

        /// <summary>
        /// Removes the static event handler and clears the window reference held by
        /// EquipmentTagSettingsCommand.
        /// </summary>
        private void TagsSettingUI_OnClosing(object sender, CancelEventArgs e)
        {
            SmartAnnotationApplication.OnFiltersChanged -= ReloadDataAllTabs;
            EquipmentTagSettingsCommand.TagsSettingView = null;
        }

        /// <summary>
        /// When filters change, each category control reloads its filters; the spot elevation tab
        /// is not included.
        /// </summary>
        private void ReloadDataAllTabs(object sender, EventArgs e)
        {
            foreach (var tabControls in AllTabControls())
            {
                tabControls.ReloadFilters();
            }
        }
        #endregion

        /// <summary>
        /// Brings the window back from hidden or minimized state by showing it and restoring its
        /// normal size.
        /// </summary>
        public void Restore()
        {
            Show();
            WindowState = WindowState.Normal;
            SystemCommands.RestoreWindow(this);
        }
    }
}
