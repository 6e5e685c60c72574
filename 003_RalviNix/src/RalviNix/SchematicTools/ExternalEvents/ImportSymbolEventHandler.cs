/*
 * Imports a family file as a symbol together with a preview image, using a temporary drafting
 * view. Execute places one instance of the loaded symbol at the origin of a new drafting view and
 * shows it. It then exports the visible region as a 256-pixel PNG to a randomly named file in the
 * app data folder, restores the previous view and deletes the temporary one. Finally it hands the
 * family path, image path and category to SymbolImporter and deletes the image. Raise stores the
 * path and category for the next Execute; the internal constructor creates no external event.
 */
using System;
using System.IO;
using System.Linq;
using App.Spreadsheets;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Properties;
using BranchRouting;
using Numerics;
using Element = Autodesk.Revit.DB.Element;

namespace RalviNix.SchematicTools.ExternalEvents
{
  public class ImportSymbolEventHandler : IExternalEventHandler, IDisposable
  {
    /// <summary>
    /// Scale of the temporary drafting view that frames the placed symbol for the preview image.
    /// </summary>
    private const int FixedViewScale = 300;
    private string _familyFilePath;
    private BuiltInCategory _category;
    private readonly SymbolImporter _familyPropertiesImporter;
    private readonly ExternalEvent _externalEvent;


    public string GetName() => Resources.ImportSymbolEventHandler;
    
    public ImportSymbolEventHandler()
    {
      _externalEvent = ExternalEvent.Create(this);
      _familyPropertiesImporter = new SymbolImporter();
    }

    internal ImportSymbolEventHandler(string familyFilePath, BuiltInCategory category)
    {
      _familyFilePath = familyFilePath;
      _category = category;
      _familyPropertiesImporter = new SymbolImporter();
    }

    public void Raise(string familyFilePath, BuiltInCategory category)
    {
      _familyFilePath = familyFilePath;
      _category = category;
      _externalEvent.Raise();
    }

    public void Execute(UIApplication app)
    {
      // A missing or null path ends the call silently, before any view is created.
      if (!File.Exists(_familyFilePath))
      {
        return;
      }

      var doc = app.ActiveUIDocument.Document;
      var activeView = app.ActiveUIDocument.ActiveView;
      // The view is created and committed in its own transaction before the instance transaction
      // starts.
      var mainDraftingView = CreateViewDrafting(doc);
      FamilyInstance instance;
      using (var trans = new Transaction(doc))
      {
        trans.Start(Resources.CreateInstanceImportSymbolEventTransactionName);
        var symbol = GetFamilySymbol(doc);
        var insertionPoint = new XYZ(0, 0, 0);
        instance = doc.Create.NewFamilyInstance(insertionPoint, symbol, mainDraftingView);
        trans.Commit();
      }

      // The drafting view must be active and the instance shown, because the export below captures
      // the visible region of the current view.
      app.ActiveUIDocument.ActiveView = mainDraftingView;
      app.ActiveUIDocument.ShowElements(instance);

      // Export image
      var imagePath = Path.Combine(AppResources.GetAppDataFolder(), Path.GetRandomFileName() + Resources.ImageExtension);
      var imageOption = new ImageExportOptions
      {
        FilePath = imagePath,
        ExportRange = ExportRange.VisibleRegionOfCurrentView,
        HLRandWFViewsFileType = ImageFileType.PNG,
        PixelSize = 256
      };
      doc.ExportImage(imageOption);
      // The earlier view is made active again so that the temporary view deleted next is no longer
      // the active one.
      app.ActiveUIDocument.ActiveView = activeView;

      using (var trans = new Transaction(doc))
      {
        trans.Start(Resources.DeleteDraftedViewImportSymbolEventTransactionName);
        doc.Delete(mainDraftingView.Id);
        trans.Commit();
      }

      // The image file exists only for this call and is deleted right after the import returns.
      _familyPropertiesImporter.ImportParameters(_familyFilePath, imagePath, _category);
      File.Delete(imagePath);
    }

    private FamilySymbol GetFamilySymbol(Document doc)
    {
      // The symbol name comes from the file name without its extension, so a file named Valve.rfa
      // gives Valve.
      var symbolModel = new SymbolModel
      {
        DetailComponentPath = _familyFilePath,
        DetailComponentName = Path.GetFileNameWithoutExtension(_familyFilePath)
      };
      var insManager = new FamilySymbolLoader(doc);
      var symbol = insManager.LoadFamilySymbol(symbolModel);
      return symbol;
    }

    private ViewDrafting CreateViewDrafting(Document doc)
    {
      // The first drafting view family type found is used.
      var viewTypeDrafting = new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>().FirstOrDefault(vft => vft.ViewFamily == ViewFamily.Drafting);

      using (var trans = new Transaction(doc))
      {
        trans.Start(Resources.CreateDraftingViewImportSymbolEventTransactionName);
        var mainDraftingView = ViewDrafting.Create(doc, viewTypeDrafting.Id);
        mainDraftingView.Scale = FixedViewScale;
        trans.Commit();
        return mainDraftingView;
      }
    }

    public void Dispose()
    {
      // The null check covers instances built with the internal constructor, which creates no
      // external event.
      _externalEvent?.Dispose();
    }
  }
}
