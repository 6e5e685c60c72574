/*
 * Builds a catalogue of the fabrication services loaded in the document for display as groups of
 * buttons with their conditions and dimension names. Groups are merged by title across services.
 * Each button is resolved to a part type through its first condition, and its dimensions are read
 * from a placed part of the first condition type that yields any. Buttons with no dimensions, and
 * groups left empty as a result, are dropped at the end. Progress is reported once per service,
 * and cancellation is checked per button.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using Newtonsoft.Json.Linq;

#endregion

namespace RalviNix.SmartAnnotation.Export;

internal class FabricationServiceExporter : ILongRunningProgress
{
    private readonly Document _document;
    private readonly FabricationConfiguration _configuration;
    public event ProgressStart OnProgressStart;
    public event Progress OnProgress;

    public FabricationServiceExporter(Document document)
    {
        _document = document;
        _configuration = FabricationConfiguration.GetFabricationConfiguration(document);
    }

    public IList<FabricationGroupModel> GetFabricationServices(CancellationToken cancellationToken)
    {
        // A document without a fabrication configuration yields an empty list, and no progress
        // events are raised.
        if (_configuration == null) return new List<FabricationGroupModel>();
        var groupModels = new List<FabricationGroupModel>();
        var services = _configuration.GetAllLoadedServices();
        OnProgressStart?.Invoke(services.Count, Properties.Resources.GetFabricationServicesMessage);
        foreach (var service in services)
        {
            for (var l = 0; l < service.GetGroupCount(); l++)
            {
                var groupName = service.GetFabricationGroupName(l);
                // Groups with the same name in different services share one model, so their
                // buttons are merged.
                var group = groupModels.FirstOrDefault(t => t.Title == groupName);
                if (group == null)
                {
                    group = new FabricationGroupModel(groupName);
                    groupModels.Add(group);
                }

                for (var i = 0; i < service.GetButtonCount(l); i++)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    var buttonInfo = service.GetButton(l, i);
                    var existingButton = group.Services.FirstOrDefault(t => t.Title == buttonInfo.Name);
                    // Within a merged group, a button whose name already exists is ignored, so the
                    // first service to supply that name wins.
                    if (existingButton != null) continue;
                    var defaultCondition = buttonInfo.ConditionCount > 0
                        ? FabricationPartType.Lookup(_document, buttonInfo, 0)
                        : null;
                    // Buttons with no conditions, or whose first condition resolves to no part
                    // type, are left out of the catalogue.
                    if (defaultCondition == null) continue;
                    var element = _document.GetElement(defaultCondition);
                    if (element == null) continue;
                    var elementCategory = (BuiltInCategory)element.Category.Id.GetIDValue();
                    var buttonModel = new FabricationServiceButtonModel(buttonInfo, elementCategory);
                    var dimensions = GetDimensions(buttonInfo);
                    buttonModel.Dimensions = MarkDuplicateItems(dimensions);
                    buttonModel.Conditions = GetConditions(buttonInfo).ToList();
                    group.Services.Add(buttonModel);
                }
            }

            OnProgress?.Invoke();
        }

        // Filtering happens after all services are read, because a group's buttons can come from
        // several services.
        return FilterEmptyGroups(groupModels).ToList();
    }

    private IEnumerable<string> GetConditions(FabricationServiceButton buttonInfo)
    {
        for (var i = 0; i < buttonInfo.ConditionCount; i++)
            yield return buttonInfo.GetConditionName(i);
    }

    private IEnumerable<FabricationGroupModel> FilterEmptyGroups(IList<FabricationGroupModel> groups)
    {
        foreach (var group in groups)
        {
            var services = group.Services
                .Where(s => s.Dimensions.Any())
                .ToList();

            if (!services.Any()) continue;

            // The group's service list is replaced in place with only the buttons that have
            // dimensions.
            group.Services = services;
            yield return group;
        }
    }

    /// <summary>
    /// Renames dimensions whose names repeat by appending their 1-based position among the
    /// same-named items. For example, three entries named "Width" become "Width #1", "Width #2" and
    /// "Width #3". Names are changed in place, and the same list is returned.
    /// </summary>
    public static IList<T> MarkDuplicateItems<T>(List<T> dimensions) where T : class, IFabricationDimensionName
    {
        // GroupBy buffers the source when enumeration starts, so renaming items inside the loop
        // does not regroup them.
        var grouped = dimensions
            .GroupBy(d => d.Name)
            .Where(g => g.Count() > 1);

        foreach (var group in grouped)
        {
            var list = group.ToList();
            foreach (var item in list)
            {
                var itemDimension = item as IFabricationDimensionName;
                itemDimension.Name = $"{item.Name} #{list.IndexOf(item) + 1}";
            }
        }

        return dimensions;
    }

    private List<FabricationDimensionModel> GetDimensions(FabricationServiceButton button)
    {
        // Conditions are tried in order, and the first part type that yields any dimensions
        // supplies the list. If none do, an empty list is returned.
        for (var i = 0; i < button.ConditionCount; i++)
        {
            var defaultForCurrentTab = FabricationPartType.Lookup(_document, button, i);
            var fabricationPartType = _document.GetElement(defaultForCurrentTab) as FabricationPartType;
            var fabricationDefinitions = GetDimensionDefinitions(fabricationPartType);
            var dimensions = fabricationDefinitions
                .Select(d => new FabricationDimensionModel(d))
                .ToList();

            if (dimensions.Any())
                return dimensions;
        }

        return new List<FabricationDimensionModel>();
    }

    /// <summary>
    /// Reads dimension definitions from the first placed, non-type element in the type's category
    /// whose given built-in parameter equals the type id. If no such part is placed, or the type is
    /// null, the result is empty.
    /// </summary>
    private IList<FabricationDimensionDefinition> GetDimensionDefinitions(FabricationPartType elementType)
    {
        if (elementType == null)
            return new List<FabricationDimensionDefinition>();

        const BuiltInParameter builtInParameter = (BuiltInParameter)(-1002000);

        var paramId = new ElementId(builtInParameter);
        var filterRule = ParameterFilterRuleFactory.CreateEqualsRule(paramId, elementType.Id);
        var paramFilter = new ElementParameterFilter(filterRule);
        var element = new FilteredElementCollector(_document)
            .WhereElementIsNotElementType()
            .OfCategoryId(elementType.Category.Id)
            .WherePasses(paramFilter)
            .FirstElement();
        var fabricationPart = element as FabricationPart;
        return fabricationPart?.GetDimensions() ?? new List<FabricationDimensionDefinition>();
    }
}
