/*
 * Numbers a connected run of duct-network elements, starting from an element the user picks, by
 * writing prefix, zero-padded counter and suffix into each element's Mark parameter. Run picks the
 * start element and restores the counter from saved settings. It builds a one-level graph of the
 * start element's neighbors and rejects a start that has more than one neighbor. It then walks the
 * network depth-first, building each neighbor's graph only when that neighbor is reached. Numbers
 * are collected first and written in a single transaction, and the counter is saved only after
 * that transaction commits, so an aborted run leaves the stored counter untouched.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using RalviNix.SmartAnnotation.Controls;
using static RalviNix.SmartAnnotation.Controls.DuctNumberingSetting;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace RalviNix.SmartAnnotation.Managers
{
    public class DuctNumberingManager
    {
        /// <summary>
        /// Pairs an element with its computed Mark text; the pairs are gathered during traversal so
        /// nothing is written to the model until the whole walk has succeeded.
        /// </summary>
        public class ElementNumber
        {
            public ElementId ElementId { get; set; }
            public string Number { get; set; }
        }

        /// <summary>
        /// Restricts picking to whole elements whose category is in the repository's mechanical
        /// category list; AllowReference returning false rejects sub-element references such as
        /// faces or edges.
        /// </summary>
        public class MechanicalElementSelectionFilter : ISelectionFilter
        {
            private List<BuiltInCategory> MechanicalElementsCategories => Repositories.ElementTypeRepository.GetElementsCategories();

            public bool AllowElement(Element elem) =>
                MechanicalElementsCategories.Any(e => (int)e == elem.Category.Id.IntegerValue);

            public bool AllowReference(Reference reference, XYZ position)
            {
                return false;
            }
        }
        private readonly Document _doc;
        private readonly UIDocument _uiDoc;

        /// <summary>
        /// Keyed by the integer id of each element type marked Selected in the settings;
        /// IsCategoryPermited tests an element's type id against these keys.
        /// </summary>
        private readonly ILookup<int, ViewModels.ElementTypeSelect> _elementTypesLoockup;
        private readonly DuctNumberingSettingModel _settings;
        private readonly DuctNumberingSetting _ductNumberingSetting;

        /// <summary>
        /// Holds the next number to assign: it starts from the restored value, is advanced once per
        /// numbered element in GetNumbers, and is written back by SaveCounter.
        /// </summary>
        private int _counterValue;

        /// <summary>
        /// Re-read from the repository on every access.
        /// </summary>
        private List<BuiltInCategory> MechanicalElementsCategories => Repositories.ElementTypeRepository.GetElementsCategories();

        public DuctNumberingManager(Document document, UIDocument uiDocument)
        {
            _doc = document;
            _uiDoc = uiDocument;

            _ductNumberingSetting = new DuctNumberingSetting(document);
            _settings = _ductNumberingSetting.GetSettingModel(false);
            var selctedElementTypes = _settings.Categories.SelectMany(e => e.ElementTypes).OfType<ViewModels.ElementTypeSelect>().Where(e => e.Selected == true);
            _elementTypesLoockup = selctedElementTypes.ToLookup(e => (int)e.Id);
        }

        public bool Run()
        {
            // Null means the user cancelled or picked nothing; Run then returns false without
            // touching the settings.
            var firstElement = PickFirstDuctElement();
            if (firstElement == null)
            {
                return false;
            }

            // The stored value is used as the first number of this run, not as the last number
            // already used. int.Parse handles leading zeros, so "0042" gives 42.
            _counterValue = RestoreCounter();

            List<ElementNumber> numbers;
            try
            {
                // Exceptions from these steps include the topology error and the user answering No
                // to the overwrite prompt; both end the run with false before anything is written.
                var startNode = GeneratGraph(firstElement);
                ControlTopology(startNode);
                numbers = GetNumbers(startNode);
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "Numbering the Duct elements");
                return false;
            }

            using (var tran = new Transaction(_doc, "Numbering the Duct elements"))
            {
                try
                {
                    tran.Start("Numbering the Duct elements");
                    foreach (var number in numbers)
                    {
                        var element = _doc.GetElement(number.ElementId);
                        // SetElementNumber logs and swallows its own exceptions, so one element
                        // failing does not roll back the numbers written to the others.
                        SetElementNumber(element, number.Number);
                    }
                    tran.Commit();
                }
                catch (Exception e)
                {
                    tran.RollBack();
                    Log.Warning(e, "Numbering the Duct elements");
                    return false;
                }
            }

            // Reached only after a successful commit, so the next run continues from one past the
            // last assigned number.
            SaveCounter();
            return true;
        }

        /// <summary>
        /// Control if the chosen element is the first element or not
        /// </summary>
        /// <param name="firstElementNode"></param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="Exception"></exception>
        private void ControlTopology(Node firstElementNode)
        {
            if (firstElementNode == null)
            {
                throw new ArgumentNullException("firstElementNode is null.");
            }
            // More than one edge means the picked element lies in the middle of a run rather than
            // at its end, so the user is told and the throw is caught in Run.
            if (firstElementNode.Edges.Count > 1)
            {
                TaskDialog.Show(RalviNix.SmartAnnotation.Properties.Resources.DuctNumberingHeader,
                    RalviNix.SmartAnnotation.Properties.Resources.DuctNumberingFirstElementError, TaskDialogCommonButtons.Ok);
                throw new Exception(
                    "The first element should not connect to more than one other element from its start and end.");
            }
        }

        /// <summary>
        /// Saves the current counter value
        /// </summary>
        private void SaveCounter()
        {
            // Constract new number
            int padLeft = GetCounterDigitsCount(_settings.NumberingStartWith);
            // Pads like the numbers themselves: with NumberingStartWith "001" and counter 8, "008"
            // is stored.
            _settings.LastCounterValue = _counterValue.ToString().PadLeft(padLeft, '0');
            // Save the counter
            _ductNumberingSetting.SaveSetting(_settings, false);
        }

        /// <summary>
        /// Gets the last counter value from previouse run.
        /// </summary>
        /// <returns></returns>
        private int RestoreCounter()
        {
            // Non-numeric text makes int.Parse throw, and this call in Run sits outside its try
            // blocks.
            var start = int.Parse(_settings.LastCounterValue); // Last number that was use for numbering
            return start;
        }

        /// <summary>
        /// Gets all the numbers that should set for elements
        /// </summary>
        /// <param name="firstElementNode"></param>
        /// <returns></returns>
        private List<ElementNumber> GetNumbers(Node firstElementNode)
        {
            // Depth-first walk: the children pushed last are popped first, and gotNodes holds ids
            // of elements already processed so that edges back to them are skipped.
            Stack<Node> nodeStack = new Stack<Node>();
            nodeStack.Push(firstElementNode);
            HashSet<int> gotNodes = new HashSet<int>();
            bool firstElementChecked = false;
            List<ElementNumber> elementNumbers = new List<ElementNumber>();

            while (nodeStack.Count > 0)
            {
                Node node = nodeStack.Pop();
                Element element = _doc.GetElement(node.ElementId);
                // The check repeats for each popped element until one with a non-empty Mark is
                // found. Answering Yes stops further prompts, while No throws and aborts the whole
                // run.
                if (!firstElementChecked)
                    firstElementChecked = IsFirstDuctElementOverwritePermited(element);

                if (IsApplyDuctNumberParameterPermited(element))
                {
                    // Post-increment uses the current value, then advances it; with prefix "D-",
                    // no padding and counter 5, the element gets "D-5" and the counter becomes 6.
                    var elementNumberText = GetElementNumberText(_counterValue++);
                    elementNumbers.Add(new ElementNumber() { ElementId = element.Id, Number = elementNumberText });
                }

                // Edges are followed even when the current element was not numbered, so
                // filtered-out fittings or short ducts still pass the walk through to their
                // neighbors.
                foreach (var edge in node.Edges)
                {
                    var childEl = _doc.GetElement(edge.Child.ElementId);
                    if (gotNodes.Contains(childEl.Id.IntegerValue))
                        continue;
                    // The child's graph is rebuilt here to get its own neighbors. Its edge back to
                    // the current element is skipped later because the current id is added to
                    // gotNodes before the next pop.
                    var childNode = GeneratGraph(childEl);
                    nodeStack.Push(childNode);
                }
                gotNodes.Add(node.ElementId.IntegerValue);
            }
            return elementNumbers;
        }

        private void SetElementNumber(Element element, string number)
        {
            try
            {
                if (element == null)
                    return;
                // A missing Mark parameter or a failing Set throws here and is only logged.
                Parameter param = element.get_Parameter(BuiltInParameter.ALL_MODEL_MARK);
                param.Set(number);
            }
            catch (Exception e)
            {
                Log.Warning(e, "Setting Duct Number Parameter of the element.");
            }
        }

        private bool IsApplyDuctNumberParameterPermited(Element element)
        {
            // An element is numbered only if its type is selected and it passes the length filter.
            return IsCategoryPermited(element) && IsMinLengthFilterPermited(element);
        }

        private bool IsCategoryPermited(Element element)
        {
            var elementTypeId = element.GetTypeId().IntegerValue;
            // Compares the element's type id, not its category, with the selected element types.
            return _elementTypesLoockup.Contains(elementTypeId);
        }

        // For length filter each category is different. So only duct category in filterd.
        private bool IsMinLengthFilterPermited(Element element)
        {
            // A minimum of zero or less turns the filter off, and elements that are not Duct
            // instances always pass. With a minimum of 1.0, a duct of length 0.5 is skipped and
            // the counter does not advance.
            if (_settings.MinLengthToIgnore <= 0)
                return true;
            if (!(element is Duct))
                return true;
            var length = OtherImportantFunctionalities.Utility.Elements.GetElementLength(element);
            var minLength = _settings.MinLengthToIgnore;
            return length >= minLength;
        }

        private string GetElementNumberText(int elementCounter)
        {
            int padLeft = GetCounterDigitsCount(_settings.NumberingStartWith);
            var intToStr = elementCounter.ToString().PadLeft(padLeft, '0');
            // NumberingStartWith controls only padding here; the numeric start comes from the
            // restored counter.
            return _settings.NumberingPrefix + intToStr + _settings.NumberingSuffix;
        }

        private int GetCounterDigitsCount(string counterValue)
        {
            // This returns the total digit count when the pattern has leading zeros. "0010" gives 4,
            // so counter 7 becomes "0007"; "10" gives 0 and no padding.
            if (!counterValue.StartsWith("0"))
                return 0;
            // The leading-digit run is measured, so "007A" gives 3. Since the text starts with
            // "0", the first match is never empty.
            var trimStart = Regex.Matches(counterValue, @"^\d*");
            return trimStart[0].Length;
        }

        /// <summary>
        /// Handle the logic of first element overwriting.
        /// </summary>
        /// <param name="element"></param>
        private bool IsFirstDuctElementOverwritePermited(Element element)
        {
            // GetDuctNumber yields null when Mark is absent or not a string, which counts as not
            // yet numbered.
            string number = GetDuctNumber(element);
            if (!string.IsNullOrEmpty(number))
            {
                var ans = TaskDialog.Show(RalviNix.SmartAnnotation.Properties.Resources.DuctNumberingHeader,
                    RalviNix.SmartAnnotation.Properties.Resources.DuctNumberingOverwritePrompt
                    , TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No);
                if (ans == TaskDialogResult.No)
                {
                    // Caught in Run, which returns false with nothing written and the counter not
                    // saved.
                    throw new Exception("First element is already numbered.");
                }
                return true;
            }
            return false;
        }

        private string GetDuctNumber(Element element)
        {
            Parameter param = element.get_Parameter(BuiltInParameter.ALL_MODEL_MARK);
            if (param == null)
                return null;
            if (param.StorageType != StorageType.String)
                return null;
            return param.AsString();
        }

        private Element PickFirstDuctElement()
        {
            TaskDialog.Show(RalviNix.SmartAnnotation.Properties.Resources.DuctNumberingHeader,
                RalviNix.SmartAnnotation.Properties.Resources.DuctNumberingFirstElementPrompt, TaskDialogCommonButtons.Ok);
            var filter = new MechanicalElementSelectionFilter();
            try
            {
                var selection = _uiDoc.Selection;
                var prompt = "Please Pick First MEP Curve.";
                // Pressing Esc makes PickObject throw OperationCanceledException, which is turned
                // into a null result below.
                Reference selRef = selection.PickObject(ObjectType.Element, filter, prompt);
                if (selRef == null)
                    return null;
                var element = _doc.GetElement(selRef.ElementId); // Selcted Element
                return element;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }
        }

        /// <summary>
        /// Generates start node.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private Node GeneratGraph(Element element)
        {
            // Builds one level only: a node for the element plus one child node per connected
            // neighbor, without expanding the neighbors. Neighbors are kept only through End,
            // Curve or Physical connectors, when they are not the element itself, are visible in
            // the active view and belong to the mechanical category list.
            Node startNode = new Node(element.Id);
            var connectorSet = GetConnectorSet(element);
            if (connectorSet is null)
                return startNode;
            List<Connector> refConnectors = new List<Connector>();
            foreach (Connector connector in connectorSet)
            {
                if (!(IsConnectorTypePermited(connector.ConnectorType)))
                    continue;
                if (!(connector.IsConnected))
                    continue;
                foreach (Connector refConnector in connector.AllRefs)
                {
                    if (!(IsConnectorTypePermited(refConnector.ConnectorType)))
                        continue;
                    if (refConnector.Owner.Id == element.Id)
                        continue;
                    if (!(GeneralMethods.IsElementVisibleInActiveView(refConnector.Owner, _uiDoc.ActiveView)))
                        continue;
                    if (!(MechanicalElementsCategories.Contains((BuiltInCategory)refConnector.Owner.Category.Id.IntegerValue)))
                        continue;

                    refConnectors.Add(refConnector);
                }
            }
            var orderedConnector = GetOrderedConnectors(refConnectors, element);
            foreach (var orderedRef in orderedConnector)
            {
                // An element joined to the same neighbor through several connectors still gets a
                // single edge to it.
                if (!(startNode.Edges.Any(e => e.Child.ElementId.IntegerValue == orderedRef.Owner.Id.IntegerValue)))
                {
                    Node childDuctNode = new Node(orderedRef.Owner.Id);
                    startNode.AddEdge(childDuctNode);
                }
            }
            return startNode;
        }

        /// <summary>
        /// Gets related connectors controlling different connector type.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private ConnectorSet GetConnectorSet(Element element)
        {
            // Connectors come from family instances with an MEP model, MEP systems and MEP curves;
            // any other element yields null and so becomes a node with no edges.
            if (element == null)
                return null;
            var familyInstance = element as FamilyInstance;
            if (familyInstance != null && familyInstance.MEPModel != null)
            {
                return familyInstance.MEPModel.ConnectorManager?.Connectors;
            }

            var mepSystem = element as MEPSystem;
            if (mepSystem != null)
            {
                return mepSystem.ConnectorManager?.Connectors;
            }

            var ductFlex = element as MEPCurve;
            if (ductFlex != null)
            {
                return ductFlex.ConnectorManager?.Connectors;
            }
            return null;
        }

        private bool IsConnectorTypePermited(ConnectorType connectorType)
        {
            // Connectors of any other type are ignored when building the graph.
            return connectorType == ConnectorType.End || connectorType == ConnectorType.Curve || connectorType == ConnectorType.Physical;
        }

        private List<Connector> GetOrderedConnectors(List<Connector> connectors, Element element)
        {
            var refenceAngleType = GetOrderType(element);
            // OrderBy on a bool puts false before true and keeps the original order within each
            // group, so neighbors whose orientation differs come first and matching ones last.
            // Because GetNumbers pushes them in this order, a horizontal duct with one vertical
            // and one horizontal neighbor is followed next to the horizontal one.
            return connectors.OrderBy(e => refenceAngleType == GetOrderType(e.Owner)).ToList();
        }

        private OrderType GetOrderType(Element element)
        {
            // Ducts are classed by their line direction and fittings by their transform; every
            // other category counts as Horizental.
            var categoryId = element.Category.Id.IntegerValue;
            switch (categoryId)
            {
                case (int)BuiltInCategory.OST_DuctCurves:
                    return GetOrderType(element as Duct);
                case (int)BuiltInCategory.OST_DuctFitting:
                    return GetOrderType(element as FamilyInstance);
                default:
                    return OrderType.Horizental;
            }
        }

        private enum OrderType
        {
            Vertical,
            Horizental,
        }

        private OrderType GetOrderType(FamilyInstance familyInstance)
        {
            if (familyInstance == null)
                return OrderType.Horizental;

            Transform ductFittingTransform = familyInstance.GetTransform();
            XYZ viewDirection = _uiDoc.ActiveView.ViewDirection;
            XYZ viewRight = _uiDoc.ActiveView.RightDirection;
            // AngleOnPlaneTo measures the angle around the view direction in the range 0 to 2π.
            // After converting to degrees, only exact multiples of 180 give Horizental: 90 gives
            // Vertical and 180 gives Horizental, with no tolerance, so 0.5 degrees also gives
            // Vertical.
            var angle = ductFittingTransform.BasisX.AngleOnPlaneTo(viewRight, viewDirection);
            var angleDegree = (angle * 180) / Math.PI; 
            return angleDegree % 180 > 0 ? OrderType.Vertical : OrderType.Horizental;
        }

        private OrderType GetOrderType(Duct duct)
        {
            if (duct == null)
                return OrderType.Horizental;
            // Curved ducts or ducts without a location curve fall back to Horizental.
            Curve ductCurve = ((duct as Element).Location as LocationCurve)?.Curve;
            Line line = ductCurve as Autodesk.Revit.DB.Line;
            if (line == null)
                return OrderType.Horizental;
            // In a plan, a duct running along Y (|dot| within 0.001 of 1) counts as Vertical; in a
            // section, one running along Z. In any other view type, every duct counts as
            // Horizental.
            if (_doc.ActiveView is ViewPlan)
            {
                if(Math.Abs(line.Direction.Normalize().DotProduct(XYZ.BasisY)).IsAlmostEqual(1, 0.001))
                {
                    return OrderType.Vertical;
                }
            }
            if (_doc.ActiveView is ViewSection)
            {
                if (Math.Abs(line.Direction.Normalize().DotProduct(XYZ.BasisZ)).IsAlmostEqual(1, 0.001))
                {
                    return OrderType.Vertical;
                }
            }
            return OrderType.Horizental;
        }
    }
}
