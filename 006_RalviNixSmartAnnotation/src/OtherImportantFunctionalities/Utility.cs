/*
 * Static helpers for the annotation code, grouped by subject: switching Revit documents and views,
 * reading tag text and tag family text, querying MEP connectors, element length and direction
 * relative to a view, loading images, reading the assembly version and checking file names. Most
 * helpers return null, empty strings or defaults instead of throwing, so callers must check
 * results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Media.Imaging;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RalviNix.SmartAnnotation.Exceptions;
using RalviNix.SmartAnnotation.Managers;
using RalviNix.SmartAnnotation.Models;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.Exceptions;
using RalviNix.SmartAnnotation.Extensions;
using ConnectorSize = RalviNix.SmartAnnotation.Managers.ConnectorSize;
using System.IO;

namespace RalviNix.SmartAnnotation.OtherImportantFunctionalities
{
    namespace Utility
    {
        public static class UIApplication
        {
            /// <summary>
            /// Opens the view in background and returns to the current view.
            /// </summary>
            /// <param name="uiApplication">The ui application</param>
            /// <param name="view">The view.</param>
            public static UIDocument OpenViewInBackground(Autodesk.Revit.UI.UIApplication uiApplication, View view)
            {
                // A view counts as open only when an open UI view of the active document has the
                // view's id and the active document's path equals the view document's path; then
                // nothing is switched.
                var isViewIsOpened = uiApplication.ActiveUIDocument.GetOpenUIViews().Where(_ => uiApplication.ActiveUIDocument.Document.PathName.Equals(view.Document.PathName))
                    .Any(v => v.ViewId.Equals(view.Id));
                if (isViewIsOpened)
                {
                    // return current opened doc (same view), returned doc will be set as current doc in InternalView
                    return uiApplication.ActiveUIDocument;
                }

                var currentViews = uiApplication.ActiveUIDocument.ActiveView;
                var currentDoc = uiApplication.ActiveUIDocument.Document;
                var doc = OpenDocument(uiApplication, view.Document);
                // Setting ActiveView works here because the view's document was just activated.
                // The UIDocument returned is that document's, even though the original document is
                // reactivated afterwards.
                uiApplication.ActiveUIDocument.ActiveView = view;
                // The original document must be active again before its saved view can be
                // restored, since that view belongs to it.
                OpenDocument(uiApplication, currentDoc);
                uiApplication.ActiveUIDocument.ActiveView = currentViews;
                return doc;
            }

            /// <summary>
            /// Cloud models are opened through a cloud path built from region, project GUID and
            /// model GUID, with default OpenOptions and detachAndPrompt false; other models are
            /// opened by file path.
            /// </summary>
            public static UIDocument OpenDocument(Autodesk.Revit.UI.UIApplication application, Document document)
            {
                if (document.IsModelInCloud)
                {
                    var re = document.GetCloudModelPath();
                    var clrModelPath = ModelPathUtils.ConvertCloudGUIDsToCloudPath(re.Region, re.GetProjectGUID(), re.GetModelGUID());
                    return application.OpenAndActivateDocument(clrModelPath, new OpenOptions(), false);
                }

                return application.OpenAndActivateDocument(document.PathName);
            }
            
            /// <summary>
            /// Selects the elements, then brings the same ids into view.
            /// </summary>
            public static void ShowElements(Autodesk.Revit.UI.UIApplication application, List<ElementId> elementIds)
            {
                application.ActiveUIDocument.Selection.SetElementIds(elementIds);
                application.ActiveUIDocument.ShowElements(elementIds);
            }
        }

        public static class Tag
        {
            /// <summary>
            /// Empty for a null tag. If reading TagText throws, both catches return the fixed text
            /// "Tag fails", so a failed read is not empty and TagContainsDigits finds no digits in
            /// it.
            /// </summary>
            public static string GetTagText(IndependentTag tag)
            {
                try
                {
                    return tag?.TagText ?? string.Empty;
                }
                catch (Autodesk.Revit.Exceptions.InvalidOperationException)
                {
                    return $"Tag fails";
                }
                catch (Exception)
                {
                    return "Tag fails";
                }
            }

            /// <summary>
            /// Here any failure returns an empty string, the same result as a null tag.
            /// </summary>
            public static string GetTagText(SpatialElementTag tag)
            {
                try
                {
                    return tag?.TagText ?? string.Empty;
                }
                catch (Exception e)
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Returns the display strings of the spot prefix and suffix parameters; each is empty
            /// when the tag or parameter is missing, and both are empty if reading throws.
            /// </summary>
            public static (string prefix, string suffix) GetTagTextWithoutPreAndSuffix(SpotDimension spotTag)
            {
                try
                {
                    var prefix = spotTag?.get_Parameter(BuiltInParameter.SPOT_PREFIX)?.AsValueString() ?? string.Empty;
                    var suffix = spotTag?.get_Parameter(BuiltInParameter.SPOT_SUFFIX)?.AsValueString() ?? string.Empty;
                    return (prefix, suffix);
                }
                catch (Exception e)
                {
                    return (string.Empty, string.Empty);
                }
            }

            public static bool TagContainsDigits(IndependentTag tag)
            {
                var tagText = GetTagText(tag);
                return tagText.Any(c => char.IsDigit(c));
            }

            /// <summary>
            /// Opens the tag type's family as a family document, checks whether any text element in
            /// it contains a digit, and closes it without saving. The tag type must be a
            /// FamilySymbol; any other type throws when Family is read.
            /// </summary>
            public static bool IsTagNumerical(IndependentTag tag, Document doc)
            {
                var type = doc.GetElement(tag.GetTypeId()) as FamilySymbol;
                var doc1 = doc.EditFamily(type!.Family);
                var textElements = new FilteredElementCollector(doc1)
                    .OfClass(typeof(TextElement)).Cast<TextElement>();
                var hasDigit = textElements.Any(t => t.Text.Any(c => char.IsDigit(c)));
                doc1.Close(false);
                return hasDigit;
            }

            /// <summary>
            /// Returns the text of each text element in the tag's family, using the same open, read
            /// and close steps.
            /// </summary>
            public static IEnumerable<string> GetTagSampleText(IndependentTag tag, Document doc)
            {
                var type = doc.GetElement(tag.GetTypeId()) as FamilySymbol;
                var doc1 = doc.EditFamily(type!.Family);
                var textElements = new FilteredElementCollector(doc1)
                    .OfClass(typeof(TextElement)).Cast<TextElement>();
                // The text is read from the family document before that document is closed.
                var texts = textElements.Select(t => t.Text).ToList();
                doc1.Close(false);
                return texts;
            }

        }

        public static class Elements
        {
            /// <summary>
            /// Copies the profile shape and only the sizes that shape has: width and height for
            /// rectangular and oval, radius for round; other shapes keep ConnectorSize defaults.
            /// </summary>
            public static ConnectorSize GetConnectorSize(Connector connector)
            {
                var connectorSize = new ConnectorSize();

                connectorSize.Type = connector.Shape;
                if (connector.Shape == ConnectorProfileType.Rectangular ||
                    connector.Shape == ConnectorProfileType.Oval)
                {
                    connectorSize.Width = connector.Width;
                    connectorSize.Height = connector.Height;
                }
                else if (connector.Shape == ConnectorProfileType.Round)
                {
                    connectorSize.Radius = connector.Radius;
                }

                return connectorSize;
            }

            /// <summary>
            /// Returns an empty list instead of null when no connector set is found; otherwise
            /// keeps only End, Physical and Curve connectors.
            /// </summary>
            public static List<Connector> GetPhysicalConnectors(this Element element)
            {
                ConnectorSet connectors = GetConnectors(element);

                if (connectors == null)
                    return new List<Connector>();

                var physicalConnectors = new List<Connector>();   
                foreach (Connector item in connectors)
                {
                    if (IsValidConnectorType(item.ConnectorType))
                    {
                        physicalConnectors.Add(item);
                    }
                }

                return physicalConnectors;
            }

            public static bool IsValidConnectorType(ConnectorType type)
            {
                return
                    type == ConnectorType.End ||
                    type == ConnectorType.Physical ||
                    type == ConnectorType.Curve;
            }

            /// <summary>
            /// Checks family instances with an MEP model, MEP systems, MEP curves and fabrication
            /// parts, in that order, and reads their connector manager. A null or unsupported
            /// element, a family instance without an MEP model, or a missing manager gives null.
            /// </summary>
            public static ConnectorSet GetConnectors(Element element)
            {
                if (element == null)
                    return null;
                if (element is FamilyInstance && ((FamilyInstance)element).MEPModel != null)
                {
                    return ((FamilyInstance)element).MEPModel.ConnectorManager?.Connectors;
                }
                else if (element is MEPSystem)
                {
                    return ((MEPSystem)element).ConnectorManager?.Connectors;
                }
                else if (element is MEPCurve)
                {
                    return ((MEPCurve)element).ConnectorManager?.Connectors;
                }
                else if (element is FabricationPart)
                {
                    return ((FabricationPart)element).ConnectorManager?.Connectors;
                }

                return null;
            }

            /// <summary>
            /// Length of the location curve in Revit internal units; null for a null element or one
            /// without a location curve.
            /// </summary>
            public static double? GetElementLength(Element element)
            {
                if (element == null)
                    return null;

                var curve = ((element.Location as LocationCurve)?.Curve);
                if (curve == null)
                    return null;

                return curve.Length;
            }

            /// <summary>
            /// False for elements not located by a straight line, before any direction is computed.
            /// </summary>
            public static bool IsRisserDropperLocationCurve(Element element, View view)
            {
                if (element?.Location is not LocationCurve locationCurve || locationCurve.Curve is not Line) return false;
                var value = GetElementDirection(element, view).GetValueOrDefault();
                return value == ElementDirection.RiserDropper;
            }

            /// <summary>
            /// Classifies an element by the absolute dot product of its direction with the view's
            /// ViewDirection. With view direction (0,0,1): a line along (1,0,0) gives 0, Normal;
            /// along (0,0,-1) gives 1, RiserDropper; along (0.6,0,0.8) gives 0.8, Offset. Elements
            /// not located by a line are classified only for duct, pipe and fabrication hanger
            /// tags; others give null.
            /// </summary>
            public static ElementDirection? GetElementDirection(this Element element, View activeView)
            {
                if (element == null)
                    return null;

                // A missing category is cast from -1, which matches none of the categories
                // compared below.
                var cat = (BuiltInCategory)(((object)element.Category?.ToBuiltInCategory()) ?? -1);
                var vector = activeView.ViewDirection;

                if (element.Location is LocationCurve lc && lc.Curve is Line line)
                {
                    double dot = 0;
                    // Detail component instances use the X axis of their total transform instead
                    // of their location line.
                    if (element is FamilyInstance instance && cat == BuiltInCategory.OST_DetailComponents)
                    {
                        var x = instance.GetTotalTransform();
                        XYZ i = x.BasisX;
                        dot = Math.Abs(i.DotProduct(vector));
                    }
                    else
                    {
                        dot = Math.Abs(line.Direction.DotProduct(vector));
                    }

                    if (dot.IsAlmostEqual(0))
                    {
                        return ElementDirection.Normal;
                    }
                    else if (dot.IsAlmostEqual(1))
                    {
                        return ElementDirection.RiserDropper;
                    }
                    else
                    {
                        return ElementDirection.Offset;
                    }
                }
                else
                {
                    // For these tags, Offset results when the element transform's X or Y axis
                    // gives an absolute dot product close to 1 by IsAlmostEqual with .4, otherwise
                    // RiserDropper; no transform gives null.
                    if (cat == BuiltInCategory.OST_DuctTags || cat == BuiltInCategory.OST_PipeTags ||
                        cat == BuiltInCategory.OST_FabricationHangerTags)
                    {
                        var transform = element?.GetElementTransform();

                        if (transform != null)
                        {
                            return (Math.Abs(transform.BasisX.DotProduct(vector)).IsAlmostEqual(1, .4) ||
                                    Math.Abs(transform.BasisY.DotProduct(vector)).IsAlmostEqual(1, .4))
                                ? ElementDirection.Offset
                                : ElementDirection.RiserDropper;
                        }

                        return null;
                    }
                    return null;
                }
            }

            public static WireShape GetWireShape(Wire wire)
            {
                if (wire == null)
                    return WireShape.Continues;

                // HomeRun only when exactly one connector is unused; a null wire, a missing
                // manager or any other count gives Continues.
                return wire?.ConnectorManager?.UnusedConnectors?.Size == 1
                    ? WireShape.HomeRun
                    : WireShape.Continues;
            }
        }

        public static class Images
        {
            /// <summary>
            /// Loads a resource of this application through a pack URI; returns null if the URI or
            /// image cannot be created.
            /// </summary>
            public static BitmapSource? ConvertBitmapSource(string targetResourceName)
            {
                try
                {
                    var uri = new Uri("pack://application:,,,/" + targetResourceName, UriKind.Absolute);
                    return new BitmapImage(uri);
                }
                catch (Exception)
                {
                    return null;
                }
            }

            /// <summary>
            /// Saves the GDI bitmap as BMP into a memory stream and uses that stream as the image
            /// source.
            /// </summary>
            public static BitmapImage Convert(System.Drawing.Bitmap src)
            {
                var ms = new MemoryStream();
                src.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);

                BitmapImage image = new BitmapImage();

                image.BeginInit();
                // Save leaves the stream at its end; rewinding lets the image read the data from
                // the start.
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
                var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                return version;
            }
        }

        public static class IO
        {
            /// <summary>
            /// False for null, empty, or any character from Path.GetInvalidFileNameChars; for
            /// example "a/b.txt" fails on the slash.
            /// </summary>
            internal static bool IsFileNameValid(string fileName)
            {
                if (string.IsNullOrEmpty(fileName))
                    return false;

                bool hasInvalidCharacters = fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0;

                return !hasInvalidCharacters;
            }
        }
    }

}
