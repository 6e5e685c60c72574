/*
 * Catalogues the element categories this code can annotate and reads the matching element types,
 * families and string parameters from a Revit document and its loaded links. A static table built
 * by GetMechanicalElementsList drives the rest. Its NoTypes and Fabrication flags split categories
 * between the plain type collector, the fabrication part collector and the type-less spatial
 * entries, and its nested insulation and lining models feed the tag category sets. For each
 * document, the MEP type list and the per-category parameter lookup are cached in two Lazy fields,
 * and InitializeRepository swaps them for ones bound to a caller's progress handler and evaluates
 * both in that order. Revit InternalException failures are logged and become empty or partial
 * results, while cancellation exceptions pass through to the caller.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using RalviNix.SmartAnnotation.Constant;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.DimensionReference;
using RalviNix.SmartAnnotation.Models.ProgressHandler;
using RalviNix.SmartAnnotation.Properties;
using RalviNix.SmartAnnotation.Views;

namespace RalviNix.SmartAnnotation.Repositories;

/// <summary>
/// Each instance works on the one Document given to its constructor. Every static member is shared
/// by all instances and documents, since it derives only from the fixed category table and holds no
/// document data.
/// </summary>
public class ElementTypeRepository : IElementTypeRepository
{
    /// <summary>
    /// Host document. Link documents are reached from it through RevitLinkInstance elements on each
    /// query and are never stored.
    /// </summary>
    private readonly Document _document;
    /// <summary>
    /// Cached union of host and linked MEP types. InitializeRepository replaces this Lazy rather
    /// than resetting it, so any read after that call sees the list built under the caller's
    /// progress handler.
    /// </summary>
    private Lazy<IList<IElementType>> _mepElementTypes;
    /// <summary>
    /// String parameters per category, read from one sample instance in the host document only.
    /// Each key maps to exactly one list because the lookup is built from a dictionary.
    /// </summary>
    private Lazy<ILookup<BuiltInCategory, List<ElementParameterModel>>> _elementParameters;
    /// <summary>
    /// The static caches below are filled on the first read of their properties and never cleared.
    /// Their content depends only on the table in GetMechanicalElementsList.
    /// </summary>
    private static HashSet<BuiltInCategory> _liningTagsCategories;
    private static HashSet<BuiltInCategory> _insulationTagCategories;
    /// <summary>
    /// Holds insulation element categories first and then lining ones, in table order. It is a
    /// plain list, not a set, because it comes from a LINQ Union.
    /// </summary>
    private static IList<BuiltInCategory> _elementInsulationAndLiningCategories;
    private static HashSet<BuiltInCategory> _fabricationInsulationAndLiningCategories;
    /// <summary>
    /// Shared instance behind MechanicalElementsList; all instance queries filter this list.
    /// </summary>
    private static List<ElementInfoModel> _mechanicalElementsList;
    /// <summary>
    /// Built from its own call to GetMechanicalElementsList, so its ElementInfoModel objects are
    /// separate instances from those in _mechanicalElementsList and from those in the tags lookup.
    /// </summary>
    private static Dictionary<BuiltInCategory, ElementInfoModel> _mechanicalElementsLookup;
    private static ILookup<BuiltInCategory, ElementInfoModel> _mechanicalTagsLookup;

    /// <summary>
    /// Nothing is read from the document here. Both Lazy factories run on first access and report
    /// to a DummyProgressHandler, so a caller that wants visible progress or cancellation has to
    /// call InitializeRepository before any query touches the caches.
    /// </summary>
    public ElementTypeRepository(Document document)
    {
        _document = document;

        // With Lazy's default thread-safety mode the factory runs at most once and every later
        // read returns the same list. An exception from the factory is cached and rethrown on each
        // read of Value.
        _mepElementTypes = new Lazy<IList<IElementType>>(() =>
        {
            // Collects from the host and all loaded links, both fabrication and non-fabrication
            // types.
            return GetMepElementTypes(new DummyProgressHandler());
        });

        // Depends only on _document and the static table, not on _mepElementTypes, so the two
        // caches can be filled in either order.
        _elementParameters = new Lazy<ILookup<BuiltInCategory, List<ElementParameterModel>>>(() =>
        {
            return GetElementParameters(new DummyProgressHandler());
        });
    }

    /// <summary>
    /// Retrieves the RevitLink Types ElementIds
    /// </summary>
    /// <returns></returns>
    public IList<ElementId> GetLinkedRevitTypes()
    {
        // Returns ids of RevitLinkType elements, which are types. The other link queries here use
        // placed RevitLinkInstance elements instead.
        return new FilteredElementCollector(_document).OfClass(typeof(RevitLinkType)).Select(e => e.Id).ToList();
    }

    /// <summary>
    /// Retrieves all the Mep categories in the document
    /// </summary>
    /// <returns></returns>
    public IList<ElementCategoryModel> GetMepCategories()
    {
        // The grouping key is an anonymous type, so types share a group only when category name,
        // group name, category and linked flag all match; types differing only in IsLinked yield
        // separate models. Indexing the parameter lookup with an absent key gives an empty
        // sequence, so FirstOrDefault yields null and an empty list is used instead. That lookup
        // is keyed by category alone, so host and linked groups of one category get the same
        // host-read list. FamilyTypes has one model per distinct family name in the group.
        var categories = _mepElementTypes.Value
            .GroupBy(t => new { t.CategoryName, t.GroupName, t.Category, t.IsLinked })
            .Select(g => new ElementCategoryModel(g.Key.Category, g.Key.CategoryName, g.Key.GroupName, g.Key.IsLinked)
            {
                ElementTypes = g.ToList(),
                Parameters = _elementParameters.Value[g.Key.Category].FirstOrDefault() ?? new List<ElementParameterModel>(),
                FamilyTypes = g.GroupBy(f => f.FamilyName)
                    .Select(f => new FamilyTypeModel(f.Key, g.Key.Category,
                        g.Key.Category.GetTitle(_document))).ToList()
            })
            .ToList();

        // Appends two models per NoTypes category, one linked and one not. Union also removes
        // repeats within the grouped list, using ElementCategoryModel's equality.
        return categories.Union(SpatialCategoriesTypes()).ToList();
    }

    /// <summary>
    /// Retrieves all the Mep families in the document
    /// </summary>
    /// <returns></returns>
    public IList<FamilyTypeModel> GetMepFamilies()
    {
        // The key is family name plus category and ignores IsLinked, so a family found in both
        // host and a link gives one model. Each model's title comes from the category's GetTitle
        // for this document.
        var familyTypes = _mepElementTypes.Value
            .GroupBy(t => new { t.FamilyName, t.Category })
            .Select(g => new FamilyTypeModel(g.Key.FamilyName, g.Key.Category,
                g.Key.Category.GetTitle(_document)));

        return familyTypes.ToList();
    }

    /// <summary>
    /// Retrieves all the family types in the document
    /// </summary>
    /// <returns></returns>
    public IList<FamilyTypeModel> GetAllFamilies()
    {
        // Order of sources is: host families with linear dimension types, then families from each
        // loaded link, then one family entry per NoTypes category, then text and view families.
        // Union keeps first-seen order and drops repeats by FamilyTypeModel's equality. Link
        // models carry Linked from the link document's IsLinked, so whether they merge with host
        // models depends on that equality.
        var elementFamilies = GetElementsFamiliesInDocument(_document);
        var linkFamilies = GetLinkFilesFamilies();
        var familyTypes = elementFamilies
            .Union(linkFamilies)
            .Union(GetFamiliesWithNoTypes())
            .Union(GetTextElementFamiles(_document))
            .Distinct()
            .ToList();

        return familyTypes;
    }

    /// <summary>
    /// Builds one model per family name of view family types and text note types. Each collected
    /// type is matched to the first TextElementType whose class it is assignable to, and types with
    /// no match are dropped. The group key adds that entry's two categories. The title comes from
    /// the document category for TypeCategory, while the model stores ElementCategory. Example: a
    /// ViewFamilyType is stored under OST_Viewers but titled from OST_Views, and all text note
    /// types sharing one family name collapse into a single OST_TextNotes model.
    /// </summary>
    private IEnumerable<TextElementFamilyTypeModel> GetTextElementFamiles(Document document)
    {
        // FirstOrDefault below takes the first entry whose class fits, so list order decides the
        // match if a type fitted both entries.
        var textTypes = new List<TextElementType> {
            new(typeof(ViewFamilyType), BuiltInCategory.OST_Viewers, BuiltInCategory.OST_Views),
            new(typeof(TextNoteType), BuiltInCategory.OST_TextNotes, BuiltInCategory.OST_TextNotes)
            };

        // The class filter is built from the same records that the matching step uses, so the
        // collector and the match agree on the two classes.
        var elementFilter = new ElementMulticlassFilter(textTypes.Select(t => t.ElementType).ToList());

        // Element types only. IsValidObject drops objects that no longer refer to a live element.
        var categories = new FilteredElementCollector(document)
            .WhereElementIsElementType()
            .WherePasses(elementFilter)
            .Cast<ElementType>()
            .Where(e => e.IsValidObject);

        var elementTypes = categories
            .Select(e => new { e = e, textType = textTypes.FirstOrDefault(t => t.ElementType.IsAssignableFrom(e.GetType())) })
            .Where(a => a.textType != null)
            .GroupBy(a => new { FamilyName = a.e.FamilyName, TypeCategory = a.textType.TypeCategory, ElementCategory = a.textType.ElementCategory }, a => a.e)
            .Select(g => new { g = g, categortTitle = document.Settings.Categories[g.Key.TypeCategory]?.Name ?? g.Key.TypeCategory.ToString() })
            .Select(a => new TextElementFamilyTypeModel(a.g.Key.FamilyName, a.g.Key.ElementCategory, a.categortTitle))
            .ToList();

        return elementTypes;
    }

    /// <summary>
    /// NoTypes categories are left out of every type collector here, so this yields one family
    /// entry per such category, using the document's category name as both family name and title.
    /// With the 11 NoTypes table entries that gives 11 models. The query is deferred until
    /// GetAllFamilies enumerates it in its Union.
    /// </summary>
    private IEnumerable<FamilyTypeModel> GetFamiliesWithNoTypes()
    {
        var familyTypes = MechanicalElementsList.Where(t => t.NoTypes)
            .Select(t => new { t, category = _document.Settings.Categories[t.ElementCategory] })
            .Select(a => new FamilyTypeModel(a.category.Name, a.t.ElementCategory, a.category.Name));

        return familyTypes;
    }

    /// <summary>
    /// Keeps only linear dimension styles. Each type yields its own model without grouping, so
    /// several linear types in one family produce repeated models. These are merged by the Union in
    /// GetElementsFamiliesInDocument only as far as FamilyTypeModel equality treats them as equal.
    /// </summary>
    private IEnumerable<FamilyTypeModel> GetDimensionFamilies(Document document)
    {
        var dimensionTypes = new FilteredElementCollector(document)
            .WhereElementIsElementType().OfClass(typeof(DimensionType))
            .Cast<DimensionType>()
            .Where(x => x.StyleType == DimensionStyleType.Linear);

        var familyTypes = dimensionTypes
            .Select(x => new FamilyTypeModel(x.FamilyName, BuiltInCategory.OST_Dimensions, BuiltInCategory.OST_Dimensions.GetTitle(document))
            { Linked = document.IsLinked });

        return familyTypes.ToList();
    }

    /// <summary>
    /// Retrieves all the family types in the current document
    /// </summary>
    /// <returns></returns>
    private IList<FamilyTypeModel> GetElementsFamiliesInDocument(Document document)
    {
        // Category ids to skip, compared as long values: the link, material tag and multi-category
        // tag categories up front, plus every tag category and analytical model category that the
        // loop below finds in the document.
        var categoryIds = new HashSet<long>
        {
            ((int) BuiltInCategory.OST_RvtLinks).ToLong(),
            ((int) BuiltInCategory.OST_MaterialTags).ToLong(),
            ((int) BuiltInCategory.OST_MultiCategoryTags).ToLong()
        };

        //Excludes the tag and analytical model categories
        foreach (Category category in document.Settings.Categories)

            if (category.IsTagCategory || category.CategoryType == CategoryType.AnalyticalModel)
                categoryIds.Add(category.Id.GetIDValue());

        // Types are collected across all categories and reduced to family name and category pairs.
        // Types with no category or an excluded category are dropped. Grouping uses the numeric
        // category id, and the first type in each group supplies the Category object for the
        // model's built-in category and name.
        var elementTypes = new FilteredElementCollector(document)
            .WhereElementIsElementType()
            .Cast<ElementType>()
            .Where(e => e.IsValidObject)
            .Select(e => new { e.FamilyName, e.Category })
            .Where(t => t.Category is not null && !categoryIds.Contains(t.Category.Id.GetIDValue()))
            .GroupBy(t => new { t.FamilyName, CategoryId = t.Category.Id.GetIDValue() })
            .Select(g =>
            {
                var category = g.First().Category;

                // Linked copies the document's IsLinked flag. This lets the same method mark host
                // families false and families read from link documents true.
                return new FamilyTypeModel(g.Key.FamilyName, category.ToBuiltInCategory(), category.Name)
                { Linked = document.IsLinked };
            })
            .ToList();

        var dimensionTypes = GetDimensionFamilies(document);
        // Adds the linear dimension families of the same document. Union drops those equal to an
        // element-type family by FamilyTypeModel's equality.
        var allFamilies = elementTypes.Union(dimensionTypes).ToList();

        return allFamilies;
    }


    /// <summary>
    /// Retrieves all the families meant to be linked to a RevitLink file
    /// </summary>
    /// <returns></returns>
    private IList<FamilyTypeModel> GetLinkFilesFamilies()
    {
        // Uses placed link instances rather than link types, because only an instance gives access
        // to GetLinkDocument.
        var documentLinks = new FilteredElementCollector(_document)
                        .OfCategory(BuiltInCategory.OST_RvtLinks)
                        .WhereElementIsNotElementType()
                        .Cast<RevitLinkInstance>()
                        .ToList();

        // GetLinkDocument returns null for a link that is not loaded. Such links and invalid
        // documents are skipped. Several instances of one link can return the same document, and
        // Distinct drops those repeats by Document equality.
        var linkDocuments = documentLinks
                    .Select(l => l.GetLinkDocument())
                    .Where(d => d != null && d.IsValidObject).Distinct();

        // Each link document goes through GetElementsFamiliesInDocument, so link families get the
        // same category exclusions and dimension handling as host families.
        var familyTypes = linkDocuments.SelectMany(GetElementsFamiliesInDocument).Distinct();

        return familyTypes.ToList();
    }

    /// <summary>
    /// Pairs each NoTypes category with true and with false, giving two models per category; with
    /// 11 such table entries that is 22 models. The enum name goes into the slot where
    /// GetMepCategories passes CategoryName, and the document's category name into the GroupName
    /// slot. Element and family lists start empty and Parameters is not set. The query is deferred
    /// until the Union in GetMepCategories runs it.
    /// </summary>
    private IEnumerable<ElementCategoryModel> SpatialCategoriesTypes()
    {
        var spatialCategories = MechanicalElementsList
            .Where(c => c.NoTypes)
            .SelectMany(c => new List<bool> { true, false },
                (c, isLink) => new { c, isLink })
            .Select(a => new { a, category = _document.Settings.Categories[a.c.ElementCategory] })
            .Select(a => new ElementCategoryModel(a.a.c.ElementCategory, a.a.c.ElementCategory.ToString(), a.category.Name,
                a.a.isLink)
            {
                ElementTypes = new List<IElementType>(),
                FamilyTypes = new List<FamilyTypeModel>()
            });

        return spatialCategories;
    }

    /// <summary>
    /// Collects in this order: host non-fabrication types, host fabrication types, link
    /// non-fabrication types, then link fabrication types. The progress title follows the same
    /// sequence. Union keeps first-seen order and removes repeats by ElementTypeModel equality
    /// before the list is exposed as IElementType.
    /// </summary>
    private IList<IElementType> GetMepElementTypes(IActionProgressHandler progressHandler)
    {
        var elements = GetMepElementTypesExcludingFabrications(_document, progressHandler);
        var fabrications = GetFabricationPartTypes(_document, progressHandler);
        var linkedElements = GetLinkedDocumentsMepElementTypes(progressHandler);
        var linkedFabrications = GetLinkedDocumentsFabricationPartTypes(progressHandler);
        var types = elements.Union(fabrications).Union(linkedElements).Union(linkedFabrications).ToList();

        return types.Cast<IElementType>().ToList();
    }

    /// <summary>
    /// Retrieves all the RevitLinks Mep Families
    /// </summary>
    /// <param name="progressHandler"></param>
    /// <returns></returns>
    private IList<ElementTypeModel> GetLinkedDocumentsMepElementTypes(IActionProgressHandler progressHandler)
    {
        // Cancellation from ThrowIfCancellationRequested inside the per-document call is an
        // OperationCanceledException, not an InternalException. It therefore passes through this
        // catch and stops the whole load.
        try
        {
            // Same instance-to-document path as GetLinkFilesFamilies: placed instances, then their
            // loaded documents.
            var links = new FilteredElementCollector(_document)
                        .OfCategory(BuiltInCategory.OST_RvtLinks)
                        .WhereElementIsNotElementType()
                        .Cast<RevitLinkInstance>()
                        .ToList();

            var linkDocuments = links
                .Select(l => l.GetLinkDocument())
                .Where(d => d is not null && d.IsValidObject).Distinct();

            // Each link document is read under its own try/catch in
            // GetMepElementTypesExcludingFabrications. One unreadable link therefore returns an
            // empty list while the others still load. Distinct then drops repeated types by
            // ElementTypeModel equality.
            var types = linkDocuments
                .SelectMany(d => GetMepElementTypesExcludingFabrications(d, progressHandler)).Distinct();

            // ToList runs the deferred query inside the try, so failures while enumerating links
            // are caught below.
            var elementTypes = types.ToList();

            return elementTypes;
        }
        catch (InternalException ex)
        {
            // Reached when an InternalException escapes the per-document handling, for example
            // from collecting links or calling GetLinkDocument. All link types are then dropped
            // together.
            RevitApplication.Logger.Warning(ex, $"Could not read types from " +
                $"linked document '{_document.Title}' at path '{_document.PathName}'. Skipping linked document.");

            return new List<ElementTypeModel>();
        }
    }

    /// <summary>
    /// Retrieves all the Linked documents Fabrication parts
    /// </summary>
    /// <param name="progressHandler"></param>
    /// <returns></returns>
    private IList<ElementTypeModel> GetLinkedDocumentsFabricationPartTypes(IActionProgressHandler progressHandler)
    {
        // Follows the same steps as GetLinkedDocumentsMepElementTypes but reads fabrication part
        // types. GetFabricationPartTypes makes no cancellation check, so this pass does not stop
        // between links when cancellation is requested.
        try
        {
            var links = new FilteredElementCollector(_document)
                        .OfCategory(BuiltInCategory.OST_RvtLinks)
                        .WhereElementIsNotElementType()
                        .Cast<RevitLinkInstance>()
                        .ToList();

            var linkDocuments = links
                .Select(l => l.GetLinkDocument())
                .Where(d => d is not null && d.IsValidObject).Distinct();

            // Each link is read under the per-document catch in GetFabricationPartTypes, so a
            // failing link yields no fabrication types while the rest continue.
            var types = linkDocuments
                .SelectMany(d => GetFabricationPartTypes(d, progressHandler)).Distinct();

            var elementTypes = types.ToList();

            return elementTypes;
        }
        catch (InternalException ex)
        {
            // Covers failures outside the per-document read, such as collecting link instances. An
            // empty list lets the host results stand.
            RevitApplication.Logger.Warning(ex, $"Could not read fabrication " +
                $"parts from linked document '{_document.Title}' at path '{_document.PathName}'. Skipping linked document.");

            // return empty list
            return new List<ElementTypeModel>();
        }
    }

    /// <summary>
    /// Retrieves all the Mep related Family types in the current document excluding Fabrication Parts
    /// </summary>
    /// <returns></returns>
    private IList<ElementTypeModel> GetMepElementTypesExcludingFabrications(Document document, IActionProgressHandler progressHandler)
    {
        // Progress is indeterminate, and the title names the document being read, so the host and
        // then each link show in turn. Cancellation is checked once per document, before any
        // collecting.
        progressHandler.IsIndeterminate = true;
        progressHandler.ActionTitle = string.Format(Resources.LoadDocumentTypesMessage, document.Title);
        progressHandler.CancellationToken.Token.ThrowIfCancellationRequested();

        // Keeps categories that have types and are not fabrication parts. Of the 71 table entries,
        // the 11 NoTypes and 4 Fabrication ones are removed, leaving 56 for the filter.
        var categories = MechanicalElementsList
            .Where(e => !e.NoTypes && !e.Fabrication)
            .Select(t => t.ElementCategory)
            .ToList();

        var elementFilter = new ElementMulticategoryFilter(categories);

        try
        {
            // WherePasses applies the category filter and WhereElementIsElementType keeps types
            // only, each wrapped in an ElementTypeModel. ToList runs inside the try, so collector
            // failures land in the catch below.
            var types = new FilteredElementCollector(document)
                                .WherePasses(elementFilter).WhereElementIsElementType()
                                .Cast<ElementType>()
                                .Select(t => new ElementTypeModel(t))
                                .ToList();

            return types;
        }
        catch (InternalException ex)
        {
            // A failure drops the types of this one document only. Callers that loop over
            // documents carry on with the rest.
            RevitApplication.Logger.Warning(ex, $"Could not read element types from " +
                $"linked document '{document.Title}' at path '{document.PathName}'. Skipping linked document.");

            return new List<ElementTypeModel>();
        }
    }

    /// <summary>
    /// Retrieves all the fabrication part types in the current document
    /// </summary>
    /// <returns></returns>
    public IList<ElementTypeModel> GetFabricationPartTypes(Document document, IActionProgressHandler progressHandler)
    {
        // Unlike the non-fabrication collector, this uses a fixed title without the document name
        // and makes no cancellation check.
        progressHandler.IsIndeterminate = true;
        progressHandler.ActionTitle = Resources.LoadingFabricaionServicesMessage;

        // Selects the four Fabrication entries: ductwork, pipework, hangers and containment.
        var categories = MechanicalElementsList
            .Where(e => !e.NoTypes && e.Fabrication)
            .Select(t => t.ElementCategory)
            .ToList();

        var elementFilter = new ElementMulticategoryFilter(categories);

        try
        {
            // OfClass narrows the category matches to FabricationPartType elements only.
            var types = new FilteredElementCollector(document)
                                .WherePasses(elementFilter)
                                .OfClass(typeof(FabricationPartType))
                                .Cast<FabricationPartType>()
                                .Select(t => new ElementTypeModel(t))
                                .ToList();

            return types;
        }
        catch (InternalException ex)
        {
            // Returns an empty list for this document so the caller's Union continues with the
            // other sources.
            RevitApplication.Logger.Warning(ex, $"Could not read fabrication " +
                $"parts from linked document '{document.Title}' at path '{document.PathName}'. Skipping linked document.");

            return new List<ElementTypeModel>();
        }
    }

    /// <summary>
    /// One category per table entry, in table order, 71 in all. A new list is built on every call,
    /// so callers may modify it.
    /// </summary>
    public static List<BuiltInCategory> GetElementsCategories()
    {
        return MechanicalElementsList.Select(t => t.ElementCategory).ToList();
    }

    /// <summary>
    /// Entry tag categories come first, then the insulation and lining tag sets, then the
    /// multi-category tag. Nothing is deduplicated, so with the current table this gives 71 + 2 + 1
    /// + 1 = 75 items.
    /// </summary>
    public static List<BuiltInCategory> GetTagsCategories()
    {
        var list = MechanicalElementsList.Select(t => t.TagCategory).ToList();
        list.AddRange(InsulationTagCategories);
        list.AddRange(LiningTagsCategories);
        list.Add(BuiltInCategory.OST_MultiCategoryTags);

        return list;
    }

    /// <summary>
    /// Tag categories of the nested lining models. The duct and duct fitting entries share one
    /// lining tag category, so the set holds a single value.
    /// </summary>
    public static HashSet<BuiltInCategory> LiningTagsCategories => _liningTagsCategories ?? (_liningTagsCategories = new HashSet<BuiltInCategory>(MechanicalElementsList
            .Where(t => t.LiningModel is not null)
            .Select(t => t.LiningModel.TagCategory)
            .ToList()));

    /// <summary>
    /// Duct and duct fitting share one insulation tag category, and pipe and pipe fitting share
    /// another, so this set holds two values.
    /// </summary>
    public static HashSet<BuiltInCategory> InsulationTagCategories => _insulationTagCategories ?? (_insulationTagCategories = new HashSet<BuiltInCategory>(MechanicalElementsList
            .Where(t => t.InsulationModel is not null)
            .Select(t => t.InsulationModel.TagCategory)
            .ToList()));

    /// <summary>
    /// Cached in the static field after the first read. The Union of insulation and lining element
    /// categories gives six distinct values with the current table: duct, duct fitting, pipe and
    /// pipe fitting insulations, then duct and duct fitting linings.
    /// </summary>
    public static IList<BuiltInCategory> ElementInsulationAndLiningCategories
    {
        get
        {
            if (_elementInsulationAndLiningCategories is not null) return _elementInsulationAndLiningCategories;

            var insulationCategories = MechanicalElementsList.Where(c => c.InsulationModel != null)
                .Select(c => c.InsulationModel.ElementCategory);
            var liningCategories = MechanicalElementsList.Where(c => c.LiningModel is not null)
                .Select(c => c.LiningModel.ElementCategory);
            var list = insulationCategories.Union(liningCategories).ToList();
            _elementInsulationAndLiningCategories = list;

            return list;
        }
    }

    /// <summary>
    /// A fixed set, not derived from the table. No fabrication entry in the table carries an
    /// insulation or lining model.
    /// </summary>
    public static HashSet<BuiltInCategory> FabricationInsulationAndLiningCategories => _fabricationInsulationAndLiningCategories ?? (_fabricationInsulationAndLiningCategories = new HashSet<BuiltInCategory>
        {
            BuiltInCategory.OST_FabricationDuctworkInsulation,
            BuiltInCategory.OST_FabricationPipeworkInsulation,
            BuiltInCategory.OST_FabricationDuctworkLining
        });

    /// <summary>
    /// All instance queries read the table through this property. The list is shared and mutable,
    /// so a change to it or to its entries is seen by every later query.
    /// </summary>
    public static List<ElementInfoModel> MechanicalElementsList => _mechanicalElementsList ?? (_mechanicalElementsList = GetMechanicalElementsList());

    /// <summary>
    /// ToDictionary throws ArgumentException if two entries share an ElementCategory, so each
    /// entry's ElementCategory must stay unique. This builds its own copy of the table.
    /// </summary>
    public static Dictionary<BuiltInCategory, ElementInfoModel> MechanicalElementsLookup => _mechanicalElementsLookup ?? (_mechanicalElementsLookup = GetMechanicalElementsList().ToDictionary(t => t.ElementCategory));

    /// <summary>
    /// A lookup allows several entries per tag category, and a missing key gives an empty sequence
    /// rather than an exception.
    /// </summary>
    public static ILookup<BuiltInCategory, ElementInfoModel> MechanicalTagsLookup => _mechanicalTagsLookup ?? (_mechanicalTagsLookup = GetMechanicalElementsList().ToLookup(t => t.TagCategory));

    /// <summary>
    /// The order of the Add calls sets the order of GetElementsCategories, GetTagsCategories and
    /// the progress steps in GetElementParameters. From each entry this class reads
    /// ElementCategory, TagCategory, NoTypes, Fabrication and the nested InsulationModel and
    /// LiningModel. Nested models set only title, tag category and element category.
    /// </summary>
    private static List<ElementInfoModel> GetMechanicalElementsList()
    {
        List<ElementInfoModel> lst = new();

        // The duct entry carries both an insulation and a lining model. Its nested element
        // categories therefore enter ElementInsulationAndLiningCategories, and their tag
        // categories enter the insulation and lining tag sets.
        lst.Add(new ElementInfoModel
        {
            Title = Resources.CurveBasedDuctTitle,
            TagCategory = BuiltInCategory.OST_DuctTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            DefaultTagRotation = TagRotationSetting.Auto,
            NoTypes = false,
            AllowDimension = true,
            RespondToAutoRotate = true,
            DimensionReferenceSource = DimensionReferenceModel.Duct,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            IsCurveElement = true,
            ElementCategory = BuiltInCategory.OST_DuctCurves,
            Class = ElementCategoryClass.Mechanical,
            SystemCategory = BuiltInCategory.OST_DuctSystem,
            InsulationModel = new ElementInfoModel
            {
                Title = Resources.DuctInsulationTagsTitle,
                TagCategory = BuiltInCategory.OST_DuctInsulationsTags,
                ElementCategory = BuiltInCategory.OST_DuctInsulations
            },
            LiningModel = new ElementInfoModel
            {
                Title = Resources.DuctLiningTagsTitle,
                TagCategory = BuiltInCategory.OST_DuctLiningsTags,
                ElementCategory = BuiltInCategory.OST_DuctLinings
            },
            AlternateParameters = new List<ElementParameterModel>
            {
                new(BuiltInParameter.RBS_CURVE_WIDTH_PARAM),new(BuiltInParameter.RBS_OFFSET_PARAM),
                new(BuiltInParameter.RBS_START_OFFSET_PARAM),new(BuiltInParameter.RBS_END_OFFSET_PARAM),
            }
        });

        // An entry with neither nested model adds only its own element category and tag category
        // to the lists built here.
        lst.Add(new ElementInfoModel
        {
            Title = Resources.DuctAccessoriesTagsTitle,
            TagCategory = BuiltInCategory.OST_DuctAccessoryTags,
            RespondToAutoRotate = false,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            AllowDimension = true,
            DimensionReferenceSource = DimensionReferenceModel.DuctAccessories,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            ElementCategory = BuiltInCategory.OST_DuctAccessory,
            Class = ElementCategoryClass.Mechanical,
            SystemCategory = BuiltInCategory.OST_DuctSystem,
            ContainNestedFamilies = true
        });

        // The duct fitting reuses the duct's insulation and lining tag categories with its own
        // element categories. This is why the tag sets collapse those values while the
        // element-category list keeps both.
        lst.Add(new ElementInfoModel
        {
            Title = Resources.DuctFittingTagsTitle,
            TagCategory = BuiltInCategory.OST_DuctFittingTags,
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Auto,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            NoTypes = false,
            ElementCategory = BuiltInCategory.OST_DuctFitting,
            Class = ElementCategoryClass.Mechanical,
            SystemCategory = BuiltInCategory.OST_DuctSystem,
            InsulationModel = new ElementInfoModel
            {
                Title = Resources.DuctInsulationTagsTitle,
                TagCategory = BuiltInCategory.OST_DuctInsulationsTags,
                ElementCategory = BuiltInCategory.OST_DuctFittingInsulation
            },
            LiningModel = new ElementInfoModel
            {
                Title = Resources.DuctLiningTagsTitle,
                TagCategory = BuiltInCategory.OST_DuctLiningsTags,
                ElementCategory = BuiltInCategory.OST_DuctFittingLining
            }
        });

        // NoTypes is false and there is no Fabrication flag, so this category is one of the 56 in
        // the plain type collector's filter and one of the samples in GetElementParameters.
        lst.Add(new ElementInfoModel
        {
            Title = Resources.AirTerminalTagsTitle,
            TagCategory = BuiltInCategory.OST_DuctTerminalTags,
            AllowMultiCategoryTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            AllowDimension = true,
            AllowMaterialTag = true,
            DimensionReferenceSource = DimensionReferenceModel.AirTerminal,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            ElementCategory = BuiltInCategory.OST_DuctTerminal,
            SystemCategory = BuiltInCategory.OST_DuctSystem,
            Class = ElementCategoryClass.Mechanical,
            ContainNestedFamilies = true
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.MechanicalEquipmentTagsTitle,
            TagCategory = BuiltInCategory.OST_MechanicalEquipmentTags,
            AllowMultiCategoryTag = true,
            AllowDimension = true,
            AllowMaterialTag = true,
            DimensionReferenceSource = DimensionReferenceModel.MechanicalEquipment,
            DimensionReferenceTargets = new List<IDimensionReferenceModel>{
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            RespondToAutoRotate = true,
            ElementCategory = BuiltInCategory.OST_MechanicalEquipment,
            Class = ElementCategoryClass.Mechanical,
            ContainNestedFamilies = true
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.FlexDuctTagsTitle,
            TagCategory = BuiltInCategory.OST_FlexDuctTags,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            NoTypes = false,
            ElementCategory = BuiltInCategory.OST_FlexDuctCurves,
            SystemCategory = BuiltInCategory.OST_DuctSystem,
            Class = ElementCategoryClass.Mechanical
        });

        // Cable tray has no nested models, so it adds nothing to the insulation or lining sets.
        lst.Add(new ElementInfoModel
        {
            Title = Resources.CableTagsTitle,
            TagCategory = BuiltInCategory.OST_CableTrayTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            AllowDimension = true,
            DimensionReferenceSource = DimensionReferenceModel.CableTray,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            DefaultTagRotation = TagRotationSetting.Auto,
            NoTypes = false,
            RespondToAutoRotate = true,
            IsCurveElement = true,
            AllowSingleTagPerRack = true,
            ElementCategory = BuiltInCategory.OST_CableTray,
            Class = ElementCategoryClass.Electrical,
            AlternateParameters = new List<ElementParameterModel>
            {
                new(BuiltInParameter.RBS_CURVE_WIDTH_PARAM),new(BuiltInParameter.RBS_OFFSET_PARAM),
                new(BuiltInParameter.RBS_START_OFFSET_PARAM),new(BuiltInParameter.RBS_END_OFFSET_PARAM)
            }
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.CableTrayFittingsTagsTitle,
            TagCategory = BuiltInCategory.OST_CableTrayFittingTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Auto,
            NoTypes = false,
            ElementCategory = BuiltInCategory.OST_CableTrayFitting,
            Class = ElementCategoryClass.Electrical
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.TelephoneDevicesTagsTitle,
            TagCategory = BuiltInCategory.OST_TelephoneDeviceTags,
            AllowMultiCategoryTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            RespondToAutoRotate = true,
            ElementCategory = BuiltInCategory.OST_TelephoneDevices,
            Class = ElementCategoryClass.Electrical,
            ContainNestedFamilies = true
        });

        // Conduit is likewise collected by the plain type collector and adds only its own element
        // and tag categories.
        lst.Add(new ElementInfoModel
        {
            Title = Resources.ConduitTagsTitle,
            TagCategory = BuiltInCategory.OST_ConduitTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            AllowDimension = true,
            IsCurveElement = true,
            DimensionReferenceSource = DimensionReferenceModel.Conduit,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Auto,
            NoTypes = false,
            AllowSingleTagPerRack = true,
            ElementCategory = BuiltInCategory.OST_Conduit,
            Class = ElementCategoryClass.Electrical,
            AlternateParameters = new List<ElementParameterModel>
            {
                new(BuiltInParameter.RBS_CONDUIT_DIAMETER_PARAM),new(BuiltInParameter.RBS_OFFSET_PARAM)
            }
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.ConduitFittingsTagsTitle,
            TagCategory = BuiltInCategory.OST_ConduitFittingTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Auto,
            NoTypes = false,
            ElementCategory = BuiltInCategory.OST_ConduitFitting,
            Class = ElementCategoryClass.Electrical
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.DeviceTagsTitle,
            TagCategory = BuiltInCategory.OST_DataDeviceTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            AllowDimension = true,
            DimensionReferenceSource = DimensionReferenceModel.DataDevice,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            ElementCategory = BuiltInCategory.OST_DataDevices,
            Class = ElementCategoryClass.Electrical,
            ContainNestedFamilies = true
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.ElectricalEquipmentTagsTitle,
            TagCategory = BuiltInCategory.OST_ElectricalEquipmentTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            AllowDimension = true,
            DimensionReferenceSource = DimensionReferenceModel.ElectricalEquipment,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            ElementCategory = BuiltInCategory.OST_ElectricalEquipment,
            Class = ElementCategoryClass.Electrical,
            ContainNestedFamilies = true
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.FoodServiceEquipmentTagsTitle,
            TagCategory = BuiltInCategory.OST_FoodServiceEquipmentTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            AllowDimension = true,
            DimensionReferenceSource = DimensionReferenceModel.FoodServiceEquipment,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            ElementCategory = BuiltInCategory.OST_FoodServiceEquipment,
            Class = ElementCategoryClass.Electrical,
            ContainNestedFamilies = true
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.ElectricalFixturesTagsTitle,
            TagCategory = BuiltInCategory.OST_ElectricalFixtureTags,
            ElementCategory = BuiltInCategory.OST_ElectricalFixtures,
            RespondToAutoRotate = true,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            AllowDimension = true,
            DimensionReferenceSource = DimensionReferenceModel.ElectricalFixture,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            Class = ElementCategoryClass.Electrical,
            ContainNestedFamilies = true
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.NurseCallDevicesTagsTitle,
            TagCategory = BuiltInCategory.OST_NurseCallDeviceTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            ElementCategory = BuiltInCategory.OST_NurseCallDevices,
            Class = ElementCategoryClass.Electrical,
            ContainNestedFamilies = true
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.LightingDevicesTagsTitle,
            TagCategory = BuiltInCategory.OST_LightingDeviceTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            AllowDimension = true,
            DimensionReferenceSource = DimensionReferenceModel.LightingDevices,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            ElementCategory = BuiltInCategory.OST_LightingDevices,
            Class = ElementCategoryClass.Electrical,
            ContainNestedFamilies = true
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.LightingFixturesTagsTitle,
            TagCategory = BuiltInCategory.OST_LightingFixtureTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            AllowDimension = true,
            DimensionReferenceSource = DimensionReferenceModel.LightingFixture,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            ElementCategory = BuiltInCategory.OST_LightingFixtures,
            Class = ElementCategoryClass.Electrical,
            ContainNestedFamilies = true
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.CommunicationDevicesTagsTitle,
            TagCategory = BuiltInCategory.OST_CommunicationDeviceTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            ElementCategory = BuiltInCategory.OST_CommunicationDevices,
            Class = ElementCategoryClass.Electrical,
            ContainNestedFamilies = true
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.WireTagsTitle,
            TagCategory = BuiltInCategory.OST_WireTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Auto,
            IsCurveElement = true,
            NoTypes = false,
            ElementCategory = BuiltInCategory.OST_Wire,
            Class = ElementCategoryClass.Electrical
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.FireAlarmDevicesTagsTitle,
            TagCategory = BuiltInCategory.OST_FireAlarmDeviceTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            ElementCategory = BuiltInCategory.OST_FireAlarmDevices,
            Class = ElementCategoryClass.Electrical,
            ContainNestedFamilies = true
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.SecurityDevicesTagsTitle,
            TagCategory = BuiltInCategory.OST_SecurityDeviceTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            ElementCategory = BuiltInCategory.OST_SecurityDevices,
            Class = ElementCategoryClass.Electrical,
            ContainNestedFamilies = true
        });

        // The pipe entry has an insulation model but no lining model, so it adds to the insulation
        // sets only.
        lst.Add(new ElementInfoModel
        {
            Title = Resources.PipeTagsTitle,
            TagCategory = BuiltInCategory.OST_PipeTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Auto,
            NoTypes = false,
            IsCurveElement = true,
            AllowDimension = true,
            DimensionReferenceSource = DimensionReferenceModel.Pipe,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            AllowSingleTagPerRack = true,
            ElementCategory = BuiltInCategory.OST_PipeCurves,
            Class = ElementCategoryClass.Piping,
            SystemCategory = BuiltInCategory.OST_PipingSystem,
            InsulationModel = new ElementInfoModel
            {
                Title = Resources.PipeInsulationTagsTitle,
                TagCategory = BuiltInCategory.OST_PipeInsulationsTags,
                ElementCategory = BuiltInCategory.OST_PipeInsulations
            },
            AlternateParameters = new List<ElementParameterModel>
            {
                new(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM),new(BuiltInParameter.RBS_OFFSET_PARAM)
            }
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.PipeAccessoriesTagsTitle,
            TagCategory = BuiltInCategory.OST_PipeAccessoryTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            AllowDimension = true,
            DimensionReferenceSource = DimensionReferenceModel.PipeAccessories,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            RespondToAutoRotate = false,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            SystemCategory = BuiltInCategory.OST_PipingSystem,
            ElementCategory = BuiltInCategory.OST_PipeAccessory,
            Class = ElementCategoryClass.Piping,
            ContainNestedFamilies = true
        });

        // The pipe fitting repeats the pipe's insulation tag category with its own element
        // category, the same pattern as the duct fitting.
        lst.Add(new ElementInfoModel
        {
            Title = Resources.PipeFittingsTagsTitle,
            TagCategory = BuiltInCategory.OST_PipeFittingTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            AllowDimension = true,
            DimensionReferenceSource = DimensionReferenceModel.PipeFitting,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Auto,
            NoTypes = false,
            SystemCategory = BuiltInCategory.OST_PipingSystem,
            ElementCategory = BuiltInCategory.OST_PipeFitting,
            Class = ElementCategoryClass.Piping,
            InsulationModel = new ElementInfoModel
            {
                Title = Resources.PipeInsulationTagsTitle,
                TagCategory = BuiltInCategory.OST_PipeInsulationsTags,
                ElementCategory = BuiltInCategory.OST_PipeFittingInsulation
            }
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.PlumbingFixturesTagsTitle,
            TagCategory = BuiltInCategory.OST_PlumbingFixtureTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            AllowDimension = true,
            DimensionReferenceSource = DimensionReferenceModel.PlumbingFixture,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            SystemCategory = BuiltInCategory.OST_PipingSystem,
            ElementCategory = BuiltInCategory.OST_PlumbingFixtures,
            Class = ElementCategoryClass.Piping,
            ContainNestedFamilies = true
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.SprinklersTagsTitle,
            TagCategory = BuiltInCategory.OST_SprinklerTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            AllowDimension = true,
            DimensionReferenceSource = DimensionReferenceModel.Spriklers,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            SystemCategory = BuiltInCategory.OST_PipingSystem,
            ElementCategory = BuiltInCategory.OST_Sprinklers,
            Class = ElementCategoryClass.Piping,
            ContainNestedFamilies = true
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.FlexPipeTagsTitle,
            TagCategory = BuiltInCategory.OST_FlexPipeTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            ElementCategory = BuiltInCategory.OST_FlexPipeCurves,
            SystemCategory = BuiltInCategory.OST_PipingSystem,
            Class = ElementCategoryClass.Piping
        });

        // NoTypes is true, so spaces are skipped by both type collectors. They appear instead
        // through GetFamiliesWithNoTypes and as two models from SpatialCategoriesTypes.
        lst.Add(new ElementInfoModel
        {
            Title = Resources.SpaceTagsTitle,
            TagCategory = BuiltInCategory.OST_MEPSpaceTags,
            AllowMultiCategoryTag = false,
            DefaultTagRotation = TagRotationSetting.Auto,
            NoTypes = true,
            RespondToAutoRotate = false,
            ElementCategory = BuiltInCategory.OST_MEPSpaces,
            Class = ElementCategoryClass.General
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.SpecialityEquipmentTagsTitle,
            TagCategory = BuiltInCategory.OST_SpecialityEquipmentTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            AllowDimension = true,
            DimensionReferenceSource = DimensionReferenceModel.SpecialityEquipment,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Auto,
            NoTypes = false,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_SpecialityEquipment,
            Class = ElementCategoryClass.General,
            ContainNestedFamilies = true
        });

        // Areas are NoTypes as well and are handled the same way as spaces.
        lst.Add(new ElementInfoModel
        {
            Title = Resources.AreaTagsTitle,
            TagCategory = BuiltInCategory.OST_AreaTags,
            RespondToAutoRotate = false,
            AllowMultiCategoryTag = false,
            DefaultTagRotation = TagRotationSetting.Auto,
            NoTypes = true,
            ElementCategory = BuiltInCategory.OST_Areas,
            Class = ElementCategoryClass.General
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.GenericModelsTagsTitle,
            TagCategory = BuiltInCategory.OST_GenericModelTags,
            AllowMultiCategoryTag = false,
            AllowMaterialTag = true,
            AllowDimension = true,
            DimensionReferenceSource = DimensionReferenceModel.GenericModel,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Auto,
            NoTypes = false,
            ElementCategory = BuiltInCategory.OST_GenericModel,
            Class = ElementCategoryClass.General,
            ContainNestedFamilies = true
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.SiteTagsTitle,
            TagCategory = BuiltInCategory.OST_SiteTags,
            AllowMultiCategoryTag = false,
            AllowMaterialTag = true,
            AllowDimension = true,
            DimensionReferenceSource = DimensionReferenceModel.Site,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Auto,
            NoTypes = false,
            ElementCategory = BuiltInCategory.OST_Site,
            Class = ElementCategoryClass.General,
            ContainNestedFamilies = true
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.DetailComponentTagsTitle,
            TagCategory = BuiltInCategory.OST_DetailComponentTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            ElementCategory = BuiltInCategory.OST_DetailComponents,
            Class = ElementCategoryClass.General
        });

        // Parts are NoTypes, so they appear only as a category-named family and as spatial
        // category models.
        lst.Add(new ElementInfoModel
        {
            Title = Resources.PartTagsTitle,
            TagCategory = BuiltInCategory.OST_PartTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = true,
            ElementCategory = BuiltInCategory.OST_Parts,
            Class = ElementCategoryClass.General
        });

        // Assemblies are NoTypes too, so they take the same path.
        lst.Add(new ElementInfoModel
        {
            Title = Resources.AssemblyTagsTitle,
            TagCategory = BuiltInCategory.OST_AssemblyTags,
            AllowMultiCategoryTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = true,
            ElementCategory = BuiltInCategory.OST_Assemblies,
            Class = ElementCategoryClass.General
        });

        // First of the four Fabrication entries. With NoTypes false, they are read by
        // GetFabricationPartTypes as FabricationPartType elements rather than by the plain type
        // collector.
        lst.Add(new ElementInfoModel
        {
            Title = Resources.GlobalDuctTagsTitle,
            TagCategory = BuiltInCategory.OST_FabricationDuctworkTags,
            Fabrication = true,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            NoTypes = false,
            IsCurveElement = true,
            AllowDimension = true,
            DimensionReferenceSource = DimensionReferenceModel.FabricationDuct,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            DefaultTagRotation = TagRotationSetting.Auto,
            ElementCategory = BuiltInCategory.OST_FabricationDuctwork,
            Class = ElementCategoryClass.FabricationPart,
            AlternateParameters = new List<ElementParameterModel>
            {
                new(BuiltInParameter.RBS_CURVE_WIDTH_PARAM),
                new(BuiltInParameter.FABRICATION_OFFSET_PARAM)
            }
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.FabricationPipeTagTitle,
            TagCategory = BuiltInCategory.OST_FabricationPipeworkTags,
            Fabrication = true,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            NoTypes = false,
            IsCurveElement = true,
            AllowDimension = true,
            DimensionReferenceSource = DimensionReferenceModel.FabricationPipe,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            DefaultTagRotation = TagRotationSetting.Auto,
            AllowSingleTagPerRack = true,
            ElementCategory = BuiltInCategory.OST_FabricationPipework,
            Class = ElementCategoryClass.FabricationPart,
            AlternateParameters = new List<ElementParameterModel>
            {
                new(BuiltInParameter.RBS_CURVE_WIDTH_PARAM),
                new(BuiltInParameter.FABRICATION_OFFSET_PARAM)
            }
        });

        // Also a fabrication entry, so it is included in the fabrication filter of
        // GetFabricationPartTypes.
        lst.Add(new ElementInfoModel
        {
            Title = Resources.GlobalHangerTagsTitle,
            TagCategory = BuiltInCategory.OST_FabricationHangerTags,
            Fabrication = true,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            AllowDimension = true,
            DimensionReferenceSource = DimensionReferenceModel.FabricationHanger,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            ElementCategory = BuiltInCategory.OST_FabricationHangers,
            Class = ElementCategoryClass.FabricationPart,
            ContainNestedFamilies = true
        });

        // The last fabrication entry, completing the four categories that GetFabricationPartTypes
        // filters on.
        lst.Add(new ElementInfoModel
        {
            Title = Resources.FabricationContainmentTagsTitle,
            TagCategory = BuiltInCategory.OST_FabricationContainmentTags,
            Fabrication = true,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            AllowDimension = true,
            DimensionReferenceSource = DimensionReferenceModel.FabricationContainment,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            ElementCategory = BuiltInCategory.OST_FabricationContainment,
            Class = ElementCategoryClass.FabricationPart
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.CaseworkTagsTitle,
            TagCategory = BuiltInCategory.OST_CaseworkTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_Casework,
            Class = ElementCategoryClass.Architectural,
            ContainNestedFamilies = true
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.CurtainPanelTagsTitle,
            TagCategory = BuiltInCategory.OST_CurtainWallPanelTags,
            RespondToAutoRotate = true,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_CurtainWallPanels,
            Class = ElementCategoryClass.Architectural
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.DoorTagsTitle,
            TagCategory = BuiltInCategory.OST_DoorTags,
            RespondToAutoRotate = true,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_Doors,
            Class = ElementCategoryClass.Architectural,
            ContainNestedFamilies = true
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.FurnitureTagsTitle,
            TagCategory = BuiltInCategory.OST_FurnitureTags,
            RespondToAutoRotate = true,
            AllowMultiCategoryTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_Furniture,
            Class = ElementCategoryClass.Architectural,
            ContainNestedFamilies = true
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.FurnitureSystemTagsTitle,
            TagCategory = BuiltInCategory.OST_FurnitureSystemTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_FurnitureSystems,
            Class = ElementCategoryClass.Architectural,
            ContainNestedFamilies = true
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.RampsTagsTitle,
            TagCategory = BuiltInCategory.OST_RampTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            RespondToAutoRotate = true,
            NoTypes = false,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_Ramps,
            Class = ElementCategoryClass.Architectural
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.RoadTagsTitle,
            TagCategory = BuiltInCategory.OST_RoadTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_Roads,
            Class = ElementCategoryClass.Architectural,
            ContainNestedFamilies = true
        });

        // Shares its Title resource with the structural columns entry further down, but the
        // element and tag categories differ, so both keys stay unique in MechanicalElementsLookup.
        lst.Add(new ElementInfoModel
        {
            Title = Resources.StructuralColumnTagsTitle,
            TagCategory = BuiltInCategory.OST_ColumnTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_Columns,
            Class = ElementCategoryClass.Architectural,
            ContainNestedFamilies = true
        });

        // Rooms are NoTypes, so they are excluded from type collection and listed through the
        // spatial and no-type family paths.
        lst.Add(new ElementInfoModel
        {
            Title = Resources.RoomTagsTitle,
            TagCategory = BuiltInCategory.OST_RoomTags,
            AllowMultiCategoryTag = true,
            RespondToAutoRotate = false,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = true,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_Rooms,
            Class = ElementCategoryClass.Architectural
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.StairsTagsTitle,
            TagCategory = BuiltInCategory.OST_StairsTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_Stairs,
            Class = ElementCategoryClass.Architectural
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.WallsTagsTitle,
            TagCategory = BuiltInCategory.OST_WallTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Auto,
            NoTypes = false,
            IsCurveElement = true,
            ElementCategory = BuiltInCategory.OST_Walls,
            Class = ElementCategoryClass.Architectural
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.WindowsTagsTitle,
            TagCategory = BuiltInCategory.OST_WindowTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_Windows,
            Class = ElementCategoryClass.Architectural,
            ContainNestedFamilies = true
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.MassTagsTitle,
            TagCategory = BuiltInCategory.OST_MassTags,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            NoTypes = false,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_Mass,
            Class = ElementCategoryClass.Structural,
            ContainNestedFamilies = true
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.StructuralColumnTagsTitle,
            TagCategory = BuiltInCategory.OST_StructuralColumnTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            AllowDimension = true,
            DimensionReferenceSource = DimensionReferenceModel.StructuralColumn,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            RespondToAutoRotate = true,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_StructuralColumns,
            Class = ElementCategoryClass.Structural,
            ContainNestedFamilies = true
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.StructuralConnectionTagsTitle,
            TagCategory = BuiltInCategory.OST_StructConnectionTags,
            AllowMultiCategoryTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_StructConnections,
            Class = ElementCategoryClass.Structural,
            ContainNestedFamilies = true
        });

        // This and the next four structural connection entries are NoTypes, so each adds two
        // spatial category models and one no-type family.
        lst.Add(new ElementInfoModel
        {
            Title = Resources.StructuralConnectionAnchorTagsTitle,
            TagCategory = BuiltInCategory.OST_StructConnectionAnchorTags,
            AllowMultiCategoryTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = true,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_StructConnectionAnchors,
            Class = ElementCategoryClass.Structural,
            ContainNestedFamilies = false
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.StructuralConnectionBoltTagsTitle,
            TagCategory = BuiltInCategory.OST_StructConnectionBoltTags,
            AllowMultiCategoryTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = true,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_StructConnectionBolts,
            Class = ElementCategoryClass.Structural,
            ContainNestedFamilies = false
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.StructuralConnectionHoleTagsTitle,
            TagCategory = BuiltInCategory.OST_StructConnectionHoleTags,
            AllowMultiCategoryTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = true,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_StructConnectionHoles,
            Class = ElementCategoryClass.Structural,
            ContainNestedFamilies = false
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.StructuralConnectionWeldTagsTitle,
            TagCategory = BuiltInCategory.OST_StructConnectionWeldTags,
            AllowMultiCategoryTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = true,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_StructConnectionWelds,
            Class = ElementCategoryClass.Structural,
            ContainNestedFamilies = false
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.StructuralConnectionShearStudTagsTitle,
            TagCategory = BuiltInCategory.OST_StructConnectionShearStudTags,
            AllowMultiCategoryTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = true,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_StructConnectionShearStuds,
            Class = ElementCategoryClass.Structural,
            ContainNestedFamilies = false
        });

        // Floors have types, so they are collected normally, and the floor tag category is
        // included in GetTagsCategories.
        lst.Add(new ElementInfoModel
        {
            Title = Resources.FloorTagsTitle,
            TagCategory = BuiltInCategory.OST_FloorTags,
            AllowMultiCategoryTag = false,
            AllowMaterialTag = true,
            DefaultTagRotation = TagRotationSetting.Auto,
            NoTypes = false,
            RespondToAutoRotate = false,
            ElementCategory = BuiltInCategory.OST_Floors,
            Class = ElementCategoryClass.Structural
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.StructuralFoundationTagsTitle,
            TagCategory = BuiltInCategory.OST_StructuralFoundationTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_StructuralFoundation,
            Class = ElementCategoryClass.Structural,
            ContainNestedFamilies = true
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.FramingsTagsTitle,
            TagCategory = BuiltInCategory.OST_StructuralFramingTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            AllowDimension = true,
            DimensionReferenceSource = DimensionReferenceModel.StructuralFraming,
            DimensionReferenceTargets = new List<IDimensionReferenceModel> {
                DimensionReferenceModel.GridLine,
                DimensionReferenceModel.Wall,
                DimensionReferenceModel.LevelLine
            },
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            IsCurveElement = true,
            ElementCategory = BuiltInCategory.OST_StructuralFraming,
            Class = ElementCategoryClass.Structural,
            ContainNestedFamilies = true
        });

        // Truss is NoTypes even though IsCurveElement is set, so it is kept out of the type
        // collectors like the spatial categories.
        lst.Add(new ElementInfoModel
        {
            Title = Resources.TruseTagsTitle,
            TagCategory = BuiltInCategory.OST_TrussTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            RespondToAutoRotate = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = true,
            IsCurveElement = true,
            ElementCategory = BuiltInCategory.OST_Truss,
            Class = ElementCategoryClass.Structural,
            ContainNestedFamilies = true
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.FabricReinforcementTagsTitle,
            TagCategory = BuiltInCategory.OST_FabricReinforcementTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_FabricReinforcement,
            Class = ElementCategoryClass.Structural
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.FabricAreaTagsTitle,
            TagCategory = BuiltInCategory.OST_FabricAreaTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_FabricAreas,
            Class = ElementCategoryClass.Structural
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.RebarTagsTitle,
            TagCategory = BuiltInCategory.OST_RebarTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_Rebar,
            Class = ElementCategoryClass.Structural
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.PathReinforcementTagsTitle,
            TagCategory = BuiltInCategory.OST_PathReinTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_PathRein,
            Class = ElementCategoryClass.Structural
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.AreaReinforcementTagsTitle,
            TagCategory = BuiltInCategory.OST_AreaReinTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_AreaRein,
            Class = ElementCategoryClass.Structural
        });

        lst.Add(new ElementInfoModel
        {
            Title = Resources.StructuralStiffenerTagsTitle,
            TagCategory = BuiltInCategory.OST_StructuralStiffenerTags,
            AllowMultiCategoryTag = true,
            AllowMaterialTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_StructuralStiffener,
            Class = ElementCategoryClass.Structural,
            ContainNestedFamilies = true
        });

        // Last entry. GetElementParameters steps through the table in this order, so progress
        // reaches its total of 71 here.
        lst.Add(new ElementInfoModel
        {
            Title = Resources.StructuralTendonTagsTitle,
            TagCategory = BuiltInCategory.OST_StructuralTendonTags,
            AllowMultiCategoryTag = true,
            DefaultTagRotation = TagRotationSetting.Horizontal,
            NoTypes = false,
            IsCurveElement = false,
            ElementCategory = BuiltInCategory.OST_StructuralTendons,
            Class = ElementCategoryClass.Structural,
            ContainNestedFamilies = true
        });

        // A new list with new model objects on every call. The static properties above cache the
        // results.
        return lst;
    }

    /// <summary>
    /// The first call runs the Lazy factory. Every later call returns the same cached list object,
    /// so callers share it.
    /// </summary>
    public IList<IElementType> GetMepTypes()
    {
        return _mepElementTypes.Value;
    }

    /// <summary>
    /// Replaces both caches with factories bound to progressHandler and reads them immediately,
    /// types first and then parameters, so progress and cancellation cover all document reading. If
    /// a factory throws, the new Lazy is already stored and rethrows that exception on later reads
    /// until this method is called again.
    /// </summary>
    public void InitializeRepository(IActionProgressHandler progressHandler)
    {
        _mepElementTypes = new Lazy<IList<IElementType>>(() =>
        {
            return GetMepElementTypes(progressHandler);
        });

        // Reading Value runs GetMepElementTypes now rather than on first query.
        var elementTypes = _mepElementTypes.Value;

        _elementParameters = new Lazy<ILookup<BuiltInCategory, List<ElementParameterModel>>>(() =>
        {
            return GetElementParameters(progressHandler);
        });

        // Forces the parameter scan, which switches the handler to determinate progress over the
        // table entries.
        var parameters = _elementParameters.Value;
    }

    /// <summary>
    /// Reads the host document only. For each table entry, the first instance element of its
    /// category serves as the sample. Its parameters that have an InternalDefinition and String
    /// storage become ElementParameterModel values with id, name, built-in parameter and read-only
    /// flag. Categories with no instance get no key. The total step count equals the table size,
    /// 71.
    /// </summary>
    private ILookup<BuiltInCategory, List<ElementParameterModel>> GetElementParameters(IActionProgressHandler progressHandler)
    {
        progressHandler.IsIndeterminate = false;
        progressHandler.TotalStepCount = MechanicalElementsList.Count;
        progressHandler.ActionTitle = Resources.CollectingElementParametersMessage;

        var parameters = new Dictionary<BuiltInCategory, List<ElementParameterModel>>();

        try
        {
            foreach (var mechanicalElement in MechanicalElementsList)
            {
                // Progress counts every entry, including skipped ones, so it reaches the total.
                // Cancellation is checked before each category query.
                progressHandler.IncrementProgress(1);
                progressHandler.CancellationToken.Token.ThrowIfCancellationRequested();

                var element = new FilteredElementCollector(_document)
                            .OfCategory(mechanicalElement.ElementCategory).WhereElementIsNotElementType()
                            .FirstElement();

                // With no sample instance, the category gets no entry and GetMepCategories falls
                // back to an empty list.
                if (element is null || !element.IsValidObject) continue;

                var instanceParameters = new List<ElementParameterModel>();

                foreach (Parameter parameter in element.Parameters)
                {
                    // The type pattern both filters out other definition kinds and gives the typed
                    // definition for the id and built-in parameter.
                    if (parameter.Definition is not InternalDefinition definition) continue;

                    // Only text-valued parameters are kept; parameters with any other storage type
                    // are skipped.
                    if (parameter.StorageType != StorageType.String) continue;

                    instanceParameters.Add(new ElementParameterModel(
                        definition.Id.GetIDValue(),
                        definition.Name,
                        definition.BuiltInParameter,
                        parameter.IsReadOnly
                    ));
                }

                // Indexer assignment overwrites instead of throwing, so a repeated category would
                // keep its last list.
                parameters[mechanicalElement.ElementCategory] = instanceParameters;
            }

            // Each key becomes a one-item group holding its list, which GetMepCategories reads
            // with FirstOrDefault.
            var lookup = parameters.ToLookup(t => t.Key, t => t.Value);

            return lookup;

        }
        catch (InternalException ex)
        {
            // Returns the categories finished before the failure, so the lookup may be partial.
            // Cancellation is not an InternalException and still propagates.
            RevitApplication.Logger.Warning(ex, $"An internal exception occurred while reading element parameters from  " +
                $"linked document '{_document.Title}' at path '{_document.PathName}'. Skipping linked document.");

            // return empty lookup instead of propagating the error
            return parameters.ToLookup(t => t.Key, t => t.Value);
        }
    }

    /// <summary>
    /// Reads the host document on every call; no cache is involved.
    /// </summary>
    public IList<TextElementFamilyTypeModel> GetTextElementFamilies()
    {
        return GetTextElementFamiles(_document).ToList();
    }

    /// <summary>
    /// Reads the host document anew on each call with no progress reporting. Unlike GetMepTypes, it
    /// does not touch the Lazy cache.
    /// </summary>
    public IList<ElementTypeModel> GetMepElementTypesExcludingFabrications()
    {
        return GetMepElementTypesExcludingFabrications(_document, new DummyProgressHandler()).ToList();
    }

    /// <summary>
    /// Link documents only, read anew on each call.
    /// </summary>
    public IList<ElementTypeModel> GetLinkedMepElementTypesExcludingFabrications()
    {
        return GetLinkedDocumentsMepElementTypes(new DummyProgressHandler()).ToList();
    }

    /// <summary>
    /// Host types only. Concat keeps duplicates, unlike the Union used for the cached list.
    /// </summary>
    public IList<ElementTypeModel> GetMepElementTypes()
    {
        var elements = GetMepElementTypesExcludingFabrications();
        var fabrications = GetFabricationPartTypes();

        return elements.Concat(fabrications).ToList();
    }

    /// <summary>
    /// Link types only, combined with Concat, so repeats between the two parts are kept.
    /// </summary>
    public IList<ElementTypeModel> GetLinkedMepElementTypes()
    {
        var elements = GetLinkedMepElementTypesExcludingFabrications();
        var fabrications = GetLinkedDocumentsFabricationPartTypes();

        return elements.Concat(fabrications).ToList();
    }

    /// <summary>
    /// Host fabrication part types, uncached and without progress reporting.
    /// </summary>
    public IList<ElementTypeModel> GetFabricationPartTypes()
    {
        return GetFabricationPartTypes(_document, new DummyProgressHandler()).ToList();
    }

    /// <summary>
    /// Fabrication part types from every loaded link, uncached.
    /// </summary>
    public IList<ElementTypeModel> GetLinkedDocumentsFabricationPartTypes()
    {
        return GetLinkedDocumentsFabricationPartTypes(new DummyProgressHandler()).ToList();
    }

    /// <summary>
    /// Positional record. ElementType is the Revit class matched against each collected type,
    /// ElementCategory goes into the resulting model, and TypeCategory picks the document category
    /// whose name becomes the title.
    /// </summary>
    private record TextElementType(Type ElementType, BuiltInCategory ElementCategory, BuiltInCategory TypeCategory);
}
