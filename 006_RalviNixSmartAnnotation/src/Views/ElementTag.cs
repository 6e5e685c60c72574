/*
 * A Grid that draws one annotation tag: a bordered text block showing the summarized tag name,
 * plus a hidden warning badge, backed by a TagPropertiesViewModel. Border color and font weight
 * show its state: black for normal, blue for active after a mouse press, dark orange for warning
 * and red for error, with SetError choosing by error level. A tag can belong to a HelperPoint
 * group, which supplies its position id, its index and the z-index used to raise it. Hit testing
 * reads Canvas.Left and Canvas.Top together with the actual size, so the tag is expected to sit on
 * a Canvas.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using RalviNix.SmartAnnotation.Exceptions.SettingErrors;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.ViewModels;
using TagPropertiesViewModel = RalviNix.SmartAnnotation.ViewModels.TagPropertiesViewModel;

namespace RalviNix.SmartAnnotation.Views
{
    [Serializable]
    public class ElementTag : Grid
    {
        private HelperPoint _tagGroup;
        private Border _border;
        private WarningBadge _warningBadge;
        private string _helperPointId;

        public TagPropertiesViewModel TagPropertiesViewModel;

        public HelperPoint TagGroup => _tagGroup;

        /// <summary>
        /// Zero when the tag has no group; otherwise whatever the group's IndexOf returns.
        /// </summary>
        public int IndexInTagGroup => TagGroup?.IndexOf(this) ?? 0;

        /// <summary>
        /// Resolves to the TextBlock created in InitAppearances. Every method that changes the text
        /// or font weight relies on that child staying in the border.
        /// </summary>
        private TextBlock TextBlock => _border.Child as TextBlock;

        public bool IsSelected { get; private set; }

        public string HelperPointId => _helperPointId;

        public enum TagMode
        {
            Normal,
            Error,
            Active
        }

        /// <summary>
        /// The reference comparisons in SetNormalAppearances and SetActiveModeAppearances rely on
        /// each Brushes property returning the same instance every time.
        /// </summary>
        private Brush NormalModeColor => Brushes.Black;
        private Brush ActiveModeColor => Brushes.Blue;
        private Brush ErrorModeColor => Brushes.Red;
        private Brush WarningModeColor => Brushes.DarkOrange;

        internal ElementTag(TagPropertiesViewModel tagPropertiesViewModel)
        {
            TagPropertiesViewModel = tagPropertiesViewModel;
            // The id is copied at construction, and SetPositionId later updates both this copy and
            // the view model's.
            _helperPointId = tagPropertiesViewModel.HelperPointId;
            InitAppearances();
        }

        private void InitAppearances()
        {
            _border = new Border
            {
                Child = new TextBlock
                {
                    Text = TagPropertiesViewModel.SummarizedTagName(),
                    VerticalAlignment = VerticalAlignment.Center,
                    Margin = new Thickness(1)
                },
                ToolTip = new ToolTip{Content = GetTooltipContent()},
                BorderThickness = new Thickness(2),
                BorderBrush = NormalModeColor,
                CornerRadius = new CornerRadius(2)
            };

            // The badge is added after the border, so as a later child in the same Grid cell it is
            // drawn on top of the border.
            Children.Add(_border);

            _warningBadge = new WarningBadge();
            _warningBadge.Visibility = Visibility.Hidden;
            Children.Add(_warningBadge);

            Background = Brushes.WhiteSmoke;
            Height = 30;
        }

        public void SetTagType(TagTypeModel tagTypeModel)
        {
            TagPropertiesViewModel.TagType = tagTypeModel;
            TextBlock.Text = TagPropertiesViewModel.SummarizedTagName();
            // This tooltip is set on the tag itself, not on the border, which received the first
            // tooltip in InitAppearances.
            ToolTip = new ToolTip{Content = GetTooltipContent()};
        }

        private string GetTooltipContent()
        {
            return TagPropertiesViewModel.Title;
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Activation runs before the base handler, so the tag is already selected and raised
            // when the mouse events continue.
            SetActiveModeAppearances();
            base.OnMouseLeftButtonDown(e);
        }

        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            SetActiveModeAppearances();
            base.OnMouseRightButtonDown(e);
        }

        public void SetNormalAppearances()
        {
            TextBlock.FontWeight = FontWeights.Normal;
            // Only a blue active border goes back to black. A red or orange border stays, and the
            // badge is left as it is.
            if (_border.BorderBrush == ActiveModeColor) _border.BorderBrush = NormalModeColor;
            IsSelected = false;
        }

        /// <summary>
        /// Unlike SetNormalAppearances, this also clears error and warning state: the border turns
        /// black and the badge is hidden.
        /// </summary>
        public void ResetAppearances()
        {
            IsSelected = false;
            _border.BorderBrush = NormalModeColor;
            _warningBadge.Visibility = Visibility.Hidden;
            TextBlock.FontWeight = FontWeights.Normal;
        }

        public void SetActiveModeAppearances()
        {
            IsSelected = true;
            // A red or orange border is kept, so the error or warning color stays visible while
            // the tag is selected.
            if (_border.BorderBrush == NormalModeColor) _border.BorderBrush = ActiveModeColor;
            TextBlock.FontWeight = FontWeights.Bold;
            // Raises the tag one step above its group's highest z-index, for example 100 becomes
            // 101. Without a group, a fixed 95 is used.
            int zIndex = TagGroup != null ? TagGroup.HighestZIndex + 1 : 95;
            Panel.SetZIndex(this, zIndex);
        }

        public void SetErrorModeAppearances(ISettingError error)
        {
            // The badge tooltip text comes from the error's Tooltip.
            _border.BorderBrush = ErrorModeColor;
            TextBlock.FontWeight = FontWeights.Bold;
            _warningBadge.Visibility = Visibility.Visible;
            _warningBadge.SetMessage(error.Tooltip);
        }
        public void SetWarningModeAppearances(ISettingError error)
        {
            _border.BorderBrush = WarningModeColor; 
            _warningBadge.Visibility = Visibility.Visible;
            _warningBadge.SetMessage(error.Tooltip);
            TextBlock.FontWeight = FontWeights.Bold;
        }

        /// <summary>
        /// Bounds are inclusive. For a tag at (10,20) sized 50x30, the point (60,50) is a hit and
        /// (60.1,50) is not.
        /// </summary>
        public bool HitTest(Point point)
        {
            Point thisPoint = GetPosition();
            return (point.X >= thisPoint.X
                    && point.X <= thisPoint.X + ActualWidth
                    && point.Y >= thisPoint.Y
                    && point.Y <= thisPoint.Y + ActualHeight);
        }

        internal bool HitTest(ElementTag tag)
        {
            // Rect.IntersectsWith also counts rectangles that only touch at an edge as
            // intersecting.
            return GetBoundingBox().IntersectsWith(tag.GetBoundingBox());
        }

        public void SetPositionId(string helperPointId)
        {
            _helperPointId = helperPointId;
            TagPropertiesViewModel.HelperPointId = helperPointId;
        }

        /// <summary>
        /// Stores the group's PointId as the id and keeps the group for later index and z-index
        /// lookups.
        /// </summary>
        public void SetPositionId(HelperPoint tagGroup)
        {
            SetPositionId(tagGroup.PointId);
            _tagGroup = tagGroup;
        }

        internal Rect GetBoundingBox()
        {
            return new Rect(GetPosition(), GetSize());
        }

        internal Size GetSize()
        {
            return new Size(ActualWidth, ActualHeight);
        }
        internal Point GetPosition()
        {
            // If Canvas.Top or Canvas.Left was never set, it comes back as NaN, and every
            // comparison in HitTest is then false.
            double top = Canvas.GetTop(this);
            double left = Canvas.GetLeft(this);
            Point pos = new Point(left, top);
            return pos;
        }

        internal void SetError(ISettingError error)
        {
            // Any other level, such as Info, leaves the appearance unchanged.
            if (error.Level == ErrorLevel.Warning) SetWarningModeAppearances(error);
            if (error.Level == ErrorLevel.Error) SetErrorModeAppearances(error);
        }
    }
}
