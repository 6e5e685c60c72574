using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Properties;

namespace RalviNix.SchematicTools.ExternalEvents
{
  /// <summary>
  /// Places a flow arrow at the middle of every duct and pipe of the graph in the active view,
  /// pointing along the flow (from the root, or towards it when reversed). Arrows outside the graph
  /// are cleared first; the arrows of the graph are replaced. Each arrow's comment holds the id of
  /// its element.
  /// </summary>
  public class SetFlowArrowEventHandler : IExternalEventHandler, IDisposable
  {
    private readonly ExternalEvent _externalEvent;
    private FlowDirection _direction;
    private ISchematicNode _rootNode;
    private ElementGraph _graph;

    public SetFlowArrowEventHandler()
    {
      _externalEvent = ExternalEvent.Create(this);
    }

    public void Raise(FlowDirection direction, ISchematicNode root, ElementGraph graph)
    {
      _direction = direction;
      _rootNode = root;
      _graph = graph;
      _externalEvent.Raise();
    }

    public void Execute(UIApplication app)
    {
      var doc = app.ActiveUIDocument.Document;
      // Clearing loads the arrow family first when the document lacks it.
      new ClearFlowArrowEventHandler(_rootNode, _graph).Execute(app);
      var family = new FilteredElementCollector(doc).OfClass(typeof(Family)).Cast<Family>()
        .First(f => f.Name == Resources.FlowArrowFamilyName);
      var symbol = doc.GetElement(family.GetFamilySymbolIds().First()) as FamilySymbol;

      using (var transaction = new Transaction(doc))
      {
        transaction.Start(Resources.FlowArrowButtonTitle);
        if (!symbol.IsActive)
        {
          symbol.Activate();
        }

        var ids = _graph.AllElements.Select(e => e.Id.IntegerValue.ToString()).ToList();
        var oldArrows = new FilteredElementCollector(doc, doc.ActiveView.Id).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
          .Where(a => a.Symbol?.Id == symbol.Id && ids.Contains(a.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS)?.AsString()))
          .Select(a => a.Id).ToList();
        doc.Delete(oldArrows);

        foreach (var edge in _graph.Edges.Where(e => e.Source.Id != e.Target.Id))
        {
          var element = doc.GetElement(new ElementId(edge.Source.Id));
          if (!(element?.Location is LocationCurve curve) || !(element is MEPCurve))
          {
            continue;
          }

          // The curve runs from the end nearer the upstream node, so flow goes start to end.
          var start = curve.Curve.GetEndPoint(0);
          var end = curve.Curve.GetEndPoint(1);
          var downstream = edge.Target.LocationPoint;
          if (downstream != null && downstream.DistanceTo(start) < downstream.DistanceTo(end))
          {
            (start, end) = (end, start);
          }
          if (_direction == FlowDirection.Backward)
          {
            (start, end) = (end, start);
          }

          var arrow = doc.Create.NewFamilyInstance((start + end) / 2, symbol, doc.ActiveView);
          var axis = Line.CreateBound(((LocationPoint)arrow.Location).Point, ((LocationPoint)arrow.Location).Point + XYZ.BasisZ);
          (arrow.Location as LocationPoint)?.Rotate(axis, Math.Atan2(end.Y - start.Y, end.X - start.X));
          arrow.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS)?.Set(element.Id.IntegerValue.ToString());
        }
        transaction.Commit();
      }
    }

    public string GetName() => Resources.FlowArrowButtonTitle;

    public void Dispose()
    {
      _externalEvent.Dispose();
    }
  }
}
