using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.Repositories;

internal class TagTypeRepository : ITagTypeRepository
{
    private readonly Document _doc;

    /// <summary>
    /// Holds the element information associated with a specific element in the document.
    /// </summary>
    /// <remarks>When set, it limits the collected tag types to the tag categories of the element and of its
    /// insulation and lining, if present.</remarks>
    private readonly ElementInfoModel _elementInfoProperties;

    /// <summary>
    /// Gets or sets a read-only collection of tag types associated with the target category.
    /// </summary>
    /// <remarks>This property is used to retrieve or define the tag types for a specific category within the
    /// application. Modifying the collection may impact the behavior of features that rely on tag type
    /// information.</remarks>
    public IReadOnlyCollection<TagTypeModel> TargetCategoryTagFamilySymbolList { get; set; }

    /// <summary>
    /// Gets or sets a read-only collection of tag types associated with the document.
    /// </summary>
    /// <remarks>The collection provides information about the various tag types available in the document.
    /// Modifying this collection directly is not recommended; instead, use the appropriate methods to manage tags within
    /// the document.</remarks>
    public IReadOnlyCollection<TagTypeModel> DocumentMultiCategoryTagFamilySymbolList { get; set; }

    /// <summary>
    /// Gets or sets a collection of tag types for spot elevations in the document.
    /// </summary>
    /// <remarks>This property provides a read-only view of the tag types used for spot elevation annotations
    /// within the document. Modifying the contents of the collection is not the intended use of this
    /// property.</remarks>
    public IReadOnlyCollection<TagTypeModel> DocumentSpotElevationTagFamilySymbolList { get; set; }

    /// <summary>
    /// Gets or sets the collection of material tag types available in the document.
    /// </summary>
    public IReadOnlyCollection<TagTypeModel> DocumentMaterialTagFamilySymbolList { get; set; }

    /// <summary>
    /// Gets or sets the collection of tag types used to identify various elements within the document.
    /// </summary>
    public IReadOnlyCollection<TagTypeModel> DocumentTagTypes { get; set; }

    /// <summary>
    /// Represents a lookup that maps a tag ID to its corresponding TagType instance.
    /// </summary>
    /// <remarks>This property can be used to efficiently retrieve information about tags by their unique
    /// identifiers. The lookup is optimized for quick access to TagType objects based on their associated tag
    /// IDs.</remarks>
    public ILookup<long, TagTypeModel> TagTypesLookup { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="TagTypeRepository"/> class with the specified document.
    /// </summary>
    /// <param name="doc">The document that provides access to the underlying data for initialization. Must not be <see langword="null"/>.</param>
    /// <param name="elementInfoProperties">Optional element information that narrows the tag categories to collect.</param>
    public TagTypeRepository(Document doc, ElementInfoModel elementInfoProperties = null)
    {
        _doc = doc;
        _elementInfoProperties = elementInfoProperties;

        // The category tags and the multi-category tags must both be collected before the union
        // that follows reads the two lists.
        CollectTagTypesFromDocument();
        CollectMultiCategoryTagTypesFromDocument();

        // Union keeps the first occurrence and drops any later item that TagTypeModel's equality
        // treats as equal, so a type found by both collections appears only once.
        DocumentTagTypes = TargetCategoryTagFamilySymbolList
            .Union(DocumentMultiCategoryTagFamilySymbolList)
            .ToList();

        // This runs after the first union because that union has no spot elevation list to read
        // until now.
        CollectSpotElevationTagTypesFromDocument();

        // Spot elevation types are appended after the category and multi-category tags, so the
        // merged list keeps that order: category tags, then multi-category tags, then spot
        // elevations.
        DocumentTagTypes = DocumentTagTypes.Union(DocumentSpotElevationTagFamilySymbolList).ToList();

        // Several models may share a TagId, so each key can map to more than one entry; an id that
        // is absent yields an empty sequence rather than throwing.
        TagTypesLookup = DocumentTagTypes.ToLookup(t => t.TagId);
    }

    /// <summary>
    /// Collects tag types from the specified document and processes them for further use.
    /// </summary>
    /// <remarks>This method retrieves a list of tag families from the provided document and converts them
    /// into <see cref="TagTypeModel"/> instances. The resulting list is stored in the
    /// <c>TargetCategoryTagFamilySymbolList</c> property for subsequent operations.</remarks>
    private void CollectTagTypesFromDocument()
    {
        List<BuiltInCategory> categories = ElementTypeRepository.GetTagsCategories();

        // When no element information was given, tag types are gathered for every tag category.
        if (_elementInfoProperties is not null)
        {
            // The collection expression builds a new list that replaces the full tag category
            // list. The Add calls below therefore change only this list and never the one returned
            // by GetTagsCategories. With an element that has insulation and lining, the result
            // holds three categories: the element's, the insulation's and the lining's.
            categories = [_elementInfoProperties.TagCategory];

            if (_elementInfoProperties.InsulationModel is not null)
            {
                categories.Add(_elementInfoProperties.InsulationModel.TagCategory);
            }

            if (_elementInfoProperties.LiningModel is not null)
            {
                categories.Add(_elementInfoProperties.LiningModel.TagCategory);
            }
        }

        TargetCategoryTagFamilySymbolList = CollectElementTypesFromDocument(categories);
    }

    /// <summary>
    /// Collects multi-category tag type information from the document and stores it in the <see
    /// cref="DocumentMultiCategoryTagFamilySymbolList"/> property.
    /// </summary>
    /// <remarks>This method filters element types based on the built-in category for multi-category tags and
    /// creates a list of <see cref="TagTypeModel"/> instances that represent the relevant element types found in the
    /// document.</remarks>
    private void CollectMultiCategoryTagTypesFromDocument()
    {
        var categories = new List<BuiltInCategory>
        {
            BuiltInCategory.OST_MultiCategoryTags
        };

        DocumentMultiCategoryTagFamilySymbolList = CollectElementTypesFromDocument(categories);
    }

    /// <summary>
    /// Collects tag types from the document and populates the list of document material tag family symbols.
    /// </summary>
    /// <remarks>This method retrieves a list of elements that are categorized as material tags from the
    /// document. The collected tag types are stored in the <c>DocumentMaterialTagFamilySymbolList</c> property for
    /// further use.</remarks>
    private void CollectMaterialTagTypesFromDocument()
    {
        var categories = new List<BuiltInCategory>
        {
            BuiltInCategory.OST_MaterialTags
        };

        DocumentMaterialTagFamilySymbolList = CollectElementTypesFromDocument(categories);

    }

    private void CollectSpotElevationTagTypesFromDocument()
    {
        // Spot dimension types also cover styles other than elevation. The StyleType check keeps
        // only SpotElevation, so other spot styles never reach the tag list.
        var spotDimensionTypeList = new FilteredElementCollector(_doc)
            .WhereElementIsElementType()
            .OfClass(typeof(SpotDimensionType))
            .Cast<SpotDimensionType>()
            .Where(x => x.StyleType == DimensionStyleType.SpotElevation)
            .ToList();

        // Spot elevation types are SpotDimensionType rather than FamilySymbol, so they skip the
        // category collector and go straight to model creation.
        DocumentSpotElevationTagFamilySymbolList = CreateTagTypeList(spotDimensionTypeList);

    }

    /// <summary>
    /// Collects and retrieves tag types from the document based on the specified built-in categories.
    /// </summary>
    /// <param name="categories">A list of built-in categories to filter the element types. Cannot be <see langword="null"/> or empty.</param>
    /// <returns>A collection of <see cref="TagTypeModel"/> objects representing the tag types found in the specified
    /// categories.</returns>
    /// <remarks>This method utilizes the element multi-category filter to efficiently gather tag types from
    /// the document. Ensure that the categories provided are valid built-in categories to avoid
    /// exceptions.</remarks>
    private IReadOnlyCollection<TagTypeModel> CollectElementTypesFromDocument(List<BuiltInCategory> categories)
    {
        var multiCategoryFilter = new ElementMulticategoryFilter(categories);

        var elementTypeCollector = new FilteredElementCollector(_doc);
        // WherePasses narrows this collector in place, so the chain that follows still filters by
        // these categories.
        elementTypeCollector.WherePasses(multiCategoryFilter);

        // WhereElementIsElementType excludes placed tag instances, so only types that can be
        // chosen for new tags are kept.
        var elementTypeList = elementTypeCollector
            .WhereElementIsElementType()
            .Cast<FamilySymbol>()
            .ToList();

        // The copy gives the FamilySymbol results the ElementType element type expected by
        // CreateTagTypeList.
        var tagTypeList = new List<ElementType>(elementTypeList);

        return CreateTagTypeList(tagTypeList);
    }


    /// <summary>
    /// Creates a list of <see cref="TagTypeModel"/> objects from the specified collection of element types.
    /// </summary>
    /// <param name="elementTypeList">The collection of <see cref="ElementType"/> objects used to create the tag type list.</param>
    /// <returns>A list of <see cref="TagTypeModel"/> objects that represent the tag types derived from the provided element
    /// types.</returns>
    private List<TagTypeModel> CreateTagTypeList(IEnumerable<ElementType> elementTypeList)
    {
        // One model is created per element type in input order; an empty input gives an empty
        // list, not null.
        var tagTypeList = new List<TagTypeModel>();

        foreach (var elementType in elementTypeList)
        {
            tagTypeList.Add(new TagTypeModel(elementType));
        }

        return tagTypeList;
    }


}
