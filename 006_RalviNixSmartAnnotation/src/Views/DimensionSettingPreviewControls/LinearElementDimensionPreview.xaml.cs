/*
 * Shows one preview graphic for a linear dimension setting. The graphic is chosen from the first
 * reference placement, the second reference category and the second reference placement. Each of
 * the three dependency properties sends changes through the same static callback, which reruns the
 * visibility pass. The constructor runs that pass once after the XAML parts exist. The pass first
 * collapses all six preview elements and then makes at most one visible, so the control shows
 * nothing for combinations it has no preview for.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;
using System.Windows;
using Visibility = System.Windows.Visibility;
using System.Windows.Controls;

namespace RalviNix.SmartAnnotation.Views.DimensionSettingPreviewControls
{
    /// <summary>
    /// Interaction logic for LinearElementDimensionPreview.xaml
    /// </summary>
    public partial class LinearElementDimensionPreview : UserControl
    {
        public static readonly DependencyProperty FirstReferencePlacementProperty =
        DependencyProperty.Register(nameof(FirstReferencePlacement), typeof(DimensionPlacement), typeof(LinearElementDimensionPreview),
            new PropertyMetadata(DimensionPlacement.CenterLine, PropertyChangedCallBack));

        public static readonly DependencyProperty SecondReferencePlacementProperty =
            DependencyProperty.Register(nameof(SecondReferencePlacement), typeof(DimensionPlacement), typeof(LinearElementDimensionPreview),
            new PropertyMetadata(DimensionPlacement.CenterLine, PropertyChangedCallBack));

        public static readonly DependencyProperty SecondReferenceCategoryProperty =
            DependencyProperty.Register(nameof(SecondReferenceCategory), typeof(BuiltInCategory), typeof(LinearElementDimensionPreview),
            new PropertyMetadata(default(BuiltInCategory), PropertyChangedCallBack));

        public DimensionPlacement FirstReferencePlacement
        {
            get => (DimensionPlacement)GetValue(FirstReferencePlacementProperty);
            set => SetValue(FirstReferencePlacementProperty, value);
        }
        public DimensionPlacement SecondReferencePlacement
        {
            get => (DimensionPlacement)GetValue(SecondReferencePlacementProperty);
            set => SetValue(SecondReferencePlacementProperty, value);
        }
        public BuiltInCategory SecondReferenceCategory
        {
            get => (BuiltInCategory)GetValue(SecondReferenceCategoryProperty);
            set => SetValue(SecondReferenceCategoryProperty, value);
        }

        /// <summary>
        /// Shared by all three properties; the null-conditional call skips any object that is not
        /// this control.
        /// </summary>
        private static void PropertyChangedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dimState = d as LinearElementDimensionPreview;
            dimState?.SetActiveDimensions();
        }

        public LinearElementDimensionPreview()
        {
            InitializeComponent();
            // Property defaults do not raise the change callback, so without this call the
            // previews would keep the visibility the XAML gives them until a property changes.
            SetActiveDimensions();
        }

        private void SetActiveDimensions()
        {
            // Collapsing everything first stops an earlier choice from staying visible after a
            // property changes to a combination with no preview.
            CenterToGrid.Visibility = Visibility.Collapsed;
            FaceToGrid.Visibility = Visibility.Collapsed;
            CenterToWallCenter.Visibility = Visibility.Collapsed;
            CenterToWallFace.Visibility = Visibility.Collapsed;
            FaceToWallFace.Visibility = Visibility.Collapsed;
            FaceToWallCenter.Visibility = Visibility.Collapsed;

            // While no category is set, every preview stays collapsed.
            if (SecondReferenceCategory == default(BuiltInCategory)) return;

            // Only CenterLine and Face are handled for the first reference; any other first
            // placement, such as ExteriorFace, leaves all previews collapsed.
            if (FirstReferencePlacement == DimensionPlacement.CenterLine)
            {
                // For grids the second placement is not checked, so one grid preview covers every
                // case.
                if ((BuiltInCategory)SecondReferenceCategory == BuiltInCategory.OST_Grids)
                {
                    CenterToGrid.Visibility = Visibility.Visible;
                }
                if ((BuiltInCategory)SecondReferenceCategory == BuiltInCategory.OST_Walls)
                {
                    if (SecondReferencePlacement == DimensionPlacement.CenterLine) CenterToWallCenter.Visibility = Visibility.Visible;
                    // Face, ExteriorFace and InteriorFace all share one wall-face preview.
                    if (SecondReferencePlacement == DimensionPlacement.Face) CenterToWallFace.Visibility = Visibility.Visible;
                    if (SecondReferencePlacement == DimensionPlacement.ExteriorFace) CenterToWallFace.Visibility = Visibility.Visible;
                    if (SecondReferencePlacement == DimensionPlacement.InteriorFace) CenterToWallFace.Visibility = Visibility.Visible;
                }
            }
            else if (FirstReferencePlacement == DimensionPlacement.Face)
            {
                if ((BuiltInCategory)SecondReferenceCategory == BuiltInCategory.OST_Grids)
                {
                    FaceToGrid.Visibility = Visibility.Visible;
                }
                if ((BuiltInCategory)SecondReferenceCategory == BuiltInCategory.OST_Walls)
                {
                    // Example: first Face, category walls and second InteriorFace reach the
                    // FaceToWallFace preview on the last line below, while second CenterLine shows
                    // FaceToWallCenter.
                    if (SecondReferencePlacement == DimensionPlacement.CenterLine) FaceToWallCenter.Visibility = Visibility.Visible;
                    if (SecondReferencePlacement == DimensionPlacement.Face) FaceToWallFace.Visibility = Visibility.Visible;
                    if (SecondReferencePlacement == DimensionPlacement.ExteriorFace) FaceToWallFace.Visibility = Visibility.Visible;
                    if (SecondReferencePlacement == DimensionPlacement.InteriorFace) FaceToWallFace.Visibility = Visibility.Visible;
                }
            }
        }
    }
}
