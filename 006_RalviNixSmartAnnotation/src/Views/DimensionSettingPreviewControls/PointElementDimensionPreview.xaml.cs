/*
 * Preview control that shows one of five named example pictures, chosen from the placement of the
 * first reference and from the category and placement of the second reference. Three dependency
 * properties feed it. A change to any of them reruns SetActiveDimensions, which hides every
 * picture and then reveals at most one that matches the combination.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;
using System.Windows;
using System.Windows.Controls;
using Visibility = System.Windows.Visibility;

namespace RalviNix.SmartAnnotation.Views.DimensionSettingPreviewControls
{
    /// <summary>
    /// Interaction logic for PointElementDimensionPreview.xaml
    /// </summary>
    public partial class PointElementDimensionPreview : UserControl
    {

        /// <summary>
        /// Both placement properties default to CenterLine; the category defaults to the enum
        /// default, which leaves every preview hidden.
        /// </summary>
        public static readonly DependencyProperty FirstReferencePlacementProperty =
     DependencyProperty.Register("FirstReferencePlacement", typeof(DimensionPlacement),
         typeof(PointElementDimensionPreview), new PropertyMetadata(DimensionPlacement.CenterLine, PropertyChangedCallBack));

        public static readonly DependencyProperty SecondReferencePlacementProperty =
            DependencyProperty.Register("SecondReferencePlacement", typeof(DimensionPlacement),
                typeof(PointElementDimensionPreview), new PropertyMetadata(DimensionPlacement.CenterLine, PropertyChangedCallBack));

        public static readonly DependencyProperty SecondReferenceCategoryProperty =
           DependencyProperty.Register("SecondReferenceCategory", typeof(BuiltInCategory),
               typeof(PointElementDimensionPreview), new PropertyMetadata(default(BuiltInCategory), PropertyChangedCallBack));



        /// <summary>
        /// The named elements exist only after InitializeComponent, and default values do not fire
        /// the callback, so the first evaluation runs here.
        /// </summary>
        public PointElementDimensionPreview()
        {
            InitializeComponent();
            SetActiveDimensions();
        }
        public DimensionPlacement FirstReferencePlacement
        {
            get { return (DimensionPlacement)GetValue(FirstReferencePlacementProperty); }
            set { SetValue(FirstReferencePlacementProperty, value); }
        }

        public DimensionPlacement SecondReferencePlacement
        {
            get { return (DimensionPlacement)GetValue(SecondReferencePlacementProperty); }
            set { SetValue(SecondReferencePlacementProperty, value); }
        }
        public BuiltInCategory SecondReferenceCategory
        {
            get { return (BuiltInCategory)GetValue(SecondReferenceCategoryProperty); }
            set { SetValue(SecondReferenceCategoryProperty, value); }
            }


        /// <summary>
        /// Shared by all three properties; the sender is cast back because the callback is static.
        /// </summary>
        static void PropertyChangedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var preview = d as PointElementDimensionPreview;
            preview?.SetActiveDimensions();
        }


        void SetActiveDimensions()
        {
            // Hide everything first so a previous combination never stays visible.
            Gird.Visibility = Visibility.Collapsed;
            WallCenter.Visibility = Visibility.Collapsed;
            WallFace.Visibility = Visibility.Collapsed;
            FaceToGird.Visibility = Visibility.Collapsed;
            Opening.Visibility = Visibility.Collapsed;



            // No category chosen yet, so there is nothing to show.
            if (SecondReferenceCategory == default(BuiltInCategory)) return;


            // Example: ObjectCenter with category -2000220 shows Gird; with -2000011 the wall
            // picture depends on the second placement.
            if (FirstReferencePlacement == default(DimensionPlacement) || FirstReferencePlacement == DimensionPlacement.ObjectCenter )
            {
                if ((long)SecondReferenceCategory == -2000220)
                {
                    Gird.Visibility = Visibility.Visible;
                }

                if ((long)SecondReferenceCategory == -2000011)
                {
                    // Face, ExteriorFace and InteriorFace all use the same WallFace picture; any
                    // other second placement shows nothing.
                    if (SecondReferencePlacement == DimensionPlacement.CenterLine) WallCenter.Visibility = Visibility.Visible;
                    if (SecondReferencePlacement == DimensionPlacement.Face) WallFace.Visibility = Visibility.Visible;
                    if (SecondReferencePlacement == DimensionPlacement.ExteriorFace) WallFace.Visibility = Visibility.Visible;
                    if (SecondReferencePlacement == DimensionPlacement.InteriorFace) WallFace.Visibility = Visibility.Visible;
                }
            }else if (FirstReferencePlacement == DimensionPlacement.Face)
            {
                // Face to category -2000220 shows FaceToGird; other categories show nothing.
                if ((long)SecondReferenceCategory == -2000220)
                {
                    FaceToGird.Visibility = Visibility.Visible;
                }
            }
            else if (FirstReferencePlacement == DimensionPlacement.Opening)
            {
                if ((long)SecondReferenceCategory == -2000220)
                {
                    Opening.Visibility = Visibility.Visible;
                }
            }
        }
    }
}
