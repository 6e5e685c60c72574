/*
 * Lists the fabrication services loaded in a Revit document's fabrication configuration as view
 * models that carry each service's id and name.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.ViewModels;

namespace RalviNix.SmartAnnotation.Services;

internal class FabricationServiceFilterService
{
    private readonly Document _document;
    private readonly FabricationConfiguration? _fabricationConfiguration;

    public FabricationServiceFilterService(Document document)
    {
        _document = document;
        _fabricationConfiguration = FabricationConfiguration.GetFabricationConfiguration(_document);
    }

    /// <summary>
    /// Returns null rather than an empty list when the document has no fabrication configuration.
    /// </summary>
    public IList<FabricationServiceViewModel> GetFabricationServices() =>
       _fabricationConfiguration?.GetAllLoadedServices().Select(s => new FabricationServiceViewModel(s.ServiceId) { Name = s.Name }).ToList();
}
