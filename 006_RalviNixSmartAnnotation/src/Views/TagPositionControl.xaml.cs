/*
 * Shows a picture of one element category inside a WPF canvas, with predefined helper points
 * around it. The user places tag types there as draggable ElementTag markers that snap to those
 * points, and edits each tag's settings in a tab control. The constructor builds Revit-backed
 * repositories and services, binds the two filter text boxes and loads the image and helper
 * points. Clicking or dragging a tag calls SetDataContext, which loads that tag's view model into
 * the shared TagPropertiesCollectionViewModel that drives the settings UI. GetTagSettings later
 * reads every ElementTag still on the canvas back into TagSettingModel records. _dragObject,
 * _lastActivatedTag, _tagPropertiesCollection and _filterModels are the state shared between these
 * handlers.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using RalviNix.SmartAnnotation.Filters;
using RalviNix.SmartAnnotation.Models;
using static RalviNix.SmartAnnotation.OtherImportantFunctionalities.Extensions;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility;
using RalviNix.SmartAnnotation.RevitJsonModels;
using RalviNix.SmartAnnotation.Services;
using RalviNix.SmartAnnotation.ViewModels;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using Visibility = System.Windows.Visibility;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;
using ComboBox = System.Windows.Controls.ComboBox;
using Canvas = System.Windows.Controls.Canvas;
using Element = Autodesk.Revit.DB.Element;
using Control = System.Windows.Controls.Control;
using Point = System.Windows.Point;
using Binding = System.Windows.Data.Binding;
using ElementCategoryModel = RalviNix.SmartAnnotation.Models.ElementCategoryModel;
using ElementDirectionModel = RalviNix.SmartAnnotation.ViewModels.ElementDirectionModel;
using ElementFilterModel = RalviNix.SmartAnnotation.ViewModels.ElementFilterModel;
using TagSettingModel = RalviNix.SmartAnnotation.Models.TagSettingModel;
using TagPropertiesViewModel = RalviNix.SmartAnnotation.ViewModels.TagPropertiesViewModel;
using Panel = System.Windows.Controls.Panel;
using TextBox = System.Windows.Controls.TextBox;
using MenuItem = System.Windows.Controls.MenuItem;
using RalviNix.SmartAnnotation.Repositories;
using System.Windows.Data;
using System;

namespace RalviNix.SmartAnnotation.Views
{

    public partial class TagPositionControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Describes the element category being configured; it decides which filter panels, menus
        /// and tabs are shown and seeds each new tag's default settings.
        /// </summary>
        public readonly ElementInfoModel ElementInfo;
        public AlternateParamsViewModel AlternateParams { get; private set; }

        /// <summary>
        /// Lazily loads the helper point layout from the first embedded resource whose name ends
        /// with HeuristicKeysPosition.json. The layout is keyed by category name
        /// (BuiltInCategory.ToString()) plus a "default" entry, and it is cached in a static field,
        /// so every instance of the control reuses one parsed copy.
        /// </summary>
        private static Dictionary<string, List<HeuristicKeyModel>> HelperPoints
        {
            get
            {
                // Once parsed, later calls return the cached dictionary without touching the
                // assembly resources.
                if (_helperPoints != null) return _helperPoints;

                var assembly = typeof(TagPositionControl).Assembly;
                var resourceNames = assembly.GetManifestResourceNames();
                // The suffix match is case-insensitive, so the resource is found whatever
                // namespace prefix the build gives it.
                var resourceName = resourceNames.FirstOrDefault(s => s.EndsWith("HeuristicKeysPosition.json", StringComparison.OrdinalIgnoreCase));

                using (var stream = assembly.GetManifestResourceStream(resourceName))
                using (var reader = new StreamReader(stream))
                {
                    // Each list entry holds a point Id and its Top/Left canvas coordinates, which
                    // LoadHelperPoints treats as the point's center.
                    _helperPoints = JsonConvert.DeserializeObject<Dictionary<string, List<HeuristicKeyModel>>>(reader.ReadToEnd());
                    return _helperPoints;
                }
            }
        }

        private readonly Document _document;
        private readonly ElementCategoryModel _categoryModel;
        /// <summary>
        /// Holds the tag being dragged or most recently activated. ContainerCanvas_OnDrop snaps it,
        /// DragOver moves it, and SetDataContext uses it to skip re-activating the same tag.
        /// </summary>
        private ElementTag _dragObject = null;
        private readonly IEnumerable<IElementType> _systemTypes;
        private readonly TagTypeRepository _tagTypeRepository;
        private readonly ElementFilterService _filterService;
        private readonly TagPropertiesCollectionViewModel _tagPropertiesCollection;
        private readonly UnitConvertService _unitConvert;
        private readonly IElementTypeSelectionFilter _elementTypeSelectionFilter;
        private Point _initialMousePosition;
        /// <summary>
        /// Supplies the left button state and the mouse position relative to ContainerCanvas; the
        /// internal setter allows another provider to be assigned after construction.
        /// </summary>
        internal IMouseInputProvider MouseInputProvider { get; set; }
        /// <summary>
        /// Captured on right-click so a tag added from the context menu appears where the menu was
        /// opened.
        /// </summary>
        private Point _mouseRightButtonDownPosition;
        /// <summary>
        /// The tag that the tag-type combo box edits in cmbTagType_SelectionChanged; ClearSelection
        /// resets it to null.
        /// </summary>
        private ElementTag _lastActivatedTag = null;
        /// <summary>
        /// The first entry is always the "&lt;None&gt;" item, followed by the document's filters.
        /// The same list instance is passed to every TagPropertiesViewModel and to
        /// ComboBoxElementFilter, and ReloadFilters refills it in place.
        /// </summary>
        private List<ElementFilterModel> _filterModels;
        private IList<FabricationServiceViewModel> _fabricationServices;
        private static Dictionary<string, List<HeuristicKeyModel>> _helperPoints;

        /// <summary>
        /// Raised to minimize the host window while the user picks elements in the model, and to
        /// restore it afterwards.
        /// </summary>
        public event WindowStateChangeRequest WindowStateChangeRequested;

        /// <summary>
        /// The order matters here. _unitConvert must be set before SetBindings, because SetBindings
        /// uses its converters. The tag properties collection must exist before AlternateParams,
        /// which wraps it. Helper points must be on the canvas before their visibility is set.
        /// </summary>
        public TagPositionControl(UIDocument uiDocument, ElementInfoModel elementInfo, ElementCategoryModel categoryModel, UnitConvertService unitConvertService, IList<FabricationServiceViewModel> fabricationServices)
        {
            InitializeComponent();
            ElementInfo = elementInfo;
            _document = uiDocument.Document;
            _categoryModel = categoryModel;
            _unitConvert = unitConvertService;
            _fabricationServices = fabricationServices;

            _tagTypeRepository = new TagTypeRepository(_document, elementInfo);
            var systemService = new MepSystemService(_document);
            // System types for the element's system category; every tag view model created here
            // receives this same sequence.
            _systemTypes = systemService.GetSystemTypesList(elementInfo.SystemCategory);
            _filterService = new ElementFilterService(_document);
            // Index 0 is the "<None>" entry with Id 0, pre-selected. ReloadFilters relies on it
            // staying first.
            _filterModels = new List<ElementFilterModel>() { new ElementFilterModel { Name = "<None>", Id = 0, Selected = true } };
            _filterModels.AddRange(_filterService.GetFilterModels(elementInfo.ElementCategory));
            _elementTypeSelectionFilter = new ElementTypeSelectionFilter(uiDocument, categoryModel.Link);
            // The selection filter brackets an in-model pick with these two events, which are
            // forwarded as Minimized and then Normal window states.
            _elementTypeSelectionFilter.SelectionRequested += _elementTypeSelectionFilter_SelectionRequested;
            _elementTypeSelectionFilter.SelectionEnded += _elementTypeSelectionFilter_SelectionEnded;
            // The bindings have no explicit source, so they resolve against whichever DataContext
            // is set next, here the tag properties collection.
            SetBindings();
            _tagPropertiesCollection = new TagPropertiesCollectionViewModel(_tagTypeRepository.DocumentTagTypes);
            DataContext = _tagPropertiesCollection;
            // The control and the tab control share one collection, so the settings tabs always
            // show the tags currently activated.
            TagSettingTabControl.DataContext = _tagPropertiesCollection;
            AlternateParams = new AlternateParamsViewModel(elementInfo, _tagPropertiesCollection);
            CustomParamsPopup.DataContext = AlternateParams;
            TextBlockElementCategory.Text = categoryModel.GroupName;
            MouseInputProvider = new MouseInputProvider();

            // Categories without element types cannot use the Types tab.
            TypesTabItem.IsEnabled = !ElementInfo.NoTypes;

            // LoadHelperPoints adds the point controls that SetHelperPointsVisibility(false) then
            // hides. The toggle handler is attached last, so it only reacts to later user changes.
            LoadElementImage();
            LoadHelperPoints();
            InitAddTagMenuItem();
            SetTagSettingGroupBoxEnabled(false);
            SetFiltersVisibility();
            InitFilterEditButton();
            SetHelperPointsVisibility(false);
            InitButtonForcePreferredPoints();

            // AddHandler catches the ScrollChanged event bubbling up from the list view's inner
            // ScrollViewer, which CustomParamListView_ScrollChanged uses to add room for the
            // scrollbar.
            CustomParamListView.AddHandler(ScrollViewer.ScrollChangedEvent,
                new ScrollChangedEventHandler(CustomParamListView_ScrollChanged));
        }

        private void _elementTypeSelectionFilter_SelectionEnded()
        {
            WindowStateChangeRequested?.Invoke(WindowState.Normal);
        }

        private void _elementTypeSelectionFilter_SelectionRequested()
        {
            WindowStateChangeRequested?.Invoke(WindowState.Minimized);
        }

        /// <summary>
        /// Binds the minimum-length and minimum-pipe-size boxes to the active view model through
        /// unit converters and validation rules. With LostFocus as the trigger, a typed value is
        /// not pushed until focus leaves, which is why several methods call UpdateSource by hand
        /// before switching or reading tags.
        /// </summary>
        private void SetBindings()
        {
            var lengthBinding = new Binding("MinLengthToIgnore")
            {
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.LostFocus,
                Converter = _unitConvert.LengthValueConverter(),
                ValidationRules = { _unitConvert.LengthValidationRule() }
            };
            TextBoxMinLengthToIgnore.SetBinding(TextBox.TextProperty, lengthBinding);

            var pipeSizeBinding = new Binding("MinSizeToIgnore")
            {
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.LostFocus,
                Converter = _unitConvert.PipeSizeValueConverter(),
                ValidationRules = { _unitConvert.PipeSizeValidationRule() }
            };
            TextBoxPipeSizeFilter.SetBinding(TextBox.TextProperty, pipeSizeBinding);
        }

        private void InitButtonForcePreferredPoints()
        {
            ButtonForcePreferredPoints.Toggled += ButtonForcePreferredPoints_OnChecked;
        }

        private void InitFilterEditButton()
        {
        }

        /// <summary>
        /// Looks up an icon named after the category, for example OST_PipeCurves.png. When one
        /// exists, it replaces the default duct shape and is centered at 80% opacity.
        /// </summary>
        private void LoadElementImage()
        {
            var bitmapImage = Images.ConvertBitmapSource($"{ElementInfo.ElementCategory}.png");

            // With no icon for the category, MainDuctShape stays visible as the picture.
            if (bitmapImage is null) return;

            MainDuctShape.Visibility = Visibility.Hidden;
            ElementIcon.Source = bitmapImage;
            var image = ElementIcon.Source as BitmapSource;
            // Centers the image on the canvas: a 300x200 canvas with a 100x50 image gives left 100
            // and top 75.
            var left = (ContainerCanvas.Width - image.Width) / 2;
            var top = (ContainerCanvas.Height - image.Height) / 2;
            Canvas.SetTop(ElementIcon, top);
            Canvas.SetLeft(ElementIcon, left);
            ElementIcon.Opacity = .8;
        }

        /// <summary>
        /// Shows only the filter panels that apply to this category; each panel is either Visible
        /// or Collapsed.
        /// </summary>
        private void SetFiltersVisibility()
        {
            CurveElementFilterGroupBox.Visibility = ElementInfo.IsCurveElement ? Visibility.Visible : Visibility.Collapsed;

            var showPipeGrid = ElementInfo.ElementCategory == BuiltInCategory.OST_PipeCurves;
            PipeSizeFilterPanel.Visibility = showPipeGrid ? Visibility.Visible : Visibility.Collapsed;

            var fabricationFilter = ElementInfo.Fabrication;
            FabricationServiceBox.Visibility = fabricationFilter ? Visibility.Visible : Visibility.Collapsed;
            // Fabrication elements use the fabrication service filter instead of the MEP system
            // filter, so exactly one of the two boxes is visible.
            MepSystemGroupBox.Visibility = fabricationFilter ? Visibility.Collapsed : Visibility.Visible;

            var isWire = ElementInfo.ElementCategory == BuiltInCategory.OST_Wire;
            WireShapeGrid.Visibility = isWire ? Visibility.Visible : Visibility.Collapsed;

            // The direction filter applies to curve elements and to duct fittings.
            DirectionGrid.Visibility = ElementInfo.IsCurveElement || ElementInfo.ElementCategory == BuiltInCategory.OST_DuctFitting ? Visibility.Visible : Visibility.Collapsed;

            NestedFamilyFilterGrid.Visibility = ElementInfo.ContainNestedFamilies ? Visibility.Visible : Visibility.Collapsed;
            SingleTagPerRackGrid.Visibility = ElementInfo.AllowSingleTagPerRack ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Places one HelperPoint per entry of the category's layout, or of the "default" layout
        /// when the category has no entry of its own.
        /// </summary>
        private void LoadHelperPoints()
        {
            var categoryKey = ElementInfo.ElementCategory.ToString();
            var points = HelperPoints.ContainsKey(categoryKey) ? HelperPoints[categoryKey] : HelperPoints["default"];

            foreach (var keyModel in points)
            {
                var helperPoint = new HelperPoint(keyModel.Id);
                ContainerCanvas.Children.Add(helperPoint);
                // The JSON coordinates mark the point's center, so half the control's size is
                // subtracted: Top 100 on a 10-unit-high point gives a canvas top of 95.
                Canvas.SetTop(helperPoint, keyModel.Top - helperPoint.Height / 2d);
                Canvas.SetLeft(helperPoint, keyModel.Left - helperPoint.Width / 2d);
                // A fixed ZIndex of 90 keeps the helper points layered consistently against other
                // canvas children.
                Panel.SetZIndex(helperPoint, 90);
            }
        }

        /// <summary>
        /// Fills the three "add tag" submenus from the repository. Each submenu is disabled when
        /// its list is empty; the multi-category menu also needs AllowMultiCategoryTag, and the
        /// spot elevation menu needs a category that has types.
        /// </summary>
        private void InitAddTagMenuItem()
        {
            foreach (var item in _tagTypeRepository.TargetCategoryTagFamilySymbolList)
            {
                AddNewItemToTagContextMenu(item);
            }
            AddNewTagMenuItem.IsEnabled = _tagTypeRepository.TargetCategoryTagFamilySymbolList.Any();

            foreach (var item in _tagTypeRepository.DocumentMultiCategoryTagFamilySymbolList)
            {
                AddNewItemToMultiCategoryTagContextMenu(item);
            }
            AddMultiCategoryTagMenuItem.IsEnabled = ElementInfo.AllowMultiCategoryTag && _tagTypeRepository.DocumentMultiCategoryTagFamilySymbolList.Any();

            foreach (var item in _tagTypeRepository.DocumentSpotElevationTagFamilySymbolList)
            {
                AddNewItemToSpotElevationTagContextMenu(item);
            }
            AddSpotElevationTagMenuItem.IsEnabled = !ElementInfo.NoTypes && _tagTypeRepository.DocumentSpotElevationTagFamilySymbolList.Any();
        }

        /// <summary>
        /// Restores a saved layout. Existing tags and helper point groups are cleared, the settings
        /// area is disabled until a tag is clicked, and each saved view model is re-added. A null
        /// categorySetting turns the preferred-points toggle off.
        /// </summary>
        internal void SetPreviousSelectTags(List<TagPropertiesViewModel> selectedTags, CategorySettingModel categorySetting)
        {
            ClearOldTags();
            SetTagSettingGroupBoxEnabled(false);

            ButtonForcePreferredPoints.IsOn = categorySetting?.ManualPreferredLocations ?? false;

            foreach (var tag in selectedTags)
            {
                AddNewTagToCanvas(tag);
            }
        }

        /// <summary>
        /// The children are copied with ToList first, because removing from Children while
        /// enumerating it directly would fail.
        /// </summary>
        private void ClearOldTags()
        {
            var tags = ContainerCanvas.Children.OfType<ElementTag>().ToList();
            foreach (var tag in tags)
            {
                ContainerCanvas.Children.Remove(tag);
            }
            // Helper points keep their own groups of tags, so these groups are emptied too;
            // otherwise they would still refer to the removed tags.
            foreach (var helperPoint in GetHelperPoints())
            {
                helperPoint.ClearTagGroup();
            }
        }

        /// <summary>
        /// Every menu item carries its TagTypeModel in Tag, and all three submenus share
        /// AddTagMenuItemClick, which reads it back.
        /// </summary>
        private void AddNewItemToTagContextMenu(TagTypeModel tagInfo)
        {
            MenuItem newItem = new MenuItem
            {
                Header = new TextBlock() { Text = tagInfo.Name },
                Tag = tagInfo
            };
            newItem.Click += AddTagMenuItemClick;
            AddNewTagMenuItem.Items.Add(newItem);
        }
        private void AddNewItemToMultiCategoryTagContextMenu(TagTypeModel tagInfo)
        {
            MenuItem newItem = new MenuItem
            {
                Header = new TextBlock() { Text = tagInfo.Name },
                Tag = tagInfo
            };
            newItem.Click += AddTagMenuItemClick;
            AddMultiCategoryTagMenuItem.Items.Add(newItem);
        }

        private void AddNewItemToSpotElevationTagContextMenu(TagTypeModel tagInfo)
        {
            MenuItem newItem = new MenuItem
            {
                Header = new TextBlock() { Text = tagInfo.Name },
                Tag = tagInfo
            };
            newItem.Click += AddTagMenuItemClick;
            AddSpotElevationTagMenuItem.Items.Add(newItem);
        }

        /// <summary>
        /// Adds the chosen tag type at the right-click position, unless a tag with the same TagId
        /// is already on the canvas. Every other tag is reset to normal appearance, and the new tag
        /// becomes the active one.
        /// </summary>
        private void AddTagMenuItemClick(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            var tagInfo = menuItem?.Tag as TagTypeModel;
            if (tagInfo is null) return;

            if (IsTagSelected(tagInfo)) return;

            foreach (var tag in GetTagsInDocument())
                tag.SetNormalAppearances();

            var tagElement = AddNewTagToCanvas(tagInfo, _mouseRightButtonDownPosition);
            // Called with no name, so PropertyChanged carries a null property name, which WPF
            // treats as all properties changed.
            OnPropertyChanged();
            SetDataContext(tagElement);
            tagElement.SetActiveModeAppearances();
        }

        /// <summary>
        /// Wraps a new default TagSettingModel, positioned at targetPoint, in a view model that
        /// shares this control's system types, filter list and fabrication services.
        /// </summary>
        private ElementTag AddNewTagToCanvas(TagTypeModel tagTypeModel, Point targetPoint)
        {
            var tagSettingModel = TagSettingModel.Default(ElementInfo);
            tagSettingModel.AbsolutePosition = targetPoint;

            var tagPropertiesViewModel = new TagPropertiesViewModel(
                tagTypeModel,
                tagSettingModel,
                ElementInfo,
                _categoryModel,
                _systemTypes,
                _filterModels,
                _fabricationServices);

            return AddNewTagToCanvas(tagPropertiesViewModel);
        }

        /// <summary>
        /// Creates the on-canvas marker for a view model, wires its mouse and property events,
        /// places it at the stored absolute position and snaps it to a helper point.
        /// </summary>
        private ElementTag AddNewTagToCanvas(TagPropertiesViewModel tagPropertiesViewModel)
        {
            var tagElement = new ElementTag(tagPropertiesViewModel);
            tagElement.MouseMove += Tag_MouseMove;
            tagElement.MouseLeftButtonDown += Tag_MouseLeftButtonDown;
            tagElement.TagPropertiesViewModel.PropertyChanged += TagPropertiesViewModelPropertyViewModelChanged;
            ContainerCanvas.Children.Add(tagElement);
            Canvas.SetTop(tagElement, tagPropertiesViewModel.AbsolutePosition.Y);
            Canvas.SetLeft(tagElement, tagPropertiesViewModel.AbsolutePosition.X);
            // Measure and Arrange give the tag a real ActualWidth/ActualHeight now, so the
            // centroid distance used for snapping is correct before the first layout pass.
            tagElement.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            tagElement.Arrange(new Rect(0, 0, tagElement.DesiredSize.Width, tagElement.DesiredSize.Height));

            // Tags added from the menu have no HelperPointId and go to the nearest unoccupied
            // point. Restored tags rejoin the point saved with them.
            if (string.IsNullOrEmpty(tagElement.HelperPointId))
                MoveTagToNearestHelperPoint(tagElement, true);
            else
                MoveTagToTargetHelperPoint(tagElement, tagElement.HelperPointId);

            OnPropertyChanged("Tags");

            return tagElement;
        }

        /// <summary>
        /// When no helper point has the given id, the tag stays at its absolute position and joins
        /// no group.
        /// </summary>
        private void MoveTagToTargetHelperPoint(ElementTag tag, string tagHelperPointId)
        {
            var point = GetHelperPoints().FirstOrDefault(p => p.PointId == tagHelperPointId);
            point?.AddTagToGroup(tag);
        }

        /// <summary>
        /// Forwards each tag view model's property names through this control's own PropertyChanged
        /// event.
        /// </summary>
        private void TagPropertiesViewModelPropertyViewModelChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Starts a WPF drag only while the left button is held. DoDragDrop blocks until the drop
        /// or cancel, and during that time ContainerCanvas_OnDragOver moves the tag and
        /// ContainerCanvas_OnDrop snaps it.
        /// </summary>
        private void Tag_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (MouseInputProvider.LeftButtonState != MouseButtonState.Pressed) return;

                var dragObject = (ElementTag)sender;
                dragObject.SetActiveModeAppearances();
                _dragObject = dragObject;

                DragDrop.DoDragDrop(dragObject, dragObject, DragDropEffects.Move);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// A dropped tag snaps to the nearest helper point, occupied or not, and then _dragObject
        /// is cleared.
        /// </summary>
        internal void ContainerCanvas_OnDrop(object sender, DragEventArgs e)
        {
            if (_dragObject != null)
            {
                MoveTagToNearestHelperPoint(_dragObject);
            }

            ExitDrag();
        }

        /// <summary>
        /// Keeps the dragged tag centered under the cursor: mouse at (120,80) with a 40x20 tag
        /// gives left 100 and top 70.
        /// </summary>
        private void ContainerCanvas_OnDragOver(object sender, DragEventArgs e)
        {
            if (_dragObject == null) return;

            var mousePosition = e.GetPosition(ContainerCanvas);
            Canvas.SetTop(_dragObject, mousePosition.Y - _dragObject.ActualHeight / 2);
            Canvas.SetLeft(_dragObject, mousePosition.X - _dragObject.ActualWidth / 2);
        }

        /// <summary>
        /// Clicking a tag makes it the active tag shown in the settings area.
        /// </summary>
        private void Tag_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var element = (ElementTag)sender;
            if (element == null) return;
            SetDataContext(element);
        }

        /// <summary>
        /// Adds the tag to the group of the helper point whose center is closest, in straight-line
        /// distance, to the tag's center. With skipOccupiedPoints, points already named as some
        /// tag's HelperPointId are left out, but only while the number of distinct ids is below the
        /// number of helper points; otherwise every point remains a candidate.
        /// </summary>
        private void MoveTagToNearestHelperPoint(ElementTag tag,
            bool skipOccupiedPoints = false)
        {
            HelperPoint nearestPoint = null;
            double distance = double.MaxValue;
            var helperPoints = GetHelperPoints();
            var tags = GetTagsInDocument();

            if (skipOccupiedPoints)
            {
                var occupiedPoints = tags.Select(t => t.HelperPointId).Distinct();
                var totalPoints = helperPoints.Count();
                if (occupiedPoints.Count() < totalPoints)
                    helperPoints = helperPoints.Where(h => !occupiedPoints.Contains(h.PointId));
            }

            foreach (var point in helperPoints)
            {
                var distCalc = GetDistance(tag, point);
                // The strict comparison means a tie keeps the earlier point in canvas child order.
                if (distCalc < distance)
                {
                    nearestPoint = point;
                    distance = distCalc;
                }
            }

            // With no helper points on the canvas, nearestPoint stays null and the tag is left
            // unchanged.
            nearestPoint?.AddTagToGroup(tag);
        }

        /// <summary>
        /// Returns the center of a canvas child from its Canvas.Top/Left and actual size. An
        /// element with no size yet is measured and arranged first, so it does not count as a
        /// zero-size point.
        /// </summary>
        private Point GetCentroidPoint(FrameworkElement control)
        {
            if (control.ActualHeight <= 0 && control.ActualWidth <= 0)
            {
                control.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                control.Arrange(new Rect(0, 0, control.DesiredSize.Width, control.DesiredSize.Height));
            }

            var elementTop = Canvas.GetTop(control);
            var elementLeft = Canvas.GetLeft(control);
            var width = control.ActualWidth;
            var height = control.ActualHeight;
            // For left 100, top 50, width 40 and height 20, the center is (120, 60).
            return new Point(elementLeft + width / 2.0, elementTop + height / 2);
        }

        private double GetDistance(FrameworkElement a, FrameworkElement b)
        {
            // A null element gets the largest distance, so it can never be chosen as nearest.
            if (a == null || b == null) return double.MaxValue;
            var pointA = GetCentroidPoint(a);
            var pointB = GetCentroidPoint(b);

            return Math.Sqrt(Math.Pow(pointB.X - pointA.X, 2) + Math.Pow(pointB.Y - pointA.Y, 2));
        }

        /// <summary>
        /// Helper points and tags live side by side in ContainerCanvas.Children; the lazy query
        /// always reflects the current children.
        /// </summary>
        private IEnumerable<HelperPoint> GetHelperPoints()
        {
            return ContainerCanvas.Children.OfType<HelperPoint>();
        }

        private void ExitDrag()
        {
            _dragObject = null;
        }

        /// <summary>
        /// Makes a tag the active one. It returns early if the tag is already the drag object or
        /// already in the collection. Pending text edits are committed to the outgoing view model
        /// before the collection changes. Without Ctrl the collection is replaced; with Ctrl the
        /// tag is added. All settings combos are then refilled from the collection.
        /// </summary>
        private void SetDataContext(ElementTag activeTag)
        {
            if (_dragObject == activeTag) return;
            if (_tagPropertiesCollection.ContainsItems(activeTag.TagPropertiesViewModel)) return;

            _dragObject = activeTag;
            _lastActivatedTag = activeTag;
            _initialMousePosition = GetMousePositionInContainerCanvas();

            // Forcing TwoWay binding to update source
            TextBoxMinLengthToIgnore.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            TextBoxPipeSizeFilter.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();

            // Holding Ctrl keeps the previously activated view models, so the settings UI edits
            // several tags together.
            if (!IsCtrlDown()) _tagPropertiesCollection.Clear();
            _tagPropertiesCollection.AddItem(_dragObject.TagPropertiesViewModel);

            // Rebuilt on every activation; the keys are the stored setting and the strings are
            // what the combo shows.
            ComboxDisplayElevation.ItemsSource = new List<KeyValuePair<SpotDisplayElevationOption, string>>()
                {
                    new KeyValuePair<SpotDisplayElevationOption, string>(SpotDisplayElevationOption.ActualElevation, "Actual (Selected) Elevation" ),
                    new KeyValuePair<SpotDisplayElevationOption, string>(SpotDisplayElevationOption.TopElevation, "Top Elevation" ),
                    new KeyValuePair<SpotDisplayElevationOption, string>(SpotDisplayElevationOption.BottomElevation, "Bottom Elevation" ),
                    new KeyValuePair<SpotDisplayElevationOption, string>(SpotDisplayElevationOption.TopAndBottomElevation, "Top & Bottom Elevation" )
                };

            // InvalidElementId stands for the "<Current Level>" choice and is always first,
            // followed by the document's levels sorted by ascending elevation.
            var levelPairs = new[] { new KeyValuePair<ElementId, string>(ElementId.InvalidElementId, "<Current Level>") }
                .Concat(new FilteredElementCollector(_document).OfClass(typeof(Level)).Cast<Level>()
                    .OrderBy(l => l.Elevation).Select(l => new KeyValuePair<ElementId, string>(l.Id, l.Name))).ToList();
            ComboxRelativeSpotElevation.ItemsSource = levelPairs;

            AlternateParams.Refresh();

            ComboBoxWireShapeFilter.ItemsSource = _tagPropertiesCollection.WireShapeFilter;
            // Called with null arguments only to refresh the combo's summary text from the new
            // items; the handler ignores its arguments.
            ComboBoxWireShapeFilter_OnCheckChanged(null, null);

            ComboBoxDirectionFilter.ItemsSource = _tagPropertiesCollection.DirectionFilter;
            ComboBoxDirectionFilter_OnCheckChanged(null, null);

            // Only the visible system or fabrication box is filled, and it is disabled when the
            // collection offers no choices.
            if (MepSystemGroupBox.Visibility == Visibility.Visible)
            {
                MepSystemGroupBox.IsEnabled = _tagPropertiesCollection.SystemTypeFilter.Any();

                ComboBoxSystemTypeFilter.SetItems(_tagPropertiesCollection.SystemTypeFilter);
            }

            if (FabricationServiceBox.Visibility == Visibility.Visible)
            {
                FabricationServiceBox.IsEnabled = _tagPropertiesCollection.FabricationServiceFilter.Any();

                ComboBoxServiceFilter.SetItems(_tagPropertiesCollection.FabricationServiceFilter);
            }

            ComboBoxElementFilter.ItemsSource = _filterModels;

            ElementTypeTree.ItemsSource = _tagPropertiesCollection.ElementTypes;
            ElementTypeTree.SelectionFilter = _elementTypeSelectionFilter;

            SetTagSettingGroupBoxEnabled(true);
        }

        private Point GetMousePositionInContainerCanvas()
        {
            return MouseInputProvider.GetMousePoint(ContainerCanvas);
        }

        /// <summary>
        /// Produces one TagSettingModel per tag on the canvas, in child order. Nullable flags map
        /// through == true, so null becomes false. Missing sizes become 0, and a missing leader
        /// mode becomes Auto. Alternate and custom parameter lists are kept only when
        /// ParameterAlternate is true, and are empty otherwise.
        /// </summary>
        public ElementCategoryTagSettingsModel GetTagSettings()
        {
            // Forcing TwoWay binding to update source
            TextBoxMinLengthToIgnore.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            TextBoxPipeSizeFilter.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            var tagSettingModels = new List<TagSettingModel>();
            foreach (var tag in GetTagsInDocument())
            {
                var propertyVm = tag.TagPropertiesViewModel;
                var tagSettingModel = new TagSettingModel()
                {
                    TagId = propertyVm.TagType.TagId,
                    TagTitle = propertyVm.TagType.Name,
                    AbsolutePosition = tag.GetPosition(),
                    HelperPointId = tag.HelperPointId,
                    RemoveTagOptions = propertyVm.GetRemoveTagOptions(),
                    SpotDisplayElevation = propertyVm.GetSpotDisplayElevationSetting(),
                    SpotRelativeLevel = propertyVm.GetSpotRelativeLevelSetting(),
                    FamilyTypes = propertyVm.GetElementTypes(),
                    AlternateDistance = propertyVm.GetAlternateDistance(),
                    AlternateParameters = propertyVm.ParameterAlternate == true ? propertyVm.AlternateParameters : new List<int>(),
                    CustomParameters = propertyVm.ParameterAlternate == true ? propertyVm.CustomParameters : new List<string>(),
                    AlternateElementDirection = propertyVm.ElementDirectionAlternate == true,
                    AllowTagOverlapHost = propertyVm.AllowTagOverlapHost == true,
                    AlternateTagText = propertyVm.TagTextAlternate == true,
                    AlternateStartEndRoute = propertyVm.StartEndRouteAlternate == true,
                    TagElementInAssembly = propertyVm.TagElementsInAssembly == true,
                    TagElementsInNestedFamilies = propertyVm.TagElementsInNestedFamilies == true,
                    TagElementsInAssociatedLevelOnly = propertyVm.TagElementsInAssociatedLevelOnly == true,
                    MinLengthToIgnore = propertyVm.MinLengthToIgnore ?? 0,
                    MinSizeToIgnore = propertyVm.MinSizeToIgnore ?? 0,
                    TagLeaderMode = propertyVm.TagLeaderMode ?? Models.TagLeaderMode.Auto,
                    TagRotation = propertyVm.GetRotationSetting(),
                    ElementCategoryId = (int)ElementInfo.ElementCategory,
                    ElementCategory = _categoryModel.CategoryName,
                    DirectionFilter = propertyVm.GetDirectionFilterOption(),
                    WireShapeFilter = propertyVm.GetWireShapeFilterOption(),
                    SystemTypes = propertyVm.GetSystemTypes(),
                    FabricationSystemTypes = propertyVm.GetFabricationServices(),
                    ElementFilter = propertyVm.GetElementFilterModel(),
                    TagClustering = propertyVm.TagClustering == true,
                    TagClusterCounterParameter = propertyVm.TagClusterCounterParameter,
                    SingleTagPerRack = propertyVm.SingleTagPerRack == true,
                };
                tagSettingModels.Add(tagSettingModel);
            }

            // The toggle state is saved alongside the tags, and SetPreviousSelectTags reads it
            // back as ManualPreferredLocations.
            return new ElementCategoryTagSettingsModel(_categoryModel)
            {
                TagSettings = tagSettingModels,
                ManualPreferredLocations = ButtonForcePreferredPoints.IsOn
            };
        }

        private void ContainerCanvas_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Stored for AddTagMenuItemClick, which runs later from the context menu.
            _mouseRightButtonDownPosition = GetMousePositionInContainerCanvas();
        }

        /// <summary>
        /// Removes the tag that ActivateTagRemoveMenuItem attached to the menu item when the menu
        /// opened. The item's Tag is then cleared and the item disabled, so the same tag cannot be
        /// removed twice.
        /// </summary>
        private void RemoveTagMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var menuItem = (sender as MenuItem);
            var item = menuItem?.Tag as ElementTag;
            if (item == null) return;

            ContainerCanvas.Children.Remove(item);
            item.TagGroup?.DeleteTagFromGroup(item);
            menuItem.Tag = null;
            menuItem.IsEnabled = false;
            OnPropertyChanged("Tags");
        }

        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            ActivateTagRemoveMenuItem();
        }

        /// <summary>
        /// Enables Remove only when the mouse, at the moment the menu opens, is over a tag; the
        /// first tag in child order that passes the hit test is taken.
        /// </summary>
        private void ActivateTagRemoveMenuItem()
        {
            var mousePosition = GetMousePositionInContainerCanvas();
            RemoveTagMenuItem.IsEnabled = false;
            RemoveTagMenuItem.Tag = null;

            foreach (var tag in GetTagsInDocument())
            {
                if (tag.HitTest(mousePosition))
                {
                    RemoveTagMenuItem.IsEnabled = true;
                    RemoveTagMenuItem.Tag = tag;
                    break;
                }
            }
        }

        internal IEnumerable<ElementTag> GetTagsInDocument()
        {
            return ContainerCanvas.Children.OfType<ElementTag>();
        }

        /// <summary>
        /// True when a tag with the same TagId is already placed on the canvas, whether or not it
        /// is currently selected.
        /// </summary>
        private bool IsTagSelected(TagTypeModel tagSymbol)
        {
            var tagsInDocument = GetTagsInDocument();
            if (tagsInDocument.Any(t => t.TagPropertiesViewModel.TagType.TagId == tagSymbol.TagId))
                return true;
            return false;
        }

        /// <summary>
        /// Clicks below the top of the settings tab control are ignored. Otherwise the topmost tag
        /// under the mouse, by ZIndex, becomes the drag and active tag. Tags not hit are reset to
        /// normal appearance unless Ctrl is held, and the settings area is enabled only when a tag
        /// was hit.
        /// </summary>
        private void ContainerCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var mousePosition = GetMousePositionInContainerCanvas();
            if (mousePosition.Y > Canvas.GetTop(TagSettingTabControl)) return;

            ElementTag clickedTag = null;
            foreach (var tag in GetTagsInDocument())
            {
                if (tag.HitTest(mousePosition))
                {
                    // On equal ZIndex the first hit tag in child order is kept.
                    if (clickedTag == null || Panel.GetZIndex(tag) > Panel.GetZIndex(clickedTag))
                        clickedTag = tag;
                }
                else if (!IsCtrlDown())
                {
                    tag.SetNormalAppearances();
                }
            }

            _dragObject = clickedTag;
            _lastActivatedTag = clickedTag;
            SetTagSettingGroupBoxEnabled(clickedTag != null);
        }

        private bool IsCtrlDown()
        {
            return Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
        }

        /// <summary>
        /// Switches the settings area on or off and recomputes which optional groups apply.
        /// GroupBoxAlternate appears only when the category has alternate parameters, and tag
        /// clustering is hidden for curve elements.
        /// </summary>
        private void SetTagSettingGroupBoxEnabled(bool active)
        {
            TagSettingTabControl.IsEnabled = active;
            SelectionRequiredLabel.Visibility = active ? Visibility.Collapsed : Visibility.Visible;
            GroupBoxAlternate.Visibility = ElementInfo.AlternateParameters?.Any() == true ? Visibility.Visible : Visibility.Collapsed;
            GridTagClustering.Visibility = ElementInfo.IsCurveElement ? Visibility.Collapsed : Visibility.Visible;
            // Before the editors are emptied, the pending text box values are committed to the
            // view models that are leaving, so typed values are not lost.
            if (!active)
            {
                // Forcing TwoWay binding to update source
                TextBoxMinLengthToIgnore.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
                TextBoxPipeSizeFilter.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();

                _tagPropertiesCollection.Clear();
                ElementTypeTree.Clear();
                ComboBoxElementFilter.Tag = null;
                ComboBoxElementFilter.ItemsSource = null;

                ComboBoxDirectionFilter.ItemsSource = null;

                AlternateParams.Clear();

                ComboBoxSystemTypeFilter.ClearItems();
                ComboBoxServiceFilter.ClearItems();
            }
        }

        /// <summary>
        /// Public so the hosting window can route its key presses here; Delete removes every
        /// selected tag.
        /// </summary>
        public void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
                RemoveActiveTag();
        }

        /// <summary>
        /// Snapshots the selected tags before removing them. Each one is unsubscribed from its view
        /// model, taken off the canvas and removed from its helper point group, and "Tags" is
        /// raised once per tag removed.
        /// </summary>
        private void RemoveActiveTag()
        {
            var tags = GetTagsInDocument().Where(t => t.IsSelected).ToList();
            foreach (var tag in tags)
            {
                tag.TagPropertiesViewModel.PropertyChanged -= TagPropertiesViewModelPropertyViewModelChanged;
                ContainerCanvas.Children.Remove(tag);
                tag.TagGroup?.DeleteTagFromGroup(tag);
                OnPropertyChanged("Tags");
            }
        }

        /// <summary>
        /// Applies the chosen tag type to the last activated tag. It does nothing when there is no
        /// such tag, no selection, or the tag's Title already equals the chosen name.
        /// </summary>
        private void cmbTagType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_lastActivatedTag == null) return;

            var editedValue = sender as ComboBox;
            var selectedTagType = editedValue?.SelectedItem as TagTypeModel;
            if (selectedTagType == null) return;
            if (_lastActivatedTag.TagPropertiesViewModel.Title == selectedTagType.Name) return;

            _lastActivatedTag.SetTagType(selectedTagType);
            // Notifies the collection's listeners so the settings UI shows the new tag type.
            _tagPropertiesCollection.RaisePropertyChanged();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Shows the selected directions as comma-joined titles, so items titled A and B give
        /// "A,B"; with none selected the text is empty.
        /// </summary>
        private void ComboBoxDirectionFilter_OnCheckChanged(object sender, RoutedEventArgs e)
        {
            var selectedItems = ComboBoxDirectionFilter.Items.Cast<ElementDirectionModel>().Where((item) => item.Selected.GetValueOrDefault()).ToList();
            ComboBoxDirectionFilter.Text = selectedItems.Count == 0 ? string.Empty : String.Join(",", selectedItems.Select((t) => t.Title));
        }

        private void CustomParamListView_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Adds 14 units of right padding only while the content is taller than the viewport,
            // keeping the rows clear of the scrollbar.
            CustomParamListView.Padding = e.ExtentHeight > e.ViewportHeight
                ? new Thickness(0, 0, 14, 0) : new Thickness(0);
        }

        /// <summary>
        /// Opening the popup first empties the new-parameter text, so each opening starts with a
        /// blank entry.
        /// </summary>
        private void TglCustomParams_Click(object sender, RoutedEventArgs e)
        {
            if (TglCustomParams.IsChecked is true)
            {
                AlternateParams.NewParamText = string.Empty;
                CustomParamsPopup.IsOpen = true;
            }
            else
            {
                CustomParamsPopup.IsOpen = false;
            }
        }

        /// <summary>
        /// Closing the popup by any route unchecks its toggle and cancels every row still in edit
        /// mode, so no half-edited parameter remains.
        /// </summary>
        private void CustomParamsPopup_Closed(object sender, EventArgs e)
        {
            TglCustomParams.IsChecked = false;

            var editingItems = AlternateParams.CustomParams.Where(p => p.IsEditing).ToList();
            foreach (var item in editingItems)
                AlternateParams.CancelEditCommand.Execute(item);
        }

        /// <summary>
        /// A click inside the popup but outside the row being edited confirms that edit. If the row
        /// is still editing afterwards because the confirm did not finish it, the edit is
        /// cancelled.
        /// </summary>
        private void PopupContent_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var editingParam = AlternateParams.CustomParams.FirstOrDefault(p => p.IsEditing);
            if (editingParam == null) return;

            if (CustomParamListView.ItemContainerGenerator.ContainerFromItem(editingParam) is ListViewItem container
                && container.IsMouseOver) return;

            AlternateParams.ConfirmEditCommand.Execute(editingParam);
            if (editingParam.IsEditing)
                AlternateParams.CancelEditCommand.Execute(editingParam);
        }

        private void PopupResizeGrip_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            var newWidth = PopupSizeGrid.ActualWidth + e.HorizontalChange;
            // Resizing is refused below 160 units: an actual width of 200 dragged by -50 gives
            // 150, so the width stays at 200.
            if (newWidth >= 160)
                PopupSizeGrid.Width = newWidth;
        }

        /// <summary>
        /// Only helper points whose id contains "OUT" are toggled. Hidden points stay in Children,
        /// so GetHelperPoints and the nearest-point snapping still include them.
        /// </summary>
        private void SetHelperPointsVisibility(bool isVisible)
        {
            foreach (var child in ContainerCanvas.Children)
            {
                if (child is HelperPoint helperPoint &&
                    helperPoint.PointId?.Contains("OUT") == true)
                {
                    helperPoint.Visibility = isVisible ? Visibility.Visible : Visibility.Hidden;
                }
            }
        }

        private void ButtonForcePreferredPoints_OnChecked(object sender, RoutedEventArgs e)
        {
            // The toggle shows or hides the "OUT" helper points, and the toggle's name is raised
            // as a property change for listeners of this control.
            SetHelperPointsVisibility(ButtonForcePreferredPoints.IsOn);
            OnPropertyChanged("ButtonForcePreferredPoints");
        }

        private void ComboBoxWireShapeFilter_OnCheckChanged(object sender, RoutedEventArgs e)
        {
            // Same summary rule as the direction filter: comma-joined titles of the selected wire
            // shapes, or empty when none are selected.
            var selectedItems = ComboBoxWireShapeFilter.Items.Cast<WireShapeModel>().Where((item) => item.Selected.GetValueOrDefault()).ToList();
            ComboBoxWireShapeFilter.Text = selectedItems.Count == 0 ? string.Empty : String.Join(",", selectedItems.Select((t) => t.Title));
        }

        /// <summary>
        /// Resets every tag to normal appearance, forgets the drag and active tags, and disables
        /// the settings area, which also commits and clears the editors.
        /// </summary>
        internal void ClearSelection()
        {
            foreach (var tag in GetTagsInDocument())
                tag.SetNormalAppearances();

            _dragObject = null;
            _lastActivatedTag = null;
            SetTagSettingGroupBoxEnabled(false);
        }

        /// <summary>
        /// True when two tags on this page use the same tag type on the same element types.
        /// </summary>
        internal bool CheckTagsError()
        {
            // Each tag is validated against the full list of tags, and a single invalid tag makes
            // the page report an error.
            var tags = GetTagsInDocument().ToList();
            var duplicateTagType = new Exceptions.SettingErrors.DuplicateTagTypeValidation(tags);
            return tags.Any(t => duplicateTagType.Validate(t).IsValid == false);
        }

        /// <summary>
        /// Reads the document's element filters again after they changed; "<None>" stays first.
        /// </summary>
        internal void ReloadFilters()
        {
            // Removes every entry after index 0, relying on the constructor having added "<None>".
            // Refilling the same list keeps the references held by existing tag view models
            // current.
            _filterModels.RemoveRange(1, _filterModels.Count - 1);
            _filterModels.AddRange(_filterService.GetFilterModels(ElementInfo.ElementCategory));
            // While no tag is active the combo has no source, and SetDataContext assigns the
            // refreshed list later.
            if (ComboBoxElementFilter.ItemsSource == null) return;
            ComboBoxElementFilter.ItemsSource = null;
            // A List<T> raises no change notifications, so the source is set to null and back to
            // make the combo read the new entries.
            ComboBoxElementFilter.ItemsSource = _filterModels;
        }
    }
}
