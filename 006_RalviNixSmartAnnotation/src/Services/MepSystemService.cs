/*
 * Provides MEP system data for a Revit document. It lists the system types of one system category,
 * gathered from the main document and every loaded linked document plus an Undefined entry. It
 * maps each mechanical element category to its system types. It also lists the system elements of
 * one category in the main document only.
 */
using System.Collections.Generic;
using System.Linq;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Repositories;
using RalviNix.SmartAnnotation.ViewModels;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Services;

internal class MepSystemService
{
    private readonly Document _document;

    public MepSystemService(Document document)
    {
        _document = document;
    }

    public List<ElementTypeModel> GetSystemTypesList(BuiltInCategory systemCategory)
    {
        // The enum's default value is taken to mean no category and gives an empty list.
        if (systemCategory == default)
            return new List<ElementTypeModel>();

        var systemTypesFromMainDocument = GetSystemTypes(_document, systemCategory);
        var systemTypes = GetLinkedDocuments()
            .SelectMany(d => GetSystemTypes(d, systemCategory));

        // Union and Distinct use ElementTypeModel equality, so a type that several documents
        // report as equal appears once. The Undefined entry is added before sorting by name.
        var systemTypesList = systemTypesFromMainDocument
                        .Union(systemTypes)
                        .Union(UndefinedSystemType())
                        .Distinct()
                        .OrderBy(s => s.Name)
                        .ToList();

        return systemTypesList;
    }

    public ILookup<BuiltInCategory, List<ElementTypeModel>> GetSystemTypesLookup()
    {
        // System categories are taken from the repository's mechanical element list without
        // duplicates, and categories whose value is -1 are dropped.
        var systemCategories = ElementTypeRepository.MechanicalElementsList
            .Select(t => t.SystemCategory)
            .Distinct()
            .Where(c => (long)c != -1)
            .ToArray();

        var systemTypesTypeIds = EditFamilyHelpers.GetTypesInCategory(_document, systemCategories);
        // Each system category gets its own Undefined entry through WithCategory, so the join
        // matches it even when the category has no types.
        var undefinedIds = systemCategories.Select(c => ElementTypeModel.Undefined.WithCategory(c));

        // The join matches a type's category to an entry's SystemCategory. Grouping by
        // ElementCategory then gives each element category the types of its system category, so
        // two element categories sharing one system category each receive the same types.
        var systems = systemTypesTypeIds
            .Union(undefinedIds)
            .Join(
            ElementTypeRepository.MechanicalElementsList,
            t => t.Category,
            e => e.SystemCategory,
            (t, e) => new { t, e })
            .GroupBy(a => a.e.ElementCategory, a => a.t)
            .Select(g => new { ElementCategory = g.Key, SystemTypes = g.ToList() }
            );

        // GroupBy already makes keys unique, so each lookup key holds exactly one list.
        var lookup = systems.ToLookup(g => g.ElementCategory, e => e.SystemTypes);
        return lookup;
    }

    private IEnumerable<Document> GetLinkedDocuments()
    {
        var linkedElements = new FilteredElementCollector(_document)
                        .OfCategory(BuiltInCategory.OST_RvtLinks)
                        .WhereElementIsNotElementType()
                        .Cast<RevitLinkInstance>()
                        .ToList();

        var linkedDocumentsList = linkedElements
            .Select(l => l.GetLinkDocument())
            .Where(d => d != null && d.IsValidObject)
            .Distinct();

        return linkedDocumentsList;
    }

    private List<ElementTypeModel> GetSystemTypes(Document document, BuiltInCategory systemCategory)
    {
        var systemTypes = EditFamilyHelpers.GetTypesInCategory(document, [systemCategory]);
        return systemTypes;
    }

    private IEnumerable<ElementTypeModel> UndefinedSystemType()
    {
        return new List<ElementTypeModel> { ElementTypeModel.Undefined };
    }

    /// <summary>
    /// Reads only the main document, not linked ones, and every system starts unselected.
    /// </summary>
    public List<MepSystemModel> GetSystemList(BuiltInCategory systemCategory)
    {
        if (systemCategory == default)
            return new List<MepSystemModel>();
        var systemList = EditFamilyHelpers.GetElementsInCategory(_document, [systemCategory]).ToList();

        var systems = systemList.Select(t => new MepSystemModel
        {
            Id = t.Id.GetIDValue(),
            Name = t.Name,
            SystemTypeId = t.GetTypeId().GetIDValue(),
            Selected = false
        }).ToList();

        return systems;
    }
}
