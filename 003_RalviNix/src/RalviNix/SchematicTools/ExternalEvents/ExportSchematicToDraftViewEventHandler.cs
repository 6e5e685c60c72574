/*
 * Draws a schematic and its parameters into a drafting view through a Revit external event. Raise
 * stores the target view model, graph, root node, visual layout, parameters and draw options.
 * Execute then reuses or creates the drafting view, makes it active, and renders the schematic and
 * then the parameters through one shared DrawingContext in a single transaction. It finishes by
 * zooming the matching open view to fit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Parameters;
using RalviNix.SchematicTools.Properties;
using RalviNix.SchematicTools.Managers;
using Numerics;
using Element = Autodesk.Revit.DB.Element;

namespace RalviNix.SchematicTools.ExternalEvents
{
  public class ExportSchematicToDraftViewEventHandler : IExternalEventHandler, IDisposable
  {
    private readonly ExternalEvent _externalEvent;
    /// <summary>
    /// This scale is applied only to newly created drafting views. Views reused by id keep their
    /// own scale.
    /// </summary>
    private const int FixedViewScale = 50;
    private ElementGraph _graph;
    private SchematicDrawOptions _schematicDrawOptions;
    private VisualSchematic _visualSchematic;
    private ISchematicNode _rootNode;
    private IEnumerable<IElementParameter> _parameters;
    RevitViewModel _view;
    public ExportSchematicToDraftViewEventHandler()
    {
      _externalEvent = ExternalEvent.Create(this);
    }
    /// <summary>
    /// This constructor fills the drawing inputs up front and still creates an external event. The
    /// view model stays null, so Execute creates a new drafting view unless Raise supplies one.
    /// </summary>
    public ExportSchematicToDraftViewEventHandler(ElementGraph graph, ISchematicNode rootNode, SchematicDrawOptions options,
      VisualSchematic visualSchematic, IEnumerable<IElementParameter> parameters)
    {
      _graph = graph;
      _rootNode = rootNode;
      _schematicDrawOptions = options;
      _visualSchematic = visualSchematic;
      _parameters = parameters;
      _externalEvent = ExternalEvent.Create(this);
    }

    public void Raise(RevitViewModel view, ElementGraph graph, VisualSchematic visualSchematic, ISchematicNode root, IEnumerable<IElementParameter> parameters, SchematicDrawOptions options)
    {
      _view = view;
      _graph = graph;
      _visualSchematic = visualSchematic;
      _rootNode = root;
      _parameters = parameters;
      _schematicDrawOptions = options;
      _externalEvent.Raise();
    }

    public void Execute(UIApplication app)
    {
      var doc = app.ActiveUIDocument.Document;
      var activeView = this.CreateView(doc, _view);
      // A view id that does not resolve to a drafting view yields null here, and the export ends
      // without drawing anything.
      if (activeView == null)
      {
        return;
      }
      app.ActiveUIDocument.ActiveView = activeView;

      using (var transaction = new Transaction(doc))
      {
        transaction.Start(Resources.CreateSchematicTransactionName);
        var builder = new DrawingContext(doc, activeView);
        //Draw schematic
        SchematicRenderer schematicDrawer = new SchematicRenderer(builder);
        schematicDrawer.DrawSchematic(_graph, _rootNode, _visualSchematic, _schematicDrawOptions);
        //Draw Parameters
        ParameterRenderer parameterDrawer = new ParameterRenderer(builder);
        parameterDrawer.Draw(_parameters, _visualSchematic, _graph, _rootNode, _schematicDrawOptions);
        transaction.Commit();
      }

      // Zooming runs after commit on the open UI view whose id matches the drafting view. If none
      // is open, nothing is zoomed.
      var uiView = app.ActiveUIDocument.GetOpenUIViews().FirstOrDefault(x => x.ViewId == activeView.Id);
      uiView?.ZoomToFit();
    }

    private ViewDrafting CreateView(Document doc, RevitViewModel rView)
    {
      // A positive id selects an existing view. Id 0, or a null view model, falls through to
      // creating a new one.
      if (rView?.Id > 0)
      {
        var elementId = new ElementId(rView.Id);
        return doc.GetElement(elementId) as ViewDrafting;
      }
      // The first drafting view family type found is used.
      var viewTypeDrafting = new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>().FirstOrDefault(vft => vft.ViewFamily == ViewFamily.Drafting);
      using (var trans = new Transaction(doc))
      {
        trans.Start(Resources.CreateDraftingViewTransactionName);
        var mainDraftingView = ViewDrafting.Create(doc, viewTypeDrafting.Id);
        mainDraftingView.Scale = FixedViewScale;
        // The title is applied only when it is non-empty; otherwise the view keeps Revit's default
        // name.
        if (!string.IsNullOrEmpty(rView?.Title))
        {
          mainDraftingView.Name = rView.Title;
        }
        trans.Commit();
        return mainDraftingView;
      }
    }

    public string GetName() => Resources.ExportToDraftView;

    public void Dispose()
    {
      _externalEvent.Dispose();
    }
  }
}
