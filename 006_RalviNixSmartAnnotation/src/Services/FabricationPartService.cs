namespace RalviNix.SmartAnnotation.Services;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Exceptions;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Properties;
using Newtonsoft.Json;

/// <summary>
/// Manages shared parameters bound to fabrication part categories and their service/dimension mappings
/// </summary>
internal class FabricationPartService : IFabricationPartService
{
    private readonly Document _document;
    private readonly Autodesk.Revit.ApplicationServices.Application _application;
    private readonly IIssueHandler? _issueHandler;

    /// <summary>
    /// Sidecar JSON mapping entry
    /// </summary>
    private class SidecarMappingEntry
    {
        public string Service { get; set; } = string.Empty;
        public string Dimension { get; set; } = string.Empty;
        public int Category { get; set; }
        public int UnitType { get; set; }
    }

    /// <summary>
    /// Ctor
    /// </summary>
    /// <param name="document">Revit document</param>
    /// <param name="application">Revit application</param>
    /// <param name="issueHandler">Issue handler</param>
    public FabricationPartService(Document document, Autodesk.Revit.ApplicationServices.Application application, IIssueHandler? issueHandler = null)
    {
        this._document = document;
        this._application = application;
        this._issueHandler = issueHandler;
    }

    /// <summary>
    /// Create a new parameter
    /// </summary>
    /// <param name="model">The user created model</param>
    public void CreateNewParameter(FabricationSharedParameterModel model)
    {
        // Check if the parameter already exists
        var existing = this.GetProjectParameterDefinitions().FirstOrDefault(d => d.Name == model.ParameterName);

        // Case A: Parameter exists
        if (existing != null)
        {
            using var transaction = new Transaction(this._document, Resources.AddNewFabricationParameterTransactionTitle);
            transaction.Start();
            var binding = this._document.ParameterBindings[existing];

            // Ensure existing parameter is in the Fabrication group
            if (binding != null)
            {
                // ReInsert keeps the existing binding and its categories and only moves the
                // parameter into the fabrication product data group.
                this._document.ParameterBindings.ReInsert(existing, binding, GroupTypeId.FabricationProductData);
            }

            // Update mapping
            var createExistingAsParam = this.GetSharedParameterTypes()
                .FirstOrDefault(p => p.Name == model.ParameterName);
            // If the bound parameter has no SharedParameterElement, for example a plain project
            // parameter, nothing is mapped and only the group move is committed.
            if (createExistingAsParam != null)
            {
                FabricationParameterSchema.AddOrReplaceMapping(createExistingAsParam, model.Service, model.Dimension);
            }

            transaction.Commit();
            return;
        }

        // Case B: Need to create a brand-new shared parameter
        if (!File.Exists(this._application.SharedParametersFilename))
            throw new CreateParameterException(Resources.ErrorSharedParameterFileNotFound + this._application.SharedParametersFilename);
        var definitionFile = this._application.OpenSharedParameterFile();
        DefinitionGroup? groupToUse = null;
        ExternalDefinition? externalDefinition = null;

        // The first group in the shared file whose definition has this name wins, so a name
        // repeated across groups always resolves to the earlier group.
        foreach (var group in definitionFile.Groups)
        {
            if (group.Definitions[model.ParameterName] is ExternalDefinition def)
            {
                groupToUse = group;
                externalDefinition = def;
                break;
            }
        }

        if (groupToUse == null)
        {
            var preferredName = Resources.SmartAnnotationsSharedParameterGroup;
            // This group is only used when the name is missing from every group, so the new
            // definition is written into it.
            groupToUse = definitionFile.Groups[preferredName] ?? definitionFile.Groups.Create(preferredName);
        }

        var existingParam = this.GetSharedParameterTypes()
            .FirstOrDefault(p => p.Name == model.ParameterName);

        // A definition taken from the file keeps its own data type. The unit type and these
        // options only apply when the definition is new.
        var forgeType = model.UnitType.MapDimensionType();
        var options = new ExternalDefinitionCreationOptions(model.ParameterName, forgeType)
        {
            GUID = existingParam?.GuidValue ?? Guid.NewGuid(),
            HideWhenNoValue = true // Choose a sensible default for fabrication
        };

        // The options are applied only when the file has no matching definition. An existing file
        // definition is bound as it stands.
        Definition genericDef = externalDefinition ?? groupToUse.Definitions.Create(options);
        var definition = genericDef;

        // Explicit binding to the model's category
        var category = this._document.Settings.Categories[model.Category];
        var catSet = new CategorySet();
        catSet.Insert(category);

        using var addNewTransaction = new Transaction(this._document, Resources.AddNewFabricationParameterTransactionTitle);
        addNewTransaction.Start();

        // We'll create it as an instance parameter bound to the category
        var instanceBinding = this._application.Create.NewInstanceBinding(catSet);
        // Insert adds the binding but does not replace an existing one. This branch is only
        // reached when no bound definition has this name.
        this._document.ParameterBindings.Insert(definition, instanceBinding, GroupTypeId.FabricationProductData);

        // Custom stuff goes in our own schema field on SharedParameterElement entity
        var definitionGuid = ((ExternalDefinition)definition).GUID;
        // The SharedParameterElement is looked up after Insert, inside the same transaction.
        // GetSharedParameterTypes only returns elements whose ids are currently bound, so looking
        // it up earlier would find nothing.
        var newParam = this.GetSharedParameterTypes()
            .FirstOrDefault(p => p.GuidValue == definitionGuid);
        if (newParam != null)
        {
            FabricationParameterSchema.AddOrReplaceMapping(newParam, model.Service, model.Dimension);
        }

        addNewTransaction.Commit();
    }

    /// <summary>
    /// Get a project's shared parameter types
    /// </summary>
    /// <returns>A project's shared parameter types</returns>
    private IList<SharedParameterElement> GetSharedParameterTypes()
    {
        // Map against ACTUAL bound definitions by ID to avoid instance/global mixing
        var boundIds = new HashSet<ElementId>();
        // Only internal definitions carry an element id. Other definition kinds add nothing to the
        // filter.
        foreach (var (definition, _) in this.GetSafeParameterBindingEntries())
        {
            if (definition is InternalDefinition internalDef)
                boundIds.Add(internalDef.Id);
        }

        var sharedParamNodes = new FilteredElementCollector(this._document)
            .WhereElementIsNotElementType()
            .OfClass(typeof(SharedParameterElement))
            .Cast<SharedParameterElement>()
            .Where(p => boundIds.Contains(p.Id))
            .ToList();

        return sharedParamNodes;
    }

    /// <summary>
    /// Get all the shared parameters parameters
    /// </summary>
    /// <returns>All of the shared parameters</returns>
    public IList<FabricationSharedParameterModel> GetSharedParameters()
    {
        var results = new List<FabricationSharedParameterModel>();
        var sharedParamElements = this.GetSharedParameterTypes();

        // Produces one model per service/dimension pair. A parameter with three mappings yields
        // three models that share a name and a GUID.
        foreach (var (definition, binding) in this.GetSafeParameterBindingEntries())
        {
            var parameterName = definition.Name;
            bool needsMigration = false;

            // Get category from binding
            var projectCatId = GetCategoryFromBinding(binding);

            // Priority 1: Schema has mapping (new format: pairs[] list) on a matching SharedParameterElement
            var foundMappings = false;
            foreach (var sharedParam in sharedParamElements.Where(t => t.Name == parameterName))
            {
                if (!FabricationParameterSchema.TryGetMappings(sharedParam, out var existingPairs))
                {
                    continue;
                }

                foreach (var pair in existingPairs)
                {
                    var service = pair.Service;
                    var dimension = pair.Dimension;

                    var model = FabricationSharedParameterModel.CreateFromParameterElement(
                        sharedParam,
                        service,
                        dimension);
                    model.Category = projectCatId;
                    results.Add(model);
                }

                foundMappings = true;
                // Only the first same-named element that holds schema mappings is read. Later
                // duplicates are ignored.
                break;
            }

            if (foundMappings)
            {
                continue;
            }

            // Priority 2: Legacy format — conservative detection.
            // Only treat as legacy if the name has the fabrication parameter prefix
            // followed by a service and a dimension separated by '_'.
            if (parameterName.StartsWith(ServiceNodesHelpers.GetFabricationParameterPrefix()))
            {
                var pName = parameterName.Substring(ServiceNodesHelpers.GetFabricationParameterPrefix().Length);
                var separatorIndex = pName.IndexOf('_');

                // The underscore must have text on both sides. After the prefix, "Duct_Width"
                // gives service "Duct" and dimension "Width", while "_Width" and "Duct_" are
                // skipped. Splitting happens at the first underscore, so "A_B_C" gives service "A"
                // and dimension "B_C".
                if (separatorIndex > 0 && separatorIndex < pName.Length - 1)
                {
                    var service = pName.Substring(0, separatorIndex);
                    var dimension = pName.Substring(separatorIndex + 1);

                    var sharedParameter = sharedParamElements
                        .FirstOrDefault(t => t.Name == parameterName);
                    FabricationSharedParameterModel sharedParameterModel;

                    if (sharedParameter != null)
                    {
                        sharedParameterModel = FabricationSharedParameterModel
                            .CreateFromParameterElement(sharedParameter, service, dimension);
                        needsMigration = true;
                    }
                    else
                    {
                        // Fallback for project parameters with no shared backend
                        sharedParameterModel = FabricationSharedParameterModel
                            .Create(parameterName, service, dimension);
                        needsMigration = true;
                    }

                    sharedParameterModel.NeedsSchemaMigration = needsMigration;
                    sharedParameterModel.Category = projectCatId;
                    results.Add(sharedParameterModel);
                }
            }
            // Parameters without the prefix are skipped
        }

        return results;
    }

    public IList<FabricationSharedParameterModel> GetImportableParametersFromFile(string jsonPath)
    {
        // A missing file, a null JSON document or a parse error all return an empty list, so
        // callers cannot tell these cases apart.
        if (!File.Exists(jsonPath)) return new List<FabricationSharedParameterModel>();

        try
        {
            var jsonText = File.ReadAllText(jsonPath, System.Text.Encoding.UTF8);
            // The expected shape is parameter name -> list of entries. Every entry becomes one
            // model under that name.
            var mappings = JsonConvert.DeserializeObject<Dictionary<string, List<SidecarMappingEntry>>>(jsonText);

            if (mappings == null) return new List<FabricationSharedParameterModel>();

            var results = new List<FabricationSharedParameterModel>();
            foreach (var entry in mappings)
            {
                if (entry.Value == null) continue;

                foreach (var pair in entry.Value)
                {
                    var model = FabricationSharedParameterModel.Create(entry.Key, pair.Service, pair.Dimension);
                    
                    // Zero means the value was absent from the JSON, so the model's own default is
                    // kept. A category or unit type whose real value is 0 therefore cannot be
                    // imported.
                    if (pair.Category != 0)
                        model.Category = (BuiltInCategory)pair.Category;
                    
                    if (pair.UnitType != 0)
                        model.UnitType = (FabricationDimensionUnitType)pair.UnitType;

                    results.Add(model);
                }
            }
            return results;
        }
        catch (Exception ex)
        {
            this._issueHandler?.SendFeedbackToSupport(Resources.ErrorAddNewFabricationParameterFailed, ex);
            return new List<FabricationSharedParameterModel>();
        }
    }

    /// <summary>
    /// Get names of parameters bound to at least one non-fabrication category
    /// </summary>
    /// <returns>A set of parameter names</returns>
    public ISet<string> GetNonFabricationBoundParameterNames()
    {
        // Fabrication category IDs
        var fabricationCategoryIds = new HashSet<long>
        {
            -2008193L,
            -2008208L,
            -2008203L,
            -2008212L
        };

        // Names are compared without regard to case, so parameters differing only in case count as
        // one.
        var result = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var (definition, binding) in this.GetSafeParameterBindingEntries())
        {
            if (binding is not ElementBinding elementBinding)
            {
                continue;
            }

            // Only include non-fabrication parameters (those bound to other categories)
            var allCategories = elementBinding.Categories.Cast<Category>();
            var hasNonFabricationCategory = allCategories
                .Any(c => !fabricationCategoryIds.Contains(c.Id.GetIDValue()));

            if (hasNonFabricationCategory)
            {
                result.Add(definition.Name);
            }
        }

        return result;
    }

    /// <summary>
    /// Returns shared file parameter names with their unit type.
    /// Length params map to length, Angle params to angle, everything else to various.
    /// </summary>
    public IDictionary<string, FabricationDimensionUnitType> GetSharedFileParameterUnitTypes()
    {
        var result = new Dictionary<string, FabricationDimensionUnitType>(StringComparer.OrdinalIgnoreCase);
        // Returns an empty map when no shared parameter file is set or the file is missing on
        // disk.
        if (this._application == null || !File.Exists(this._application.SharedParametersFilename))
            return result;

        var definitionFile = this._application.OpenSharedParameterFile();
        foreach (var group in definitionFile.Groups)
        {
            foreach (Definition definition in group.Definitions)
            {
                var dataType = definition.GetDataType();
                // When the same name appears in several groups, the group read last decides the
                // unit type.
                if (dataType == SpecTypeId.Length)
                    result[definition.Name] = FabricationDimensionUnitType.Length;
                else if (dataType == SpecTypeId.Angle)
                    result[definition.Name] = FabricationDimensionUnitType.Angle;
                else
                    result[definition.Name] = FabricationDimensionUnitType.Various;
            }
        }
        return result;
    }

    private IEnumerable<Definition> GetProjectParameterDefinitions()
    {
        foreach (var (definition, _) in this.GetSafeParameterBindingEntries())
        {
            yield return definition;
        }
    }

    private static BuiltInCategory GetCategoryFromBinding(ElementBinding? binding)
    {
        var category = binding?.Categories?.Cast<Category>().FirstOrDefault();
        // Returns INVALID when there is no binding or the binding has no categories.
        return category != null ? (BuiltInCategory)category.Id.GetIDValue() : BuiltInCategory.INVALID;
    }

    /// <summary>
    /// Enumerate parameter bindings safely using forward iteration.
    /// Iterator-based enumeration is much faster in large models.
    /// </summary>
    private IEnumerable<(Definition Definition, ElementBinding? Binding)> GetSafeParameterBindingEntries()
    {
        var it = this._document.ParameterBindings.ForwardIterator();
        while (it.MoveNext())
        {
            var definition = it.Key;
            var internalDef = definition as InternalDefinition;
            // Internal definitions whose objects are no longer valid are skipped so that callers
            // never read a stale definition.
            if (internalDef != null && !internalDef.IsValidObject)
            {
                continue;
            }

            // A binding that is not an ElementBinding comes through as null rather than being
            // dropped, so callers must handle a null binding.
            yield return (it.Key, it.Current as ElementBinding);
        }
    }

    /// <summary>
    /// Remove a parameter and its mapping
    /// </summary>
    /// <param name="selectedParameter">The user selected parameter to remove</param>
    public void RemoveParameter(FabricationSharedParameterModel selectedParameter)
    {
        using var transaction = new Transaction(this._document, Resources.RemoveFabricationParameterTransactionTitle);
        transaction.Start();

        var sharedParameterTypes = this.GetSharedParameterTypes();
        var projectParameterDefinitions = this.GetProjectParameterDefinitions().OfType<InternalDefinition>().ToList();

        // With no GUID, the match falls back to the first same-named element that has mappings.
        // Elements without mappings are never picked by name.
        var parameterElement = selectedParameter.Guid != Guid.Empty
            ? sharedParameterTypes.FirstOrDefault(p => p.GuidValue == selectedParameter.Guid)
            : sharedParameterTypes.FirstOrDefault(p =>
                p.Name == selectedParameter.ParameterName &&
                FabricationParameterSchema.TryGetMappings(p, out _));

        if (parameterElement != null)
        {
            // Remove this specific service+dimension pair from the JSON array.
            // If the mapping was removed AND entity turned empty (no mappings left):
            // -> remove parameter from project (ParameterBindings)
            var entityNowEmpty = FabricationParameterSchema.RemoveMapping(
                parameterElement,
                selectedParameter.Service,
                selectedParameter.Dimension);

            // Unbinding happens only when this pair was the last mapping. The
            // SharedParameterElement stays in the document, but once unbound it no longer appears
            // in GetSharedParameterTypes.
            if (entityNowEmpty)
            {
                // Only unbind from project — don't delete the shared parameter entity itself
                var internalDef = projectParameterDefinitions.FirstOrDefault(d => d.Id == parameterElement.Id);
                if (internalDef != null)
                {
                    this._document.ParameterBindings.Remove(internalDef);
                }
            }
        }

        // The commit runs even when nothing matched, so an unknown selection commits an empty
        // transaction.
        transaction.Commit();
    }

    /// <summary>
    /// Apply changes to the project parameters and mapping database
    /// </summary>
    /// <param name="models">The user created models containing mapping information</param>
    public void ApplyParameterMappings(IEnumerable<FabricationSharedParameterModel> models)
    {
        // Models with blank names are dropped before any phase runs, so they neither create nor
        // keep mappings.
        var modelsToProcess = models.Where(m => !string.IsNullOrWhiteSpace(m.ParameterName)).ToList();

        // Handle creations separately because each CreateNewParameter opens its own transaction
        // Only consider TRULY NEW parameters: those with Guid == Guid.Empty
        // (existing params have a valid Guid from GetSharedParameters)
        foreach (var model in modelsToProcess.Where(m => m.Guid == Guid.Empty))
        {
            // This runs before the outer transaction starts because Revit does not allow nested
            // Transaction objects.
            this.CreateNewParameter(model);
        }

        // Phase 1: Bind parameters to categories (ensures definitions exist in document)
        // Phase 2: Update SharedParameterElement schema mappings using GetSharedParameterTypes()
        using var transaction = new Transaction(this._document, ServiceNodesHelpers.GetAddFabricationParameterTransactionTitle());
        transaction.Start();

        var validModelsForBinding = modelsToProcess;

        // PHASE 1: Bind parameters that are not yet project parameters
        // Group by ParameterName to bind them to their categories
        var groupedByParam = validModelsForBinding.GroupBy(m => m.ParameterName);
        var currentProjectParams = this.GetProjectParameterDefinitions()
            .OfType<InternalDefinition>()
            .ToList();
        var existingParamNames = new HashSet<string>(currentProjectParams.Select(d => d.Name));
        var currentProjectParamsById = currentProjectParams.ToDictionary(d => d.Id);

        foreach (var group in groupedByParam)
        {
            // Names that already exist are not rebound, so categories requested for them here are
            // ignored.
            if (!existingParamNames.Contains(group.Key))
            {
                // Parameter not bound in the project yet — bind it to the requested categories
                var fabricationCategories = group
                    .Where(m => m.Category != BuiltInCategory.INVALID)
                    .Select(m => m.Category)
                    .Distinct()
                    .ToList();

                if (fabricationCategories.Count > 0)
                {
                    this.BindParameterToFabricationCategories(
                        group.Key,
                        fabricationCategories);
                }
            }
        }

        // PHASE 2: Update the shared parameter mapping schemas
        // Re-call GetSharedParameterTypes AFTER phase 1 has bound all needed parameters
        var allSharedParams = this.GetSharedParameterTypes();
        // ToDictionary throws if two bound elements share a GUID.
        var sharedParamsByGuid = allSharedParams.ToDictionary(e => e.GuidValue);
        var mappingsByGuid = new Dictionary<Guid, List<(string Service, string Dimension)>>();
        
        foreach (var model in modelsToProcess)
        {
            SharedParameterElement? matchedElement = null;
            
            // First try matching by GUID for existing parameters
            if (model.Guid != Guid.Empty && sharedParamsByGuid.ContainsKey(model.Guid))
            {
                matchedElement = sharedParamsByGuid[model.Guid];
            }
            
            // Fallback to name matching (used if Guid is Empty, meaning it was newly created)
            if (matchedElement == null)
            {
                // Models that CreateNewParameter just created still have an empty GUID, so they
                // are found by name. Their GUID is then written back to the model.
                matchedElement = allSharedParams.FirstOrDefault(e => e.Name == model.ParameterName);
            }

            if (matchedElement != null)
            {
                model.Guid = matchedElement.GuidValue;
                if (!mappingsByGuid.ContainsKey(matchedElement.GuidValue))
                    mappingsByGuid[matchedElement.GuidValue] = new List<(string Service, string Dimension)>();
                mappingsByGuid[matchedElement.GuidValue].Add((model.Service, model.Dimension));
            }
        }

        // The models are treated as the complete set. Every bound parameter that has mappings but
        // no model loses all of its mappings and is unbound. Passing an empty collection therefore
        // clears every mapping.
        foreach (var element in allSharedParams)
        {
            if (mappingsByGuid.TryGetValue(element.GuidValue, out var pairs))
            {
                // SetMappings replaces the stored list as a whole. Duplicate pairs from the models
                // are passed through unchanged.
                FabricationParameterSchema.SetMappings(element, pairs);
            }
            else
            {
                // This parameter is bound in the project but no longer in the mapped models:
                // wipe its mappings and unbind it.
                if (FabricationParameterSchema.TryGetMappings(element, out _))
                {
                    FabricationParameterSchema.RemoveAllMappings(element);
                    // The id map was built before phase 1, so a parameter bound during phase 1
                    // cannot be unbound here.
                    if (currentProjectParamsById.TryGetValue(element.Id, out var internalDef))
                        this._document.ParameterBindings.Remove(internalDef);
                }
            }
        }

        transaction.Commit();
    }

    /// <summary>
    /// Bind a parameter to Fabrication Part related categories
    /// </summary>
    private void BindParameterToFabricationCategories(string parameterName, IEnumerable<BuiltInCategory> categoriesToBind)
    {
        // Re-open the shared parameter definition to rebind with new categories
        if (this._application == null)
        {
            return;
        }

        if (!File.Exists(this._application.SharedParametersFilename))
        {
            return;
        }

        var definitionFile = this._application.OpenSharedParameterFile();
        ExternalDefinition? externalDefinition = null;

        foreach (var group in definitionFile.Groups)
        {
            externalDefinition = group.Definitions[parameterName] as ExternalDefinition;
            if (externalDefinition != null)
            {
                break;
            }
        }

        if (externalDefinition == null)
        {
            return;
        }

        // Build category set with all specified categories
        var catSet = new CategorySet();
        foreach (var category in categoriesToBind)
        {
            var cat = this._document.Settings.Categories[category];
            // Categories the document does not have are skipped, so the set can end up empty.
            if (cat != null)
            {
                catSet.Insert(cat);
            }
        }

        // Create new instance binding with updated categories and rebind to Fabrication group
        var newBinding = this._application.Create.NewInstanceBinding(catSet);
        // This Insert runs inside the caller's open transaction. The caller only calls it for
        // names that are not bound yet.
        this._document.ParameterBindings.Insert(externalDefinition, newBinding, GroupTypeId.FabricationProductData);
    }

    /// <summary>
    /// Get the path for a shared file parameters file
    /// </summary>
    /// <returns>Path for a shared file parameters file</returns>
    public string? GetSharedParameterFilePath()
    {
        var sharedParametersFileName = this._application.SharedParametersFilename;

        return File.Exists(sharedParametersFileName) ? sharedParametersFileName : null;
    }

    /// <summary>
    /// Sets the shared parameter file path
    /// </summary>
    /// <param name="fileName">Shared parameter file path</param>
    /// <param name="createNewFile">True to override an existing file</param>
    public void SetSharedParameterFilePath(string fileName, bool createNewFile)
    {
        // The non-short-circuit | evaluates both operands. File.Create truncates an existing file,
        // so passing true empties it.
        if (!File.Exists(fileName) | createNewFile)
            File.Create(fileName).Close();

        this._application.SharedParametersFilename = fileName;
    }

    /// <summary>
    /// Returns length and angle parameters from the shared parameter file that are not bound to non-fabrication categories
    /// </summary>
    /// <returns>List of (ParameterName, GroupName, UnitType) tuples for available parameters</returns>
    public IList<(string ParameterName, string GroupName, FabricationDimensionUnitType UnitType)> GetAvailableSharedFileParameters()
    {
        if (this._application == null)
            return new List<(string, string, FabricationDimensionUnitType)>();

        var sharedParameterFile = this._application.SharedParametersFilename;
        if (!File.Exists(sharedParameterFile))
            return new List<(string, string, FabricationDimensionUnitType)>();

        // Fabrication category IDs
        var fabricationCategoryIds = new HashSet<long>
        {
            -2008193L,
            -2008208L,
            -2008203L,
            -2008212L
        };

        // Names are compared with case taken into account here, unlike
        // GetNonFabricationBoundParameterNames.
        var boundParamNames = new HashSet<string>();
        foreach (var (definition, binding) in this.GetSafeParameterBindingEntries())
        {
            if (binding is not ElementBinding elementBinding)
                continue;

            var allCategories = elementBinding.Categories.Cast<Category>();
            var hasNonFabricationCategory = allCategories
                .Any(c => !fabricationCategoryIds.Contains(c.Id.GetIDValue()));

            if (hasNonFabricationCategory)
                boundParamNames.Add(definition.Name);
        }

        // Open the shared parameter file and get the parameter names not in boundParamNames
        var definitionFile = this._application.OpenSharedParameterFile();
        var available = new List<(string ParameterName, string GroupName, FabricationDimensionUnitType UnitType)>();

        foreach (var group in definitionFile.Groups)
        {
            foreach (Definition definition in group.Definitions)
            {
                // A shared-file parameter already bound to any category outside the four listed
                // ids is excluded.
                if (boundParamNames.Contains(definition.Name))
                    continue;

                // Only length and angle parameters are offered
                var dataType = definition.GetDataType();
                if (dataType == SpecTypeId.Length)
                    available.Add((definition.Name, group.Name, FabricationDimensionUnitType.Length));
                else if (dataType == SpecTypeId.Angle)
                    available.Add((definition.Name, group.Name, FabricationDimensionUnitType.Angle));
            }
        }

        // Distinct removes only exact duplicates of name, group and unit type, so the same name in
        // two groups appears twice.
        return available.Distinct().OrderBy(x => x.GroupName).ThenBy(x => x.ParameterName).ToList();
    }
}
