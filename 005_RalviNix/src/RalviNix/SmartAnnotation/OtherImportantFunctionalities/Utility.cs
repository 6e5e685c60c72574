using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Managers;
using RalviNix.SmartAnnotation.Models;
using CategoryExtensions = RalviNix.SmartAnnotation.Extensions.CategoryExtensions;

namespace RalviNix.SmartAnnotation.OtherImportantFunctionalities
{
    /// <summary>
    /// A class for sharing static tools and methods
    /// </summary>
    public class Utility
    {
        public static class UIApplication
        {
            /// <summary>
            /// Opens a document loaded in the background, using the provided UI application and view.
            /// </summary>
            /// <param name="uiApplication">The UI application in which the operation will be performed.</param>
            /// <param name="view">The view to be opened in the background.</param>
            /// <returns>The UI document representing the opened view.</returns>
            public static Autodesk.Revit.UI.UIDocument OpenViewInBackground(Autodesk.Revit.UI.UIApplication uiApplication, Autodesk.Revit.DB.View view)
            {
                // Only views open in the active document count; the Where test is the same for
                // every open view, so it passes all of them when the path names match and none
                // otherwise.
                var previouslyOpened = uiApplication.ActiveUIDocument.GetOpenUIViews().Where(_ => uiApplication.ActiveUIDocument.Document.PathName.Equals(view.Document.PathName)).Any(v => v.ViewId.Equals(view.Id));
                if (previouslyOpened)
                {
                    // The view is already open, so no document switching is needed and the active
                    // document is returned.
                    return uiApplication.ActiveUIDocument;
                }

                // The current view and document are saved before switching, so the user is
                // returned to where they were once the target view has been opened.
                var currentView = uiApplication.ActiveUIDocument.ActiveView;
                var currentDoc = uiApplication.ActiveUIDocument.Document;
                // Activating the target document and its view makes the view open; the returned
                // UIDocument belongs to the target document even after the switch back.
                var doc = OpenDocument(uiApplication, view.Document);
                uiApplication.ActiveUIDocument.ActiveView = view;
                // Reactivating the earlier document leaves the target loaded behind it.
                OpenDocument(uiApplication, currentDoc);
                uiApplication.ActiveUIDocument.ActiveView = currentView;
                return doc;
            }

            /// <summary>
            /// Opens or activates the specified document in the Revit application.
            /// </summary>
            /// <param name="application">The Revit application object.</param>
            /// <param name="document">The document to be opened or activated.</param>
            /// <returns>The opened or activated document (UIDocument).</returns>
            public static Autodesk.Revit.UI.UIDocument OpenDocument(Autodesk.Revit.UI.UIApplication application, Autodesk.Revit.DB.Document document)
            {
                // Cloud models have no local file path to open, so their path is rebuilt from
                // region, project GUID and model GUID.
                if (document.IsModelInCloud)
                {
                    var cloudModelPath = document.GetCloudModelPath();
                    var modelPath = Autodesk.Revit.DB.ModelPathUtils.ConvertCloudGUIDsToCloudPath(cloudModelPath.Region, cloudModelPath.GetProjectGUID(), cloudModelPath.GetModelGUID());
                    return application.OpenAndActivateDocument(modelPath, new Autodesk.Revit.DB.OpenOptions(), false);
                }

                // Local models are opened by file path; a document that has never been saved has
                // no path to open.
                return application.OpenAndActivateDocument(document.PathName);
            }

            /// <summary>
            /// Shows the specified elements in the active Revit view.
            /// </summary>
            /// <param name="application">The Revit UIApplication.</param>
            /// <param name="elementIds">A list of element IDs to be shown.</param>
            public static void ShowElements(Autodesk.Revit.UI.UIApplication application, List<Autodesk.Revit.DB.ElementId> elementIds)
            {
                // Selecting the elements first keeps them highlighted after the view zooms to
                // them.
                application.ActiveUIDocument.Selection.SetElementIds(elementIds);
                application.ActiveUIDocument.ShowElements(elementIds);
            }
        }

        public static class Tag
        {
            /// <summary>
            /// Gets a text from a specified tag. If it fails, it will try to extract the text in a different way.
            /// </summary>
            /// <param name="tag">The tag to get a text from.</param>
            /// <returns>A text from a specified tag if possible. Otherwise, it will return empty text.</returns>
            public static string GetTagText(Autodesk.Revit.DB.IndependentTag tag)
            {
                try
                {
                    // A null tag gives an empty string rather than an exception.
                    return tag?.TagText ?? string.Empty;
                }
                catch (Autodesk.Revit.Exceptions.InvalidOperationException)
                {
                    // An InvalidOperationException from TagText is given its own fixed string,
                    // apart from all other failures.
                    return "Linked_Element_Tag_Text";
                }
                catch (Exception)
                {
                    // Any other failure gives a different fixed string, so callers never receive
                    // null.
                    return "Invalid_Tag_Text";
                }
            }

            /// <summary>
            /// Gets a text from a specified spatial tag. If it fails, it will try to extract the text in a different way.
            /// </summary>
            /// <param name="tag">The tag to get a text from.</param>
            /// <returns>A text from a specified tag if possible. Otherwise, it will return empty text.</returns>
            public static string GetTagText(Autodesk.Revit.DB.SpatialElementTag tag)
            {
                try
                {
                    return tag?.TagText ?? string.Empty;
                }
                catch (Exception)
                {
                    // Unlike the IndependentTag overload, every failure here gives an empty
                    // string.
                    return string.Empty;
                }
            }

            /// <summary>
            /// Checks if a text from a specified tag contains at least a single digit.
            /// If it fails, it will try to extract the text in a different way.
            /// Limitation: It doesn't support tag text from nested families.
            /// </summary>
            /// <param name="tag">The tag to get a text from.</param>
            /// <returns>True if a text from a specified tag contains at least a single digit. Otherwise, false.</returns>
            public static bool TagContainsDigits(Autodesk.Revit.DB.IndependentTag tag)
            {
                var tagText = GetTagText(tag);

                // Any single digit counts, so "DN50" and "2x" both return true.
                return tagText.Any(c => char.IsDigit(c));
            }
            /// <summary>
            /// Checks if a tag is linked to at least one numerical parameter by opening up the family and checking sample text.
            /// </summary>
            /// <param name="tag">The tag to check the type of.</param>
            /// <param name="doc">The document the tag is open in.</param>
            /// <returns>Whether or not the tag is linked to at least one numerical parameter</returns>
            public static bool IsTagNumerical(Autodesk.Revit.DB.IndependentTag tag, Autodesk.Revit.DB.Document doc)
            {
                // The type of an IndependentTag is assumed to be a FamilySymbol; any other type
                // makes the Family access throw.
                var familyType = doc.GetElement(tag.GetTypeId()) as Autodesk.Revit.DB.FamilySymbol;
                // EditFamily opens a separate family document each time it is called, and that
                // document is closed once its texts have been checked.
                var familyDoc = doc.EditFamily(familyType.Family);
                var texts = new Autodesk.Revit.DB.FilteredElementCollector(familyDoc).OfClass(typeof(Autodesk.Revit.DB.TextElement)).Cast<Autodesk.Revit.DB.TextElement>();
                // This checks the sample text in the family, not the values shown in the tag
                // itself.
                var isNumeric = texts.Any(t => t.Text.Any(c => char.IsDigit(c)));
                familyDoc.Close(false);
                return isNumeric;
            }
            /// <summary>
            /// Gets sample text used to represent how the tag will look.
            /// </summary>
            /// <param name="tag">The tag to get example text from</param>
            /// <param name="doc">The document the tag is open in</param>
            /// <returns>The sample texts used in the tag.</returns>
            public static IEnumerable<string> GetTagSampleText(Autodesk.Revit.DB.IndependentTag tag, Autodesk.Revit.DB.Document doc)
            {
                var familyType = doc.GetElement(tag.GetTypeId()) as Autodesk.Revit.DB.FamilySymbol;
                var familyDoc = doc.EditFamily(familyType.Family);
                var texts = new Autodesk.Revit.DB.FilteredElementCollector(familyDoc).OfClass(typeof(Autodesk.Revit.DB.TextElement)).Cast<Autodesk.Revit.DB.TextElement>();
                // The texts are read before the family document is closed.
                var sampleTexts = texts.Select(t => t.Text).ToList();
                familyDoc.Close(false);
                return sampleTexts;
            }
        }

        public static class Elements
        {
            /// <summary>
            /// Gets the connector size of a connector
            /// </summary>
            /// <param name="connector">The pipe, duct or cable tray connector</param>
            /// <returns>A connector size structure containing the type of the connector and its size (Diameter or Width and Height)</returns>
            public static ConnectorSize GetConnectorSize(Autodesk.Revit.DB.Connector connector)
            {
                var connectorSize = new ConnectorSize();
                // Only the fields that match Shape are set; the other size fields keep their
                // defaults.
                connectorSize.Type = connector.Shape;

                if (connector.Shape == Autodesk.Revit.DB.ConnectorProfileType.Rectangular || connector.Shape == Autodesk.Revit.DB.ConnectorProfileType.Oval)
                {
                    connectorSize.Width = connector.Width;
                    connectorSize.Height = connector.Height;
                }
                else if (connector.Shape == Autodesk.Revit.DB.ConnectorProfileType.Round)
                {
                    // Round connectors store a radius, so a diameter is twice this value.
                    connectorSize.Radius = connector.Radius;
                }
                return connectorSize;
            }

            /// <summary>
            /// Gets physical connectors of a pipe or duct element.
            /// </summary>
            /// <param name="element">The element to get the connectors of.</param>
            /// <returns>The list of physical connectors.</returns>
            public static List<Autodesk.Revit.DB.Connector> GetPhysicalConnectors(Autodesk.Revit.DB.Element element)
            {
                var connectors = Utility.Elements.GetConnectors(element);
                if (connectors == null)
                    return [];

                var physicalConnectors = new List<Autodesk.Revit.DB.Connector>();
                foreach (Autodesk.Revit.DB.Connector connector in connectors)
                {
                    if (IsValidConnectorType(connector.ConnectorType))
                    {
                        physicalConnectors.Add(connector);
                    }
                }

                return physicalConnectors;
            }

            public static bool IsValidConnectorType(Autodesk.Revit.DB.ConnectorType type)
            {
                // Only End, Bodyend and Curve connectors count as physical; other connector types
                // are dropped.
                return type == Autodesk.Revit.DB.ConnectorType.End
                    || type == Autodesk.Revit.DB.ConnectorType.Bodyend
                    || type == Autodesk.Revit.DB.ConnectorType.Curve;
            }

            /// <summary>
            /// Gets the connectors of an element.
            /// </summary>
            /// <param name="element">The element to get the connectors of.</param>
            /// <returns>The connectors of the element.</returns>
            public static Autodesk.Revit.DB.ConnectorSet GetConnectors(Autodesk.Revit.DB.Element element)
            {
                if (element == null)
                    return null;

                // A FamilyInstance without an MEPModel falls through and can still match a later
                // branch.
                if (element is Autodesk.Revit.DB.FamilyInstance familyInstance && familyInstance.MEPModel is not null)
                {
                    return familyInstance.MEPModel.ConnectorManager?.Connectors;
                }

                if (element is Autodesk.Revit.DB.MEPSystem system)
                {
                    return system.ConnectorManager?.Connectors;
                }

                if (element is Autodesk.Revit.DB.MEPCurve mepCurve)
                {
                    return mepCurve.ConnectorManager?.Connectors;
                }

                if (element is Autodesk.Revit.DB.FabricationPart fabricationPart)
                {
                    return fabricationPart.ConnectorManager?.Connectors;
                }

                return null;
            }

            /// <summary>
            /// Gets the length of an element.
            /// </summary>
            /// <param name="element">The element to get the length of.</param>
            /// <returns>The length of the element, or null if the length cannot be obtained.</returns>
            public static double? GetElementLength(Autodesk.Revit.DB.Element element)
            {
                if (element == null)
                    return null;

                // Point-based elements have no LocationCurve and give null rather than zero.
                var curve = (element.Location as Autodesk.Revit.DB.LocationCurve)?.Curve;
                if (curve == null)
                    return null;

                return curve.Length;
            }

            /// <summary>
            /// Checks whether the given element is a RiserDropper location curve in the specified view.
            /// </summary>
            /// <param name="element">The element to check.</param>
            /// <param name="view">The view in which the element is used.</param>
            /// <returns>True if the element is a RiserDropper location curve, otherwise false.</returns>
            public static bool IsRisserDropperLocationCurve(Autodesk.Revit.DB.Element element, Autodesk.Revit.DB.View view)
            {
                // Only straight lines qualify, because GetElementDirection classifies curve
                // locations only when the curve is a Line.
                if (element?.Location is not Autodesk.Revit.DB.LocationCurve locationCurve || locationCurve.Curve is not Autodesk.Revit.DB.Line line)
                    return false;

                return GetElementDirection(element, view) == ElementDirection.RiserDropper;
            }

            /// <summary>
            /// Gets the direction of the given element in the specified view.
            /// </summary>
            /// <param name="element">The element to get the direction of.</param>
            /// <param name="activeView">The view in which the element is used.</param>
            /// <returns>The direction of the element (Normal, RiserDropper, Offset), or null if the direction cannot be determined.</returns>
            public static ElementDirection? GetElementDirection(Autodesk.Revit.DB.Element element, Autodesk.Revit.DB.View activeView)
            {
                if (element == null)
                    return null;

                // An element without a category is given INVALID, so it matches none of the
                // category checks below.
                var category = element.Category is null ? Autodesk.Revit.DB.BuiltInCategory.INVALID : (Autodesk.Revit.DB.BuiltInCategory)element.Category.ToBuiltInCategory();
                var viewDirection = activeView.ViewDirection;
                if (element.Location is Autodesk.Revit.DB.LocationCurve locationCurve && locationCurve.Curve is Autodesk.Revit.DB.Line line)
                {
                    Double dotProduct = 0;
                    // Structural framing uses the X axis of the instance transform instead of its
                    // location line.
                    if (element is Autodesk.Revit.DB.FamilyInstance instance && category is Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFraming)
                    {
                        var instanceTransform = instance.GetTotalTransform();
                        var basisX = instanceTransform.BasisX;
                        // The absolute dot product with the view direction is 0 for an element in
                        // the view plane and 1 for one along the view's line of sight.
                        dotProduct = Math.Abs(basisX.DotProduct(viewDirection));
                    }
                    else
                    {
                        dotProduct = Math.Abs(line.Direction.DotProduct(viewDirection));
                    }

                    if (dotProduct.IsAlmostEqual(0.0))
                    {
                        return ElementDirection.Normal;
                    }

                    if (dotProduct.IsAlmostEqual(1.0))
                    {
                        return ElementDirection.RiserDropper;
                    }

                    // Any angle strictly between these two, for example a dot product of 0.5,
                    // counts as Offset.
                    return ElementDirection.Offset;
                }
                else if (category is Autodesk.Revit.DB.BuiltInCategory.OST_DuctFitting or Autodesk.Revit.DB.BuiltInCategory.OST_FabricationDuctwork or Autodesk.Revit.DB.BuiltInCategory.OST_FabricationPipework)
                {
                    var elementTransform = element?.GetElementTransform();
                    if (elementTransform is not null)
                    {
                        // With a tolerance of 0.4, any dot product from 0.6 upward counts as
                        // aligned; an X or Y axis along the view direction gives Normal, otherwise
                        // RiserDropper.
                        return (Math.Abs(elementTransform.BasisX.DotProduct(viewDirection)).IsAlmostEqual(1.0, 0.4)
                            || Math.Abs(elementTransform.BasisY.DotProduct(viewDirection)).IsAlmostEqual(1.0, 0.4)) ? ElementDirection.Normal : ElementDirection.RiserDropper;
                    }
                }

                // Elements that are neither straight curves nor the listed fitting and fabrication
                // categories give null.
                return null;
            }

            /// <summary>
            /// Retrieves the shape of a given wire.
            /// </summary>
            /// <param name="wire">The wire to determine the shape.</param>
            /// <returns>The WireShape representing the shape of the wire.</returns>
            public static WireShape GetWireShape(Wire wire)
            {
                if (wire == null)
                    return WireShape.Continues;
                // A wire with exactly one unused connector is treated as a home run; any other
                // count is Continues.
                if (wire?.ConnectorManager?.UnusedConnectors?.Size == 1)
                {
                    return WireShape.HomeRun;
                }

                return WireShape.Continues;
            }
        }

        public static class Images
        {
            /// <summary>
            /// Converts a resource name to a BitmapSource.
            /// </summary>
            /// <param name="targetResourceName">The name of the resource to convert.</param>
            /// <returns>A BitmapSource object representing the resource, or null if the resource cannot be found.</returns>
            public static System.Windows.Media.Imaging.BitmapSource ConvertBitmapSource(string targetResourceName)
            {
                try
                {
                    // The pack URI loads from this assembly's Resources folder; a bad name gives
                    // null, not an exception.
                    Uri uriResource = new Uri("pack://application:,,,/RalviNix.SmartAnnotation;component/Resources/" + targetResourceName, UriKind.Absolute);
                    var newImage = new System.Windows.Media.Imaging.BitmapImage(uriResource);

                    return newImage;
                }
                catch (Exception)
                {
                    return null;
                }
            }

            /// <summary>
            /// Converts a System.Drawing.Bitmap object to a System.Windows.Media.Imaging.BitmapImage object.
            /// </summary>
            /// <param name="src">The bitmap to be converted.</param>
            /// <returns>The converted BitmapImage object.</returns>
            public static System.Windows.Media.Imaging.BitmapImage Convert(System.Drawing.Bitmap src)
            {
                // The stream is not disposed because the BitmapImage reads from it; it is rewound
                // before EndInit so decoding starts at byte 0.
                var ms = new MemoryStream();
                ((System.Drawing.Bitmap)src).Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                var image = new System.Windows.Media.Imaging.BitmapImage();
                image.BeginInit();
                ms.Seek(0, SeekOrigin.Begin);
                image.StreamSource = ms;
                image.EndInit();
                return image;
            }
        }

        public static class RevitVersion
        {
            public static string GetPluginVersion()
            {
                // The "-lite" suffix sets this build apart in the version string.
                return $"{Assembly.GetExecutingAssembly().GetName().Version}-lite";
            }
        }
        public static class IO
        {
            /// <summary>
            /// Determines whether a file name is valid on Windows.
            /// </summary>
            /// <param name="fileName">The file name to check.</param>
            /// <returns><c>true</c> if the file name is valid; otherwise, <c>false</c>.</returns>
            internal static bool IsFileNameValid(string fileName)
            {
                if (string.IsNullOrEmpty(fileName))
                    return false;

                // Only file-name characters are checked; reserved device names pass.
                var isInvalid = fileName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0;

                return !isInvalid;
            }
        }
    }
}
