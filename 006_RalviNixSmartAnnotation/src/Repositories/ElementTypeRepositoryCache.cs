/*
 * Memoizes element-type, family, category and text-type queries for each Revit document, keyed by
 * the GUID string that SettingsStorage keeps in the project information. Each getter looks in a
 * static dictionary for the document key. On a miss it asks the wrapped ElementTypeRepository,
 * stores the result and returns that same list on later calls, so every instance for one document
 * shares the entries. InitializeRepository warms every list in a fixed order. The static
 * ClearCache and TryClearCacheFromChanges methods drop all nine entries for one document, so the
 * next getter call queries again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Properties;
using RalviNix.SmartAnnotation.Views;
using Serilog;

namespace RalviNix.SmartAnnotation.Repositories;

/// <summary>
/// Holder with get-only properties for one fabrication service button, together with the condition
/// number, group name and service name that the caller passes in.
/// </summary>
internal class FabricationButtonType
{
  public FabricationButtonType(FabricationServiceButton button, int condition, string groupName,
    string serviceName)
  {
    Button = button;
    Condition = condition;
    GroupName = groupName;
    // ButtonName is copied from button.Name once, at construction, so a later change to the
    // button's name is not reflected, and a null button throws here.
    ButtonName = button.Name;
    ServiceName = serviceName;
  }

  public string ButtonName { get; }

  public FabricationServiceButton Button { get; }

  public int Condition { get; }

  public string GroupName { get; }

  public string ServiceName { get; }
}

internal class ElementTypeRepositoryCache : IElementTypeRepository
{
  /// <summary>
  /// Every dictionary below is static and keyed by the document GUID string. Entries outlive
  /// instances and are shared by all caches built for the same document, and only Clear removes
  /// them.
  /// </summary>
  private static readonly Dictionary<string, IList<ElementCategoryModel>> MepCategories;
  private static readonly Dictionary<string, IList<FamilyTypeModel>> MepFamilies;
  private static readonly Dictionary<string, IList<FamilyTypeModel>> AllFamilies;
  private static readonly Dictionary<string, IList<IElementType>> MepTypes;
  private static readonly Dictionary<string, IList<TextElementFamilyTypeModel>> TextElementTypes;

  private static readonly Dictionary<string, IList<ElementTypeModel>> MepElementTypesExcludingFabrications;

  private static readonly Dictionary<string, IList<ElementTypeModel>>
    LinkedMepElementTypesExcludingFabrications;

  private static readonly Dictionary<string, IList<ElementTypeModel>> FabricationPartTypes;
  private static readonly Dictionary<string, IList<ElementTypeModel>> LinkedFabricationPartTypes;
  private readonly string _documentGuid;
  private readonly IElementTypeRepository _repository;

  static ElementTypeRepositoryCache()
  {
    MepCategories = new Dictionary<string, IList<ElementCategoryModel>>();
    MepFamilies = new Dictionary<string, IList<FamilyTypeModel>>();
    AllFamilies = new Dictionary<string, IList<FamilyTypeModel>>();
    MepTypes = new Dictionary<string, IList<IElementType>>();
    TextElementTypes = new Dictionary<string, IList<TextElementFamilyTypeModel>>();
    MepElementTypesExcludingFabrications = new Dictionary<string, IList<ElementTypeModel>>();
    LinkedMepElementTypesExcludingFabrications = new Dictionary<string, IList<ElementTypeModel>>();
    FabricationPartTypes = new Dictionary<string, IList<ElementTypeModel>>();
    LinkedFabricationPartTypes = new Dictionary<string, IList<ElementTypeModel>>();
  }

  /// <summary>
  /// The GUID is resolved once here. SettingsStorage.GetGUID may write a new GUID in a transaction
  /// when the project has none. It returns the empty-GUID string when the document has no project
  /// information, and all such documents then share one key.
  /// </summary>
  public ElementTypeRepositoryCache(Document document)
  {
    _repository = new ElementTypeRepository(document);
    _documentGuid = new SettingsStorage(document).GetGUID();
  }

  /// <summary>
  /// On a miss the repository is queried once and its list is stored. The stored list itself is
  /// returned, so changes a caller makes to it are seen by every later caller for this document;
  /// the getters below follow the same pattern.
  /// </summary>
  public IList<ElementCategoryModel> GetMepCategories()
  {
    if (!MepCategories.ContainsKey(_documentGuid))
      MepCategories.Add(_documentGuid, _repository.GetMepCategories());

    var categories = MepCategories[_documentGuid];
    return categories;
  }

  public IList<FamilyTypeModel> GetMepFamilies()
  {
    if (!MepFamilies.ContainsKey(_documentGuid))
      MepFamilies.Add(_documentGuid, _repository.GetMepFamilies());

    var families = MepFamilies[_documentGuid];
    return families;
  }

  public IList<FamilyTypeModel> GetAllFamilies()
  {
    if (!AllFamilies.ContainsKey(_documentGuid))
      AllFamilies.Add(_documentGuid, _repository.GetAllFamilies());

    var families = AllFamilies[_documentGuid];
    return families;
  }

  /// <summary>
  /// Removes this document's entry from each of the nine dictionaries and leaves other documents'
  /// entries intact; keys that are absent are skipped.
  /// </summary>
  private void Clear()
  {
    if (MepCategories.ContainsKey(_documentGuid)) MepCategories.Remove(_documentGuid);

    if (MepFamilies.ContainsKey(_documentGuid)) MepFamilies.Remove(_documentGuid);

    if (AllFamilies.ContainsKey(_documentGuid)) AllFamilies.Remove(_documentGuid);

    if (MepTypes.ContainsKey(_documentGuid)) MepTypes.Remove(_documentGuid);

    if (TextElementTypes.ContainsKey(_documentGuid)) TextElementTypes.Remove(_documentGuid);

    if (MepElementTypesExcludingFabrications.ContainsKey(_documentGuid))
      MepElementTypesExcludingFabrications.Remove(_documentGuid);

    if (LinkedMepElementTypesExcludingFabrications.ContainsKey(_documentGuid))
      LinkedMepElementTypesExcludingFabrications.Remove(_documentGuid);

    if (FabricationPartTypes.ContainsKey(_documentGuid)) FabricationPartTypes.Remove(_documentGuid);
    if (LinkedFabricationPartTypes.ContainsKey(_documentGuid))
      LinkedFabricationPartTypes.Remove(_documentGuid);
  }

  /// <summary>
  ///   Xoa Cache cac Element Type cac loai
  /// </summary>
  /// <param name="document">document Revit</param>
  /// <param name="logger">logger</param>
  public static void ClearCache(Document document, ILogger logger)
  {
    // Building the cache resolves the document GUID, which can open a transaction. Failures from
    // that step and from Clear are caught and only logged as a warning, never rethrown.
    try
    {
      var repo = new ElementTypeRepositoryCache(document);
      repo.Clear();
    }
    catch (Exception ex)
    {
      logger.Warning(ex, Resources.ErrorPleaseTryAgainOrReportToDeveloper);
    }
  }

  /// <summary>
  ///   Xoa Cache cac Element Type cac loai
  /// </summary>
  /// <param name="cache">Repository Cache can xay lai</param>
  /// <param name="logger">logger</param>
  public static void ClearCache(ElementTypeRepositoryCache cache, ILogger logger)
  {
    // Same catch-and-log handling as the document overload, for a cache the caller already holds.
    try
    {
      cache.Clear();
    }
    catch (Exception ex)
    {
      logger.Warning(ex, Resources.ErrorPleaseTryAgainOrReportToDeveloper);
    }
  }

  public static void TryClearCacheFromChanges(Document doc, IList<string> transactionNames,
    ICollection<ElementId> deletedIds, ILogger logger)
  {
    // A null or empty list of transaction names returns at once and clears nothing.
    if (transactionNames == null || transactionNames.Count == 0) return;

    //chi can xay lai bang khi co thay doi
    //Neu co load hoac unload family hoac edit family type thi can xoa cache trong storage
    var cache = new ElementTypeRepositoryCache(doc);
    // IList.Contains uses default string equality, so a transaction name must match one of these
    // resource titles exactly, case included. Any single match clears every cached list for the
    // document, not only the kind the transaction touched.
    if (transactionNames.Contains(Resources.LoadFamilyTransactionTitle) ||
        transactionNames.Contains(Resources.UnloadFamilyTransctionTitle) ||
        transactionNames.Contains(Resources.ModifyTypeAttributesTransactionTitle) ||
        transactionNames.Contains(Resources.FabricationSettingTransactionTitle) ||
        transactionNames.Contains(Resources.LinkRevitProjectTransactionTitle) ||
        transactionNames.Contains(Resources.ReloadLinkRevitProjectTransactionTitle) ||
        transactionNames.Contains(Resources.UnloadLinkRevitProjectTransactionTitle) ||
        transactionNames.Contains(Resources.ReloadRevitLinkFromLinkTransctionTitle))
      ClearCache(cache, logger);
  }

  public IList<IElementType> GetMepTypes()
  {
    if (!MepTypes.ContainsKey(_documentGuid)) MepTypes.Add(_documentGuid, _repository.GetMepTypes());

    var types = MepTypes[_documentGuid];
    return types;
  }

  public void InitializeRepository(IActionProgressHandler progressHandler)
  {
    // A cached MepTypes entry is taken to mean the whole set is warm. If GetMepTypes alone ran
    // earlier, the other lists are not preloaded here and instead fill lazily on first use.
    if (MepTypes.ContainsKey(_documentGuid)) return;

    // The wrapped repository is initialized with the progress handler before any getter pulls data
    // from it.
    _repository.InitializeRepository(progressHandler);

    GetMepTypes();
    GetMepFamilies();
    GetMepCategories();
    GetTextElementFamilies();
    GetMepElementTypesExcludingFabrications();
    GetFabricationPartTypes();
    GetLinkedMepElementTypesExcludingFabrications();
    GetLinkedDocumentsFabricationPartTypes();
    GetAllFamilies();
  }

  public IList<TextElementFamilyTypeModel> GetTextElementFamilies()
  {
    if (!TextElementTypes.ContainsKey(_documentGuid))
      TextElementTypes.Add(_documentGuid, _repository.GetTextElementFamilies());

    var types = TextElementTypes[_documentGuid];
    return types;
  }

  public IList<ElementTypeModel> GetMepElementTypesExcludingFabrications()
  {
    if (!MepElementTypesExcludingFabrications.ContainsKey(_documentGuid))
      MepElementTypesExcludingFabrications.Add(_documentGuid,
        _repository.GetMepElementTypesExcludingFabrications());

    var types = MepElementTypesExcludingFabrications[_documentGuid];
    return types;
  }

  public IList<ElementTypeModel> GetLinkedMepElementTypesExcludingFabrications()
  {
    if (!LinkedMepElementTypesExcludingFabrications.ContainsKey(_documentGuid))
      LinkedMepElementTypesExcludingFabrications.Add(_documentGuid,
        _repository.GetLinkedMepElementTypesExcludingFabrications());

    var types = LinkedMepElementTypesExcludingFabrications[_documentGuid];
    return types;
  }

  public IList<ElementTypeModel> GetFabricationPartTypes()
  {
    if (!FabricationPartTypes.ContainsKey(_documentGuid))
      FabricationPartTypes.Add(_documentGuid, _repository.GetFabricationPartTypes());

    var types = FabricationPartTypes[_documentGuid];
    return types;
  }

  public IList<ElementTypeModel> GetLinkedDocumentsFabricationPartTypes()
  {
    if (!LinkedFabricationPartTypes.ContainsKey(_documentGuid))
      LinkedFabricationPartTypes.Add(_documentGuid, _repository.GetLinkedDocumentsFabricationPartTypes());

    var types = LinkedFabricationPartTypes[_documentGuid];
    return types;
  }

  /// <summary>
  /// Builds a new list on every call, with no caching of the merged result: non-fabrication types
  /// come first, then fabrication part types, each taken from its own cached entry. Example: 40
  /// cached types and 5 fabrication types give a fresh 45-item list.
  /// </summary>
  public IList<ElementTypeModel> GetMepElementTypes()
  {
    var types = GetMepElementTypesExcludingFabrications();
    var fabricationPartTypes = GetFabricationPartTypes();
    return types.Concat(fabricationPartTypes).ToList();
  }

  /// <summary>
  /// Same merge for types from linked documents; both parts are still stored under the host
  /// document's key.
  /// </summary>
  public IList<ElementTypeModel> GetLinkedMepElementTypes()
  {
    var types = GetLinkedMepElementTypesExcludingFabrications();
    var fabricationPartTypes = GetLinkedDocumentsFabricationPartTypes();
    return types.Concat(fabricationPartTypes).ToList();
  }
}
