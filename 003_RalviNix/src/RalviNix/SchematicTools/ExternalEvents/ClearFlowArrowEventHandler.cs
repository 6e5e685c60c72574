/*
 * Removes stale flow-arrow detail components from the active view through a Revit external event.
 * Execute finds or loads the flow-arrow family, takes its first symbol, and collects the integer
 * ids of every element in the graph. ResetFlowArrow then deletes each arrow of that symbol whose
 * instance comment does not name one of those ids. Raise supplies the root node and graph before
 * the event fires. The two-argument constructor prepares an instance that is driven by calling
 * Execute directly.
 */
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RalviNix.SchematicTools.Extensions;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Properties;
using Element = Autodesk.Revit.DB.Element;
using Family = Autodesk.Revit.DB.Family;

namespace RalviNix.SchematicTools.ExternalEvents
{
  public class ClearFlowArrowEventHandler : IExternalEventHandler, IDisposable
  {
    private Document _doc;
    private Family _flowArrowFamily;
    private FamilySymbol _flowArrowSymbol;
    private ISchematicNode _rootNode;
    private ElementGraph _graph;
    private HashSet<int> _elementIds;
    private readonly ExternalEvent _externalEvent;
    public ClearFlowArrowEventHandler()
    {
      _externalEvent = ExternalEvent.Create(this);
    }

    /// <summary>
    /// Creates no external event, so only Execute can be used on this instance (Dispose then has
    /// nothing to release).
    /// </summary>
    public ClearFlowArrowEventHandler(ISchematicNode root, ElementGraph graph)
    {
      _rootNode = root;
      _graph = graph;
    }

    public void Raise(ISchematicNode root, ElementGraph graph)
    {
      _rootNode = root;
      _graph = graph;
      _externalEvent.Raise();
    }

    public void Execute(UIApplication app)
    {
      _doc = app.ActiveUIDocument.Document;
      _flowArrowFamily = GetFlowArrowFamily();
      // Only the family's first symbol is used. Arrows of other symbols in the same family never
      // match FlowArrowWasCreatedByRalviNix and are left alone.
      _flowArrowSymbol = _doc.GetElement(_flowArrowFamily.GetFamilySymbolIds().FirstOrDefault()) as FamilySymbol;
      // Ids are stored as integers because each arrow's comment text is parsed to an int and
      // looked up in this set.
      _elementIds = new HashSet<int>(_graph.AllElements.Select(e => e.Id.IntegerValue));
      using (var transaction = new Transaction(_doc))
      {
        try
        {
          transaction.Start(Resources.DeleteFlowArrowTransactionName);
          ResetFlowArrow();
          transaction.Commit();
        }
        catch (Exception e)
        {
          Application.Logger.Error(e, Resources.ClearFlowArrowFailedMessage);
          transaction.RollBack();
        }
      }
    }

    private void ResetFlowArrow()
    {
      // Only instances in the active view are gathered. ToList below materialises them before any
      // deletion, so elements are not removed while the collector is being enumerated.
      var flowArrowInstances = new FilteredElementCollector(_doc, _doc.ActiveView.Id).OfCategory(BuiltInCategory.OST_DetailComponents)
          .WhereElementIsNotElementType().Where(e => e is FamilyInstance).Cast<FamilyInstance>().Where(fI => FlowArrowWasCreatedByRalviNix(fI.Symbol.Id));

      foreach (var arrow in flowArrowInstances.ToList())
      {
        var node = arrow.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS)
          ?.AsString();
        // Arrows with a missing or empty comment are kept rather than deleted.
        if (string.IsNullOrEmpty(node))
        {
          continue;
        }

        // If the comment is "1234" and element 1234 is in the graph, the arrow is kept. A comment
        // of "abc" fails parsing, so the arrow is deleted; an id absent from the graph is deleted
        // too.
        if (int.TryParse(node, out var elementId))
        {
          if (_elementIds.Contains(elementId))
          {
            continue;
          }
        }
        _doc.Delete(arrow.Id);
      }
    }

    public string GetName() => Resources.ClearFlowArrowEventHandler;

    private Family GetFlowArrowFamily()
    {
      var flowArrowFamily = FindFlowArrowFamily();
      if (flowArrowFamily != null)
      {
        return flowArrowFamily;
      }

      // A missing family is loaded from a file in the executing assembly's folder. This happens in
      // its own transaction, committed before Execute starts the deletion transaction.
      using (var transaction = new Transaction(_doc))
      {
        transaction.Start(Resources.ClearFlowArrowEventHandler);
        var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        _doc.LoadFamily(Path.Combine(path, Resources.FlowArrowFamilyFile),out flowArrowFamily);
        transaction.Commit();
      }
      return flowArrowFamily;
    }

    private Family FindFlowArrowFamily()
    {
      // Matches on the detail-component category and the configured family name, and returns null
      // when no such family is loaded.
      return new FilteredElementCollector(_doc).OfClass(typeof(Family)).Cast<Family>().Where(f => f.FamilyCategory.Id.IntegerValue == (int)BuiltInCategory.OST_DetailComponents).FirstOrDefault(f => f.Name == Resources.FlowArrowFamilyName);
    }

    public void Dispose()
    {
      _externalEvent?.Dispose();
    }

    private bool FlowArrowWasCreatedByRalviNix(ElementId symbolId)
    {
      return symbolId.Equals(_flowArrowSymbol.Id);
    }
  }
}
