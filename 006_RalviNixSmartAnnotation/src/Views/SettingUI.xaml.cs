/*
 * Hosts a modal Revit window where annotation setting templates are picked, edited, validated,
 * saved, imported, exported and deleted. On load it publishes itself through the static
 * CurrentInstance and runs Init through the background event handler, which fills the element type
 * cache, builds the tag and dimension category trees and then loads the stored templates into the
 * combo box. Choosing a template puts it into DataContext and into each per-category tag editor;
 * saving runs ValidateSettingTemplate, then GenerateSettingTemplate, then the repository. Tree
 * items carry shared state: their Tag holds a CategorySettingControl or a category value, and
 * their font weight and foreground mark which categories hold settings or errors. Most handlers
 * run inside ExecuteAndCatchException, so exceptions go to the issue handler instead of escaping.
 */
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Net.Mail;
using System.Windows;
using Visibility = System.Windows.Visibility;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Threading.Tasks;
using ModernWpf.Controls;
using System.Windows.Data;
using RalviNix.SmartAnnotation.Exceptions.SettingErrors;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Filters;
using RalviNix.SmartAnnotation.Managers;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.ProgressHandler;
using RalviNix.SmartAnnotation.Repositories;
using RalviNix.SmartAnnotation.Services;
using RalviNix.SmartAnnotation.ViewModels;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.ExternalEvents;
using RalviNix.SmartAnnotation.Properties;
using Autodesk.Revit.UI.Selection;
using Binding = System.Windows.Data.Binding;
using TagPropertiesViewModel = RalviNix.SmartAnnotation.ViewModels.TagPropertiesViewModel;
using TextBox = System.Windows.Controls.TextBox;

namespace RalviNix.SmartAnnotation.Views
{
    public partial class SettingUI : BaseModalView
    {
        /// <summary>
        /// Static lock object shared by every SettingUI, guarding each read and write of
        /// _currentInstance.
        /// </summary>
        private static object _lock = new object();
        private static SettingUI _currentInstance;
        /// <summary>
        /// The window that is currently open. SettingUI_OnLoaded sets it and SettingUI_Closed
        /// clears it. Assigning a non-null window also forces its Width and MinWidth to 1550 while
        /// the lock is held.
        /// </summary>
        public static SettingUI CurrentInstance
        {
            get
            {
                lock (_lock)
                {
                    return _currentInstance;
                }
            }
            set
            {
                lock (_lock)
                {
                    _currentInstance = value;
                    // Clearing the instance returns early because there is no window to size.
                    if (_currentInstance == null) return;
                    _currentInstance.Width = 1550;
                    _currentInstance.MinWidth = 1550;
                }
            }
        }


        private readonly Document _document;
        private readonly UIDocument _uiDocument;
        private readonly ISettingsTemplateRepository _settingTemplateRepository;
        private readonly IBackgroundEventHandler _backgroundEventHandler;
        private readonly IMessageBoxService _messageBoxService;
        private readonly UnitConvertService _unitConvertService;
        private readonly IActionProgressHandler _progressHandler;
        private readonly IIssueHandler _issueHandler;
        /// <summary>
        /// True only while the window is loaded and visible. WindowStateChangeRequested checks it
        /// so that requests arriving after close or hide are ignored.
        /// </summary>
        public bool IsValid => IsLoaded && IsVisible;
        /// <summary>
        /// The entry of _settingTemplates that matches the combo box choice. It is recomputed by
        /// LoadSettingsTemplates and by every accepted selection change.
        /// </summary>
        private SettingTemplateViewModel _activeSettingTemplate;
        /// <summary>
        /// Cached template view models from the repository, including the default template.
        /// ReloadSettingTemplate replaces single entries in place, and LoadIntoSessionTemplate
        /// expects an entry named "&lt;untitled template&gt;" among them.
        /// </summary>
        private List<SettingTemplateViewModel> _settingTemplates;
        /// <summary>
        /// Set only by the Cancel button. It makes TagsSettingUI_OnClosing skip the unsaved-changes
        /// prompt.
        /// </summary>
        private bool _isCanceled = false;
        /// <summary>
        /// Guards Init so that the trees and templates are built only once per window.
        /// </summary>
        private bool _isInited = false;
        /// <summary>
        /// Set by SetActiveTemplate. It makes Init run one validation pass after loading and is
        /// then cleared.
        /// </summary>
        private bool _loadFromCommand = false;
        /// <summary>
        /// Category groups read from the repository during Init. InitializeTagsSettingsControls
        /// turns each group into tree entries, so it must be filled before that call.
        /// </summary>
        private IList<ElementCategoryModel> _elementGroups;
        /// <summary>
        /// Fabrication services read once in the constructor and handed to every TagPositionControl
        /// that is created.
        /// </summary>
        private IList<FabricationServiceViewModel> _fabricationServices;

        /// <summary>
        /// Omitted repository, message box and progress handler arguments fall back to concrete
        /// implementations bound to this document. The base class receives the Revit main window
        /// handle. The trees are not built here; that waits for Init.
        /// </summary>
        public SettingUI(
            UIDocument uiDocument,
            IIssueHandler issueHandler,
            IBackgroundEventHandler backgroundEventHandler,
            ISettingsTemplateRepository settingsTemplateRepository = null,
            IMessageBoxService messageBoxService = null,
            IActionProgressHandler progressHandler = null)
            : base(uiDocument.Application.MainWindowHandle)
        {
            // Must run first, because the lines below use named XAML controls such as
            // LeaderSizeControl, InitProgress and TextBlockProgress.
            InitializeComponent();

            _uiDocument = uiDocument;
            _document = uiDocument.Document;
            _issueHandler = issueHandler;
            _messageBoxService = messageBoxService ?? new MessageBoxService();
            _backgroundEventHandler = backgroundEventHandler;

            _settingTemplateRepository = settingsTemplateRepository ?? new SettingsTemplateRepository(_document);
            // The default progress handler reports through this window's Dispatcher into the
            // InitProgress bar and the TextBlockProgress text.
            _progressHandler = progressHandler ?? new ProgressBarActionHandler(Dispatcher, InitProgress, TextBlockProgress);
            _unitConvertService = new UnitConvertService(_document);
            // The leader size control is given the document's unit conversion service for its
            // bindings.
            LeaderSizeControl.SetBindings(_unitConvertService);
            _fabricationServices = new  FabricationServiceFilterService(_document).GetFabricationServices();
        }
        /// <summary>
        /// The SelectionChanged handler is detached while ItemsSource and the selection are
        /// replaced. This stops the programmatic change from triggering the unsaved-changes check
        /// and a second load. The template is loaded explicitly instead, and then the handler is
        /// reattached.
        /// </summary>
        private void LoadSettingsTemplates()
        {
            ComboBoxSettingTemplate.SelectionChanged -= ComboBoxSettingTemplate_OnSelectionChanged;
            _settingTemplates = _settingTemplateRepository.GetSettingTemplateViewModelsIncludeDefaultTemplate();
            ComboBoxSettingTemplate.ItemsSource = _settingTemplates;
            // OrderByDescending on IsDefault moves flagged templates to the front, and the sort is
            // stable, so FirstOrDefault returns the flagged default or else the first template. It
            // is null only for an empty list, in which case index 0 is selected.
            var defaultTemplate = _settingTemplates.OrderByDescending(t => t.IsDefault).FirstOrDefault();
            if (defaultTemplate == null) ComboBoxSettingTemplate.SelectedIndex = 0;
            else ComboBoxSettingTemplate.SelectedItem = defaultTemplate;
            // The active template is found by matching the combo box Text against DisplayName. If
            // nothing matches, null is passed on, and LoadSettingTemplate treats null as an empty
            // template.
            _activeSettingTemplate = _settingTemplates.FirstOrDefault(t => t.DisplayName == ComboBoxSettingTemplate.Text);
            LoadSettingTemplate(_activeSettingTemplate);
            ComboBoxSettingTemplate.SelectionChanged += ComboBoxSettingTemplate_OnSelectionChanged;
        }

        /// <summary>
        /// Adds one child per dimensionable element of each class under its dimension discipline
        /// node. The child's Tag holds the element's category, which CollectDimensionSettingsModels
        /// and LoadSettingTemplate later read back as a BuiltInCategory.
        /// </summary>
        private void InitializeDimensionSettingsControls()
        {
            foreach (var kvp in GetDimensionsDisciplineIndex())
            {
                var elementClass = kvp.Key;
                var disciplineItem = kvp.Value;
                
                foreach (var element in ElementTypeRepository.MechanicalElementsList.Where(t => t.Class == elementClass).Where(t => t.AllowDimension))
                {
                    // The category can be absent from the document's categories, in which case the
                    // header falls back to the element's Title.
                    var category = _document.Settings.Categories[element.ElementCategory];
                    var categoryButton = new TreeViewItem()
                    {
                        Header = category?.Name ?? element.Title,
                        Tag = element.ElementCategory,
                    };
                    // Selecting a category points the single shared DimensionSettingControl at
                    // that category's dimension settings in the current DataContext template. It
                    // also rebuilds the three length bindings, which convert through the unit
                    // service, validate as lengths and update the source on every keystroke.
                    categoryButton.Selected += (sender, args) =>
                    {
                        ExecuteAndCatchException(() =>
                        {
                            var template = DataContext as SettingTemplateViewModel;
                            var dimensionsSettingsForCategory = template?.DimensionSettings.FirstOrDefault(d => d.Category == element.ElementCategory);
                            DimensionSettingControl.DataContext = dimensionsSettingsForCategory;
                            // The maximum distance uses MaxLengthValueConverter, while the minimum
                            // distance and minimum run length use LengthValueConverter.
                            var maxBinding = new Binding("SelectedDimension.MaxDistance")
                            {
                                Mode = BindingMode.TwoWay,
                                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                                Converter = _unitConvertService.MaxLengthValueConverter(),
                                ValidationRules = {_unitConvertService.LengthValidationRule()}
                            };
                            DimensionSettingControl.MaxLengthDistance.SetBinding(TextBox.TextProperty, maxBinding);
                            
                            var minBinding = new Binding("SelectedDimension.MinDistance")
                            {
                                Mode = BindingMode.TwoWay,
                                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                                Converter = _unitConvertService.LengthValueConverter(),
                                ValidationRules = {_unitConvertService.LengthValidationRule()}
                            };
                            DimensionSettingControl.MinLengthDistance.SetBinding(TextBox.TextProperty, minBinding);

                            var minRunBinding = new Binding("SelectedDimension.MinRunLength")
                            {
                                Mode = BindingMode.TwoWay,
                                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                                Converter = _unitConvertService.LengthValueConverter(),
                                ValidationRules = { _unitConvertService.LengthValidationRule() }
                            };
                            DimensionSettingControl.MinRunLength.SetBinding(TextBox.TextProperty, minRunBinding);
                        });
                    };
                    disciplineItem.Items.Add(categoryButton);
                }

                // Disciplines without dimensionable categories are Hidden, which keeps their
                // layout space; empty tag disciplines are Collapsed instead.
                if (disciplineItem.Items.Count > 0) disciplineItem.Visibility = Visibility.Visible;
                else disciplineItem.Visibility = Visibility.Hidden;
            }

            // The dimension control receives an element type selection filter built on the UI
            // document. Its minimize and restore requests are routed to
            // WindowStateChangeRequested.
            var rootFilter = new ElementTypeSelectionFilter(_uiDocument, false);
            DimensionSettingControl.ElementTypeSelectionFilter = rootFilter;
            DimensionSettingControl.WindowStateChangeRequested += WindowStateChangeRequested;
        }

        /// <summary>
        /// For each class and link-flag pair, adds one child per group in _elementGroups whose
        /// category belongs to that class and whose Link flag matches. _elementGroups must already
        /// be filled, as Init ensures.
        /// </summary>
        private void InitializeTagsSettingsControls()
        {
            foreach (var item in GetTagsDisciplineIndex())
            {
                var disciplineItem = item.Value;

                foreach (var element in ElementTypeRepository.MechanicalElementsList.Where(t => item.Key.Item1 == t.Class))
                {
                    var elementCategoryModels = _elementGroups.Where(g => g.Category == element.ElementCategory && g.Link == item.Key.Item2);
                    foreach (var group in elementCategoryModels)
                    {
                        // Lazy defers building each TagPositionControl and hooking its events
                        // until the Value is first read. This way, merely listing the groups
                        // constructs no editors.
                        var control = new Lazy<UIElement>(() =>
                        {
                            var tagPositionControl = new TagPositionControl(_uiDocument, element, group, _unitConvertService, _fabricationServices);
                            tagPositionControl.WindowStateChangeRequested += WindowStateChangeRequested;
                            tagPositionControl.PropertyChanged += TagPositionControl_PropertyChanged;
                            return tagPositionControl;
                        });
                        // The tree item's Tag stores the category name, the link flag, the
                        // deferred editor and GroupBoxTagSettings as the container that shows it.
                        // Later lookups all go through this Tag.
                        var subButton = new CategorySettingControl(group.CategoryName, group.Link)
                        {
                            Control = control,
                            Container = GroupBoxTagSettings
                        };
                        // Group names are shortened with the Truncate extension to keep tree
                        // headers at 20 characters.
                        var categoryButton = new TreeViewItem()
                        {
                            Header = group.GroupName.Truncate(20),
                            Tag = subButton,
                        };
                        categoryButton.Selected += CategoryButton_Checked;
                        disciplineItem.Items.Add(categoryButton);
                    }
                }

                // Link disciplines always start collapsed here. LoadSettingTemplate shows them
                // later, and only for link templates.
                disciplineItem.Visibility = !item.Key.Item2 && disciplineItem.Items.Count > 0
                    ? Visibility.Visible
                    : Visibility.Collapsed;

                // Only selections of the discipline node itself reach this handler, because
                // CategoryButton_Checked marks child selections as handled before they bubble up.
                disciplineItem.Selected += TagsDisciplineIndexTreeViewItemSelected;
            }
        }

        /// <summary>
        /// Reacts only when a tag editor reports a change to its Tags property.
        /// </summary>
        private void TagPositionControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ExecuteAndCatchException(() =>
            {
                if (e.PropertyName == "Tags") UpdateOkButton();
            });
        }

        /// <summary>
        /// A discipline node whose Tag is a CategorySettingControl activates that control. Any
        /// other discipline node empties the tag settings container so that no editor from another
        /// category stays visible. Either way the node is expanded.
        /// </summary>
        private void TagsDisciplineIndexTreeViewItemSelected(object sender, RoutedEventArgs e)
        {
            ExecuteAndCatchException(() =>
            {
                if (!(sender is TreeViewItem disciplineItem)) return;
                if (disciplineItem.Tag is CategorySettingControl subSetting) subSetting.Activate();
                else GroupBoxTagSettings.Child = null;
                disciplineItem.IsExpanded = true;
            });
        }

        /// <summary>
        /// Requests from child controls are acted on only while this window is valid. Minimized
        /// minimizes the window, Normal brings it forward, and any other state is ignored.
        /// </summary>
        private void WindowStateChangeRequested(WindowState RequestedState)
        {
            ExecuteAndCatchException(() =>
            {
                if (!IsValid) return;
                if (RequestedState == WindowState.Minimized) WindowState = WindowState.Minimized;
                if (RequestedState == WindowState.Normal) BringToFront();
            });
        }

        /// <summary>
        /// When the tree selection moves away from a tag category, the editor currently in that
        /// category's container has its selection cleared. Errors are reported like
        /// ExecuteAndCatchException does.
        /// </summary>
        private void CategoryChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                if (e.OldValue is TreeViewItem oldSelection)
                {
                    var setting = oldSelection.Tag as CategorySettingControl;
                    var tagContainer = setting?.Container.Child as TagPositionControl;
                    tagContainer?.ClearSelection();
                }
            }
            catch (Exception exp)
            {
                _issueHandler.SendFeedbackToSupport(GetType().Name, exp);
            }
        }

        /// <summary>
        /// Activates the chosen category's editor. Handled stops the bubbling Selected event before
        /// it reaches the parent discipline handler, which would otherwise empty the container
        /// again for a discipline node without a CategorySettingControl Tag.
        /// </summary>
        private void CategoryButton_Checked(object sender, RoutedEventArgs e)
        {
            ExecuteAndCatchException(() =>
            {
                if (!(sender is TreeViewItem selectedCategory)) return;
                var control = selectedCategory.Tag as CategorySettingControl;
                control?.Activate();
                e.Handled = true;
            });
        }

        private void UpdateOkButton()
        {

        }

        /// <summary>
        /// Marks the close as canceled so that the closing handler does not ask about unsaved
        /// changes.
        /// </summary>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            ExecuteAndCatchException(() =>
            {
                _isCanceled = true;
                Close();
            });

        }

        /// <summary>
        /// Forwards key presses to whichever tag editor the container is showing, if one is shown.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            ExecuteAndCatchException(() =>
            {
                var activeSetting = (GroupBoxTagSettings?.Child as TagPositionControl);
                activeSetting?.Window_KeyDown(sender, e);
            });
        }

        /// <summary>
        /// Resets all highlighting, runs four rules on every tag of each created tag editor, and
        /// marks every failing tag with its most severe error. Category and discipline nodes turn
        /// red for Error and dark orange otherwise, and dimension errors are folded in. If anything
        /// failed, one dialog describes the most severe error; with no errors the method returns
        /// true without a dialog.
        /// </summary>
        private bool ValidateSettingTemplate()
        {
            // Only categories whose tag editor has already been created take part. Categories that
            // were never opened or loaded are not validated.
            var tags = CollectTagModels();

            foreach (var tag in tags.SelectMany(c => c.Value))
            {
                tag.ResetAppearances();
            }

            // Every discipline node and every tag category node is reset to black before
            // recoloring, so colors from an earlier pass do not linger.
            var buttons = GetDimensionsDisciplineIndex().Values.Union(GetTagsDisciplineIndex().Values);
            foreach (var button in buttons)
            {
                button.SetValue(TextBlock.ForegroundProperty, Brushes.Black);
            }

            foreach (var button in tags.Keys)
            {
                button.SetValue(TextBlock.ForegroundProperty, Brushes.Black);
            }

            // DuplicateTagTypeValidation is built with the tags of all categories together, while
            // the other rules are handed one tag at a time.
            List<ITagSettingValidation> rules = new List<ITagSettingValidation>()
            {
                new DirectionFilterValidationValidation(),
                new ElementTypeFilterValidation(),
                new DuplicateTagTypeValidation(tags.SelectMany(c => c.Value).ToList()),
                new TagTypeExistsValidation(), 
            };
            var errors = new List<TagViewModelError>();
            foreach (var items in tags)
            {
                var categoryButton = items.Key;
                foreach (var tagSettingViewModel in items.Value)
                {
                    // Only failed results are kept. Each error records its discipline node (the
                    // category node's parent), the category node, the tag and the rule's error.
                    var settingErrors = 
                        from r in rules.Select(r => r.Validate(tagSettingViewModel))
                        where r.IsValid == false
                        select new TagViewModelError(categoryButton.Parent as TreeViewItem, categoryButton, tagSettingViewModel, r.Error);

                    errors.AddRange(settingErrors);
                }
            }

            // A tag that fails several rules shows only the error whose Level sorts highest.
            var tagSettingErrorsGroup = errors.GroupBy(e => e.tagViewModel);
            foreach (var errorGroup in tagSettingErrorsGroup)
            {
                var highestLevelError = errorGroup.OrderByDescending(e => e.error.Level).First();
                errorGroup.Key.SetError(highestLevelError.error);
            }

            // At this point the list holds only tag errors, so these colors reflect tag rules
            // alone. A category with any Error turns red; one with only lower levels turns dark
            // orange.
            var errorsCategoryButtonGroup = errors.GroupBy(e => e.CategortButton);
            foreach (var errorsGroup in errorsCategoryButtonGroup)
            {
                var maxErrorLevel = errorsGroup.Select(e => e.error)
                .Max(t => t.Level);
                var color = maxErrorLevel == ErrorLevel.Error ? Brushes.Red : Brushes.DarkOrange;
                errorsGroup.Key.SetValue(TextBlock.ForegroundProperty, color);
            }

            // Dimension categories whose settings report HasErrors add those errors with a null
            // tag and turn dark orange whatever the level. All other dimension categories are
            // reset to black.
            foreach (var item in CollectDimensionSettingsModels())
            {
                var hasErrors = item.Value.Any(d => d.HasErrors);
                if (hasErrors)
                {
                    var dimensionSettingErrors = item.Value.Where(d => d.HasErrors).Select(d => d.GetError());
                    errors.AddRange(dimensionSettingErrors.Select(error => new TagViewModelError(item.Key.Parent as TreeViewItem, item.Key, null, error)));
                    item.Key.SetValue(TextBlock.ForegroundProperty, Brushes.DarkOrange);
                }
                else
                {
                    item.Key.SetValue(TextBlock.ForegroundProperty, Brushes.Black);
                }
            }

            // This runs after the dimension errors are added, so discipline colors cover tag and
            // dimension failures alike. The null-conditional covers a category node whose parent
            // is not a TreeViewItem.
            var dimensionSettingGroup = errors.GroupBy(e => e.DisciplineButton);
            foreach (var errorsGroup in dimensionSettingGroup)
            {
                var maxErrorLevel = errorsGroup.Select(e => e.error)
                    .Max(t => t.Level);
                var color = maxErrorLevel == ErrorLevel.Error ? Brushes.Red : Brushes.DarkOrange;
                errorsGroup.Key?.SetValue(TextBlock.ForegroundProperty, color);
            }

            if (!errors.Any()) return true;

            // The dialog describes the single highest-level error. Tag type names are then
            // gathered from every error of the same runtime type. Dimension errors add no names,
            // because their tag is null.
            var selectedError = errors.OrderByDescending(e => e.error.Level).First().error;
            var selectedType = selectedError.GetType();

            // Names are trimmed, deduplicated and sorted ignoring case, so "Duct Tag" and "duct
            // tag " count as one.
            var tagsByType = errors
                .Where(e => e.error.GetType() == selectedType)
                .Select(e => e.tagViewModel?.TagPropertiesViewModel?.TagType?.Name)
                .Where(n => !string.IsNullOrWhiteSpace(n))
                .Select(n => n.Trim())
                .Distinct(StringComparer.CurrentCultureIgnoreCase)
                .OrderBy(n => n, StringComparer.CurrentCultureIgnoreCase)
                .ToList();

            // At most two names are listed. For example, the sorted names A, b and C show A and b,
            // followed by a "  • ..." line.
            string tagLines = string.Join(Environment.NewLine, tagsByType.Take(2).Select(n => $"  • {n}"));
            string more = tagsByType.Count > 2 ? Environment.NewLine + "  • ..." : string.Empty;

            string message = selectedError.Message +
                             (tagLines.Length > 0 ? Environment.NewLine + tagLines : string.Empty) +
                             more;

            // The dialog is shown at the level of the selected error, and the nullable result is
            // checked against true below.
            var result = _messageBoxService.Show(message, RalviNix.SmartAnnotation.Properties.Resources.SettingsErrorCaption, RalviNix.SmartAnnotation.Properties.Resources.OKButtonTitle,
                selectedError.Level);
            // True means the template may be saved: never for an Error, and for a lower
            // level only when the user confirms in the dialog.
            return selectedError.Level != ErrorLevel.Error && result == true;
        }

        /// <summary>
        /// Maps each dimension category node to the Dimensions that the current DataContext
        /// template holds for its category. The list is empty when the template, its settings or a
        /// matching category is missing. Nodes whose Tag is not a category are skipped.
        /// </summary>
        private Dictionary<TreeViewItem, IEnumerable<DimensionReferenceSettingViewModel>> CollectDimensionSettingsModels()
        {
            var settings = new Dictionary<TreeViewItem, IEnumerable<DimensionReferenceSettingViewModel>>();
            var template = DataContext as SettingTemplateViewModel;

            foreach (var buttons in GetDimensionsCategoryButtons())
            {
                var elementCategory = buttons.Tag as BuiltInCategory?;
                if (elementCategory == null) continue;
                settings[buttons] = template?.DimensionSettings?.FirstOrDefault(d => d.Category == elementCategory.Value)?.Dimensions?.ToList() ?? new List<DimensionReferenceSettingViewModel>();
            }

            return settings;
        }
        /// <summary>
        /// Builds a new map on each call: seven classes times the link flag gives fourteen keys,
        /// each naming a tree node from the XAML.
        /// </summary>
        private Dictionary<(ElementCategoryClass, bool Link), TreeViewItem> GetTagsDisciplineIndex()
        {
            return new Dictionary<(ElementCategoryClass, bool), TreeViewItem>()
            {
                { (ElementCategoryClass.Mechanical, false), MechanicalItems },
                { (ElementCategoryClass.Electrical, false), ElectricalItems },
                { (ElementCategoryClass.Piping, false), PipingItems },
                { (ElementCategoryClass.Architectural, false), ArchitecturalItems },
                { (ElementCategoryClass.Structural, false), StructuralItems },
                { (ElementCategoryClass.General, false), GeneralItems },
                { (ElementCategoryClass.FabricationPart, false), FabricationItems },

                { (ElementCategoryClass.Mechanical, true), LinkMechanicalItems },
                { (ElementCategoryClass.Electrical, true), LinkElectricalItems },
                { (ElementCategoryClass.Piping, true), LinkPipingItems },
                { (ElementCategoryClass.Architectural, true), LinkArchitecturalItems },
                { (ElementCategoryClass.Structural, true), LinkStructuralItems },
                { (ElementCategoryClass.General, true), LinkGeneralItems },
                { (ElementCategoryClass.FabricationPart, true), LinkFabricationItems }
            };
        }
        /// <summary>
        /// Six dimension disciplines; unlike the tag index, there is no Architectural entry.
        /// </summary>
        private Dictionary<ElementCategoryClass, TreeViewItem> GetDimensionsDisciplineIndex()
        {
            return new Dictionary<ElementCategoryClass, TreeViewItem>()
            {
                { ElementCategoryClass.Mechanical, MechanicalDimensionItems },
                { ElementCategoryClass.Electrical, ElectricalDimensionItems },
                { ElementCategoryClass.Piping, PipingDimensionItems },
                { ElementCategoryClass.FabricationPart, FabricationDimensionItems },
                { ElementCategoryClass.Structural, StructuralDimensionItems },
                { ElementCategoryClass.General, GeneralDimensionItems }
            };
        }

        /// <summary>
        /// Walks every child of every tag discipline node, link and non-link alike, skipping null
        /// items.
        /// </summary>
        public IEnumerable<TreeViewItem> GetTagsCategoryButtons()
        {
            foreach (var item in GetTagsDisciplineIndex())
            {
                foreach (TreeViewItem categoryButton in item.Value.Items)
                {
                    if (categoryButton == null)
                        continue;

                    yield return categoryButton;
                }
            }
        }
        /// <summary>
        /// Same walk over the dimension discipline nodes. Each yielded child's Tag holds a category
        /// value.
        /// </summary>
        public IEnumerable<TreeViewItem> GetDimensionsCategoryButtons()
        {
            foreach (var item in GetDimensionsDisciplineIndex())
            {
                foreach (TreeViewItem categoryButton in item.Value.Items)
                {
                    if (categoryButton == null)
                        continue;

                    yield return categoryButton;
                }
            }
        }
        /// <summary>
        /// Yields only editors that already exist; categories whose deferred control was never
        /// created are skipped.
        /// </summary>
        public IEnumerable<TagPositionControl> GetTagSettingsControls()
        {
            foreach (TreeViewItem categoryButton in GetTagsCategoryButtons())
            {
                var categoryControl = categoryButton.Tag as CategorySettingControl;
                var settingControl = categoryControl?.GetInitializedControl() as TagPositionControl;

                if (settingControl == null)
                    continue;

                yield return settingControl;
            }
        }

        /// <summary>
        /// Keys are category nodes whose editor exists, and values are that editor's tags from
        /// GetTagsInDocument. An editor without tags still gets an empty list, so its node is reset
        /// and can be recolored.
        /// </summary>
        private Dictionary<TreeViewItem, List<ElementTag>> CollectTagModels()
        {
            var tags = new Dictionary<TreeViewItem, List<ElementTag>>();
            foreach (TreeViewItem categoryButton in GetTagsCategoryButtons())
            {
                var categoryControl = categoryButton.Tag as CategorySettingControl;
                var settingControl = categoryControl?.GetInitializedControl() as TagPositionControl;

                if (settingControl == null) continue;

                tags[categoryButton] = new List<ElementTag>();
                foreach (var tag in settingControl.GetTagsInDocument())
                {
                    tags[categoryButton].Add(tag);
                }
            }

            return tags;
        }
        /// <summary>
        /// SpotElevation is skipped here and in LoadSettingTemplate, so this path neither saves nor
        /// restores it. Categories without a created editor yield nothing.
        /// </summary>
        internal IEnumerable<ElementCategoryTagSettingsModel> CollectTagSettings()
        {
            foreach (TreeViewItem categoryButton in GetTagsCategoryButtons())
            {
                var categoryControl = categoryButton.Tag as CategorySettingControl;

                if (categoryControl == null || categoryControl.CategoryName == "SpotElevation") continue;

                var settingControl = categoryControl.GetInitializedControl() as TagPositionControl;

                if (settingControl == null)
                    continue;

                yield return settingControl?.GetTagSettings();
            }
        }
        /// <summary>
        /// Closes only after a successful save. DialogResult is set only when the thread is modal,
        /// because WPF throws when DialogResult is set on a window not shown with ShowDialog.
        /// </summary>
        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            ExecuteAndCatchException(() =>
            {
                if (!SaveSettings()) return;
                if (ComponentDispatcher.IsThreadModal) DialogResult = true;
                Close();
            });
        }
        /// <summary>
        /// Saves under the selected template's name. With nothing selected, the untitled name makes
        /// SaveSettingTemplate ask for a new name.
        /// </summary>
        internal bool SaveSettings()
        {
            var templateName = GetActiveSettingTemplateName();
            if (!SaveSettingTemplate(templateName)) return false;

            return true;
        }
        /// <summary>
        /// Builds a model from the current UI and compares it with the stored template of that
        /// name. For the untitled template, any tag settings count as a change. A name with no
        /// stored template counts as unchanged.
        /// </summary>
        internal bool CheckSettingChanged(string templateName)
        {
            var currentTemplate = GenerateSettingTemplate(templateName);
            if (templateName == "<untitled template>") return currentTemplate.TagSettings.Any();
            var defaultTemplate = _settingTemplateRepository.GetSettingTemplate(templateName);
            if (defaultTemplate == null) return false;
            return !currentTemplate.CompareIsEqual(defaultTemplate);
        }
        /// <summary>
        /// Validation runs first, and a failure or a declined warning returns false before anything
        /// is stored. A saved template also becomes the repository default.
        /// </summary>
        internal bool SaveSettingTemplate(string templateName)
        {
            if (!ValidateSettingTemplate()) return false;

            var settingTemplate = GenerateSettingTemplate(templateName);
            if (templateName == "<untitled template>")
            {
                var win = new SettingTemplateName();
                // Cancelling the name dialog returns false, so nothing is stored.
                if (win.ShowDialog() == false) return false;

                settingTemplate.Name = win.FileName;
                _settingTemplateRepository.SetToStorage(settingTemplate);
                _settingTemplateRepository.SetDefaultSettingTemplate(settingTemplate.Name);
                // A full reload lists the new template, and since it was just made default,
                // LoadSettingsTemplates selects and loads it.
                LoadSettingsTemplates();
            }
            else
            {
                _settingTemplateRepository.SetToStorage(settingTemplate);
                _settingTemplateRepository.SetDefaultSettingTemplate(settingTemplate.Name);
                // Only the cached view model in _settingTemplates is replaced with a fresh one
                // from the repository; DataContext is left as it is.
                ReloadSettingTemplate(settingTemplate.Name);
            }

            return true;
        }
        private void ReloadSettingTemplate(string settingTemplateName)
        {
            // Does nothing when the name is not in the cached list.
            var index = _settingTemplates.FindIndex(t => t.Name == settingTemplateName);
            if (index < 0) return;
            _settingTemplates[index] = (_settingTemplateRepository.GetSettingTemplateViewModel(settingTemplateName));
        }

        private string GetActiveSettingTemplateName()
        {
            var template =
                ComboBoxSettingTemplate.SelectedItem as SettingTemplateViewModel;

            // The text "<untitled template>" stands for the unsaved session template throughout
            // this class and triggers the name prompt on save.
            return template?.Name ?? "<untitled template>";
        }
        /// <summary>
        /// Returns true when the switch may go ahead. With no previous template, or no changes to
        /// it, the switch always goes ahead. If the user declines the prompt, the old item is
        /// reselected with the handler detached so this check does not re-enter, and false stops
        /// the switch.
        /// </summary>
        private bool CheckSettingChanged(SelectionChangedEventArgs e)
        {
            if (e.RemovedItems.Count <= 0 || e.RemovedItems[0] is not SettingTemplateViewModel removedItem)
                return true;
            
            var checkSettingChanged = CheckSettingChanged(removedItem.Name);
            if (!checkSettingChanged) return true;

            var message = string.Format(RalviNix.SmartAnnotation.Properties.Resources.SaveSettingTemplateMessage, removedItem.Name);
            if (_messageBoxService.Show(message, RalviNix.SmartAnnotation.Properties.Resources.SaveSettingTemplateCaption, "Yes",
                ErrorLevel.Warning) != true)
            {
                ComboBoxSettingTemplate.SelectionChanged -= ComboBoxSettingTemplate_OnSelectionChanged;
                ComboBoxSettingTemplate.SelectedItem = e.RemovedItems[0];
                ComboBoxSettingTemplate.SelectionChanged += ComboBoxSettingTemplate_OnSelectionChanged;
                return false;
            }

            return true;
        }

        /// <summary>
        /// After the check passes, the newly selected item is looked up by Name in
        /// _settingTemplates and loaded; an empty AddedItems list loads nothing.
        /// </summary>
        private void ComboBoxSettingTemplate_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ExecuteAndCatchException(() =>
            {
                if (!CheckSettingChanged(e)) return;
                if (e.AddedItems.Count <= 0) return;
                
                var activatedTemplate = e.AddedItems[0] as SettingTemplateViewModel;
                _activeSettingTemplate = _settingTemplates.FirstOrDefault(t => t.Name == activatedTemplate?.Name);

                LoadSettingTemplate(_activeSettingTemplate);
            });
        }

        /// <summary>
        /// Runs the action and reports any exception, with this class's name, to the issue handler
        /// instead of letting it escape. A null action does nothing.
        /// </summary>
        private void ExecuteAndCatchException(Action action)
        {
            try
            {
                action?.Invoke();
            }
            catch (Exception exception)
            {
                _issueHandler.SendFeedbackToSupport(GetType().Name, exception);
            }
        }


        /// <summary>
        /// Awaitable variant for async handlers. Cancellation exceptions are swallowed without a
        /// report, and all other exceptions are reported like the synchronous version.
        /// </summary>
        private async Task ExecuteAsyncAndCatchException(Func<Task> action)
        {
            try
            {
                if (action is not null) await action();
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception exp)
            {
                _issueHandler.SendFeedbackToSupport(GetType().Name, exp);
            }
        }


        /// <summary>
        /// Applies a template to the whole window: disciplines shown by link type, the dimension
        /// tab, infeasible leaders, DataContext, each tag editor and category highlighting. It
        /// finishes by expanding the active disciplines. A null template behaves as an empty model
        /// template.
        /// </summary>
        private void LoadSettingTemplate(SettingTemplateViewModel template)
        {
            template = CheckSettingTemplateForNewTypes(template);

            foreach (var item in GetTagsDisciplineIndex())
            {
                var categoryButton = item.Value;

                // A discipline is visible only when its link flag matches the template type and it
                // has children. For example, a link template shows LinkPipingItems and hides
                // PipingItems, while a null template shows the non-link ones.
                categoryButton.Visibility = item.Key.Item2 == (template?.Type == SettingTemplateType.Link) &&
                                            categoryButton.Items.Count > 0
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }

            // Dimension settings apply only to model templates, so the tab is hidden for link
            // templates.
            DimensionSettingsTabItem.Visibility = template?.Type == SettingTemplateType.Link
                ? Visibility.Collapsed
                : Visibility.Visible;

            var infeasibleLeaderTypes = template?.InfeasibleLeaderTypes ?? new List<string>();
            LeaderTypesSetting.SetInfeasibleLeaders(infeasibleLeaderTypes);

            // DataContext is set before the category loop, because the dimension selection
            // handlers, validation and GenerateSettingTemplate all read it.
            DataContext = template;

            var tagSettings = template?.TagSettings ?? new List<TagPropertiesViewModel>();

            foreach (TreeViewItem categoryButton in GetTagsCategoryButtons())
            {
                if (categoryButton.Tag is not CategorySettingControl categorySettingControl ||
                    categorySettingControl.CategoryName == "SpotElevation")
                    continue;

                // The second filter compares the control's own Link flag with the template type,
                // so a category on the other side of the link split gets an empty list.
                var categoryTagSettings = tagSettings
                    .Where(t => t.ElementCategory == categorySettingControl.CategoryName)
                    .Where(t => categorySettingControl.Link == (template?.Type == SettingTemplateType.Link))
                    .ToList();

                // Editors are forced into existence only for categories with saved settings. Other
                // categories stay deferred, and the null-conditional below skips them.
                if (categoryTagSettings.Any())
                    categorySettingControl.InitializeControl();

                var tagControl = categorySettingControl.GetInitializedControl() as TagPositionControl;
                CategorySettingModel elementCategorySettings = null;
                template?.ElementCategorySettings?.TryGetValue(categorySettingControl.CategoryName, out elementCategorySettings);
                
                // Bold marks categories that hold settings. HighlightActiveDisciplineItems later
                // reads this weight to choose bold headers and the discipline to expand.
                Highlight(categoryButton, categoryTagSettings.Any());
                tagControl?.SetPreviousSelectTags(categoryTagSettings, elementCategorySettings);

            }

            // Keeps the dimension editor on the same category when templates are switched. If no
            // category was shown, or the new template lacks it, DataContext becomes null.
            var currentDimensionViewModel = DimensionSettingControl.DataContext as DimensionSettingViewModel;
            var dimensionSettingViewModel = template?.DimensionSettings?.FirstOrDefault(t => t.Category == currentDimensionViewModel?.Category);
            DimensionSettingControl.DataContext = dimensionSettingViewModel;

            foreach (TreeViewItem categoryButton in GetDimensionsCategoryButtons())
            {
                var elementCategory = categoryButton.Tag as BuiltInCategory?;
                if (elementCategory == null) continue;
                // A dimension category is bold only when the template has a setting for it with
                // HasValue.
                var categoryHasValue = template?.DimensionSettings?.Any(t => t.Category == elementCategory && t.HasValue) ?? false; 
                Highlight(categoryButton, categoryHasValue);
            }

            HighlightActiveDisciplineItems();
            // The untitled session template cannot be deleted, since it is not stored under a
            // name.
            BtnDelete.IsEnabled = template?.Name != "<untitled template>";

            UpdateOkButton();

        }
        /// <summary>
        /// When the template reports newly loaded family types, the conflict dialog is shown
        /// modally before loading. The same template instance is returned either way.
        /// </summary>
        private SettingTemplateViewModel CheckSettingTemplateForNewTypes(SettingTemplateViewModel template)
        {
            if (template == null) return null;

            if (!template.IsNewFamilyTypeLoaded()) return template;

            var viewModel = new SettingTemplateConflictView(template);
            viewModel.ShowDialog();

            return template;
        }

        /// <summary>
        /// Writes the attached TextBlock font weight and resets the foreground to black, which
        /// clears any validation color left on the item.
        /// </summary>
        private void Highlight(TreeViewItem treeItem, bool isActive)
        {
            var fontWeight = isActive ? FontWeights.Bold : FontWeights.Normal;

            treeItem.SetValue(TextBlock.FontWeightProperty, fontWeight);
            treeItem.SetValue(TextBlock.ForegroundProperty, Brushes.Black);
        }

        /// <summary>
        /// Handles the tag and dimension disciplines separately. Each visible discipline gets the
        /// bold or normal header template. Then the first discipline with a bold child, or else the
        /// first visible one, is expanded and its first child selected.
        /// </summary>
        private void HighlightActiveDisciplineItems()
        {
            var categoryButtonGroups = new[]
            {
                GetTagsDisciplineIndex().Select(t => t.Value),
                GetDimensionsDisciplineIndex().Select(t => t.Value)
            };

            foreach (var categoryButtonGroup in categoryButtonGroups)
            {
                TreeViewItem selectedItem = null;

                var visibleCategoryButtons = categoryButtonGroup.Where(c => c.Visibility == Visibility.Visible).ToList();

                foreach (var categoryButton in visibleCategoryButtons)
                {
                    var hasBoldHeader = false;

                    foreach (TreeViewItem subButton in categoryButton.Items)
                    {
                        if (subButton == null) continue;
                        // TextBlock and Control share the TextElement font weight property, so the
                        // weight set by Highlight is read here. The loop stops at the first bold
                        // child.
                        hasBoldHeader |= subButton.FontWeight == FontWeights.Bold;
                        if (hasBoldHeader) break;
                    }

                    var subSettings = categoryButton.Tag as CategorySettingControl;
                    if (subSettings != null)
                    {
                        hasBoldHeader |= categoryButton.FontWeight == FontWeights.Bold;
                    }

                    var resource = hasBoldHeader
                        ? Resources["TreeItemBoldHeader"]
                        : Resources["TreeItemNormalHeader"];

                    categoryButton.HeaderTemplate = resource as DataTemplate;

                    if (hasBoldHeader && selectedItem == null) 
                        selectedItem = categoryButton;
                }

                // For example, if Mechanical and Piping are visible and only Piping has bold
                // children, Piping is expanded; if none are bold, Mechanical is, being first in
                // the index order.
                var discipline = selectedItem ?? visibleCategoryButtons.FirstOrDefault();

                ExpandTreeViewItem(discipline);
            }

        }

        /// <summary>
        /// Selecting the first child raises its Selected handler, which shows that category's
        /// editor or binds the dimension control.
        /// </summary>
        private void ExpandTreeViewItem(TreeViewItem discipline)
        {
            if (discipline == null) 
                return;

            discipline.IsExpanded = true;

            TreeViewItem child;
            if (discipline.Items.Count > 0 && (child = discipline.Items[0] as TreeViewItem) != null)
                child.IsSelected = true;
        }

        /// <summary>
        /// Imports a .config template file. The list is reloaded only when the repository reports
        /// success, and cancelling the file dialog does nothing.
        /// </summary>
        private void BtnLoad_OnClick(object sender, RoutedEventArgs e)
        {
            ExecuteAndCatchException(() =>
            {
                var win = new Microsoft.Win32.OpenFileDialog
                {
                    Filter = "Config File (*.config)|*.config"
                };

                bool result;
                if (win.ShowDialog() == false)
                    return;

                result = _settingTemplateRepository.ImportNewTemplate(win.FileName);

                if (result)
                    LoadSettingsTemplates();
            });
        }

        /// <summary>
        /// Save As always passes the untitled name, so the current settings are validated and
        /// stored under a newly prompted name.
        /// </summary>
        private void BtnSaveAs_OnClick(object sender, RoutedEventArgs e)
        {
            ExecuteAndCatchException(() =>
            {
                var templateName = "<untitled template>";

                if (!SaveSettingTemplate(templateName))
                    return;
            });
        }

        /// <summary>
        /// Export validates first, then builds the model under the current name and hands it to the
        /// repository's export.
        /// </summary>
        private void BtnExport_OnClick(object sender, RoutedEventArgs e)
        {
            ExecuteAndCatchException(() =>
            {
                if (!ValidateSettingTemplate()) return;

                var templateName = GetActiveSettingTemplateName();
                var settingTemplate = GenerateSettingTemplate(templateName);

                _settingTemplateRepository.ExportSetting(settingTemplate);
            });
        }

        internal SettingTemplateModel GenerateSettingTemplate(string templateName)
        {
            LeaderSizeControl.UpdateSource();
            
            // Without a template DataContext, the default model is returned, and templateName is
            // ignored.
            if (!(DataContext is SettingTemplateViewModel viewModel)) return SettingTemplateModel.DefaultModel;

            // Only categories whose link flag matches the template type are kept. Their tag
            // settings are flattened into one list and their category settings are keyed by
            // CategoryName, so two entries with the same name would make ToDictionary throw.
            var elementCategories = CollectTagSettings()
                .Where(t => t.Category.Link == (viewModel.Type == SettingTemplateType.Link)).ToList();

            var settingTemplate = new SettingTemplateModel
            {
                TagSettings = elementCategories.SelectMany(t=>t.TagSettings).ToList(),
                Name = templateName,
                AvoidLinkElements = viewModel.MaskFamilies.IncludeLinkElements,
                FamiliesToAvoid = viewModel.MaskFamilies.Families
                    .Select(f => new Models.SettingTemplate.FamilyTypeSelectModel(f, f.Selected)).ToList(),
                InfeasibleLeaderTypes = LeaderTypesSetting.GetInfeasibleLeaders().ToList(),
                TagLeaderTypeMode = viewModel.TagLeaderTypeMode,
                ElementCategorySettings = elementCategories.ToDictionary(
                    r => r.Category.CategoryName,
                    r => new CategorySettingModel(r)),
                
                TagAlignmentMode = viewModel.TagAlignmentMode,
                TagGroupingMode = viewModel.TagGroupingMode,
                SkipElementsUnderneath = viewModel.SkipElementsUnderneath,
                Type = viewModel.Type,
                MinLeaderShoulderLength = viewModel.MinLeaderShoulderLength,
                MinLeaderElbowLength = viewModel.MinLeaderElbowLength,
                DimensionSettings = viewModel.DimensionSettings.SelectMany(DimensionSettingModel.MapFromViewModel).ToList(),
                IsChainDimension = viewModel.IsChainDimension
            };

            return settingTemplate;
        }

        /// <summary>
        /// After confirmation, the template is deleted and the list reloaded, which selects the
        /// repository default. If that is a named template, SaveSettings runs, validating it and
        /// storing it as default, which may show a validation dialog.
        /// </summary>
        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            ExecuteAndCatchException(() =>
            {
                var templateName = GetActiveSettingTemplateName();
                var message = string.Format(RalviNix.SmartAnnotation.Properties.Resources.DeleteSettingTemplateMessage, templateName);

                if (_messageBoxService.Show(message, RalviNix.SmartAnnotation.Properties.Resources.DeleteSettingTemplateCaption, "OK",
                    ErrorLevel.Warning) != true) return;
                _settingTemplateRepository.DeleteSetting(templateName);
                LoadSettingsTemplates();

                if (GetActiveSettingTemplateName() != "<untitled template>")
                {
                    SaveSettings();
                }
            });
        }

        private void BtnNew_OnClick(object sender, RoutedEventArgs e)
        {
            ExecuteAndCatchException(() =>
            {
                // Resets the untitled session template to an empty model template.
                LoadIntoSessionTemplate([], SettingTemplateType.Model);
            });
        }

        private void BtnNewLinkTemplate_Click(object sender, RoutedEventArgs e)
        {
            ExecuteAndCatchException(() =>
            {
                // Resets the untitled session template to an empty link template.
                LoadIntoSessionTemplate([], SettingTemplateType.Link);
            });
        }

        /// <summary>
        /// Builds tag settings from the document's active view and loads them into the untitled
        /// session template. SettingUI_OnLoaded also calls it with null arguments.
        /// </summary>
        public void BtnGenerate_OnClick(object sender, RoutedEventArgs e)
        {
            ExecuteAndCatchException(() =>
            {
                var settingsList = new SettingTemplateGenerator(_document).GenerateSettingsFromView(_document.ActiveView);
                LoadIntoSessionTemplate(settingsList, SettingTemplateType.Model);
            });
        }

        /// <summary>
        /// Overwrites four properties of the existing untitled entry from a fresh view model,
        /// rather than replacing the entry object. It then selects that entry through the combo box
        /// Text.
        /// </summary>
        private void LoadIntoSessionTemplate(List<TagSettingModel> settingsList, SettingTemplateType type)
        {
            var untitledTemplate = ComboBoxSettingTemplate.ItemsSource.Cast<SettingTemplateViewModel>().FirstOrDefault(t => t.Name == "<untitled template>");
            var templateViewModel = _settingTemplateRepository.CreateNewSettingTemplateViewModel("<untitled template>", type, settingsList);
            untitledTemplate.TagSettings = templateViewModel.TagSettings;
            untitledTemplate.InfeasibleLeaderTypes = templateViewModel.InfeasibleLeaderTypes;
            untitledTemplate.Type = templateViewModel.Type;
            untitledTemplate.MaskFamilies = templateViewModel.MaskFamilies;
            // Clearing Text first means the next assignment is always a change, even when the
            // untitled template is already showing.
            ComboBoxSettingTemplate.Text = string.Empty;
            ComboBoxSettingTemplate.Text = untitledTemplate.DisplayName;
        }

        /// <summary>
        /// Skipped once the document is no longer valid. Otherwise the user is asked only when the
        /// close was not canceled, a template is selected and it differs from storage. Any answer
        /// other than true cancels the close and keeps the window open.
        /// </summary>
        private void TagsSettingUI_OnClosing(object sender, CancelEventArgs e)
        {
            if (!_document.IsValidObject) return;
            ExecuteAndCatchException(() =>
            {
                var templateName = (ComboBoxSettingTemplate.SelectedItem as SettingTemplateViewModel)?.Name;
                if (!_isCanceled && templateName != null && CheckSettingChanged(templateName))
                {
                    var message = string.Format(RalviNix.SmartAnnotation.Properties.Resources.SaveSettingTemplateMessage, ComboBoxSettingTemplate.Text);
                    if (_messageBoxService.Show(message, RalviNix.SmartAnnotation.Properties.Resources.SaveSettingTemplateCaption, "Yes",
                        ErrorLevel.Warning) != true)
                        e.Cancel = true;
                }
            });
        }

        /// <summary>
        /// Saves without closing; failed validation leaves the window as it was.
        /// </summary>
        private void BtnSave_OnClick(SplitButton sender, SplitButtonClickEventArgs args)
        {
            ExecuteAndCatchException(() =>
            {
                if (!SaveSettings()) return;
            });
        }

        /// <summary>
        /// Runs once per window. The controls are disabled and an indeterminate progress bar is
        /// shown while the delegate passed to the background event handler runs and is awaited.
        /// </summary>
        internal async Task Init()
        {
            if (_isInited) return;
            SetInitMode(true);

            InitProgress.IsIndeterminate = true;
            TextBlockProgress.Text = RalviNix.SmartAnnotation.Properties.Resources.LoadingControlsMessage;
            await _backgroundEventHandler.Execute((_) =>
            {
                // Order matters: the element type cache comes first, _elementGroups must exist
                // before the tag trees are built, and both trees must exist before the templates
                // load, because loading highlights and expands tree items.
                ElementTypeRepositoryCache elementTypeRepositoryCache = new(_document);
                elementTypeRepositoryCache.InitializeRepository(_progressHandler);
                _elementGroups = _settingTemplateRepository.GetMepCategories();
                InitializeTagsSettingsControls();
                InitializeDimensionSettingsControls();
                LoadSettingsTemplates();
                // When the window was opened through SetActiveTemplate, one validation pass runs
                // so that errors are colored immediately.
                if (_loadFromCommand)
                {
                    ValidateSettingTemplate();
                    _loadFromCommand = false;
                }
            });
            // If the delegate throws, these lines are skipped: _isInited stays false and the
            // controls stay disabled while the exception reaches the load handler's wrapper.
            _isInited = true;
            SetInitMode(false);
            BringToFront();
        }

        /// <summary>
        /// Shows the progress panel and disables the tabs, top panel, Cancel and OK while
        /// initializing, and reverses this afterwards.
        /// </summary>
        private void SetInitMode(bool initializing)
        {
            ProgressStackPanel.Visibility = initializing ? Visibility.Visible : Visibility.Collapsed;
            SettingTabControl.IsEnabled = !initializing;
            StackPanelTop.IsEnabled = !initializing;
            BtnCancel.IsEnabled = !initializing;
            BtnOk.IsEnabled = !initializing;

            if (!initializing)
            {
                UpdateOkButton();
            }
        }

        /// <summary>
        /// Set by RequestTemplateGeneration and read in SettingUI_OnLoaded after Init, so it only
        /// takes effect when set before the window loads.
        /// </summary>
        private bool _generateTemplateOnLoad = false;
        /// <summary>
        /// Async void event handler. All failures pass through ExecuteAsyncAndCatchException.
        /// Publishing CurrentInstance here also applies the forced width.
        /// </summary>
        private async void SettingUI_OnLoaded(object sender, RoutedEventArgs e)
        {
            await ExecuteAsyncAndCatchException(async () =>
            {
                CurrentInstance = this;
                await Init();
                if (_generateTemplateOnLoad) BtnGenerate_OnClick(null, null);
            });
        }

        /// <summary>
        /// Clears the shared instance and cancels the progress handler's token.
        /// </summary>
        private void SettingUI_Closed(object sender, EventArgs e)
        {
            ExecuteAndCatchException(() =>
            {
                CurrentInstance = null;
                _progressHandler?.CancellationToken.Cancel();
            });
        }

        /// <summary>
        /// Does nothing before the window is loaded. Dispatcher.Invoke lets callers on any thread
        /// use it; a minimized window is restored before it is activated and shown.
        /// </summary>
        internal void BringToFront()
        {
            if (IsLoaded)
            {
                Dispatcher.Invoke(() =>
                {
                    if (WindowState == WindowState.Minimized)
                    {
                        WindowState = WindowState.Normal;
                    }

                    Activate();
                    Show();

                });
            }
        }
        /// <summary>
        /// One validation finding. The tag is null for dimension errors, and grouping by it or by
        /// the category node picks the items to mark and color.
        /// </summary>
        private record TagViewModelError(
            TreeViewItem DisciplineButton,
            TreeViewItem CategortButton,
            ElementTag tagViewModel,
            ISettingError error
        );
        /// <summary>
        /// Only effective when called before the window's Loaded event, since the flag is read
        /// there once.
        /// </summary>
        internal void RequestTemplateGeneration()
        {
            _generateTemplateOnLoad = true;
        }
        /// <summary>
        /// Makes the given template the repository default, so LoadSettingsTemplates selects it,
        /// and requests a validation pass in Init. Both take effect only if called before Init
        /// runs.
        /// </summary>
        internal void SetActiveTemplate(SettingTemplateModel selectedSettingTemplate)
        {
            _settingTemplateRepository.SetDefaultSettingTemplate(selectedSettingTemplate.Name);
            _loadFromCommand = true;
        }

    }
}
