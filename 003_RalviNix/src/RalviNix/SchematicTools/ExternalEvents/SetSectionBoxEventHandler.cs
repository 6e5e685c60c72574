using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Properties;

namespace RalviNix.SchematicTools.ExternalEvents
{
  /// <summary>
  /// Sets a 3D view's section box to the given bounds and opens the view.
  /// </summary>
  public class SetSectionBoxEventHandler : IExternalEventHandler, IDisposable
  {
    private readonly ExternalEvent _externalEvent;
    private RevitViewModel _view;
    private BoundingBoxXYZ _sectionBox;

    public SetSectionBoxEventHandler()
    {
      _externalEvent = ExternalEvent.Create(this);
    }

    public void Raise(RevitViewModel view, BoundingBoxXYZ sectionBox)
    {
      _view = view;
      _sectionBox = sectionBox;
      _externalEvent.Raise();
    }

    public void Execute(UIApplication app)
    {
      // Without bounds (nothing selected has a box) or a 3D view there is nothing to set.
      var doc = app.ActiveUIDocument.Document;
      if (_sectionBox == null || !(doc.GetElement(new ElementId(_view?.Id ?? -1)) is View3D view3D))
      {
        return;
      }

      using (var transaction = new Transaction(doc))
      {
        transaction.Start(Resources.View3DButtonTitle);
        view3D.SetSectionBox(_sectionBox);
        transaction.Commit();
      }
      app.ActiveUIDocument.ActiveView = view3D;
    }

    public string GetName() => Resources.View3DButtonTitle;

    public void Dispose()
    {
      _externalEvent.Dispose();
    }
  }
}
