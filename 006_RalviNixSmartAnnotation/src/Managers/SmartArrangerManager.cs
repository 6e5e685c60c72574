/*
 * Exports the annotations and elements selected in the active Revit view to a JSON file (and
 * optionally a DXF file), sends them to an arrangement web API, waits for the result, and applies
 * the returned tag positions, leaders and colour overrides in one transaction. The main path is
 * CorrectSelectedAnnotationTagsPosition, then GenerateDfxAndJsonFile (export and compression),
 * then SubmitArrangeRequest (online polling or offline test call), then
 * RegeneratingAnnotationTags. The steps share state set up by the constructor: the generated file
 * names, the HTTP client, the progress handler and its cancellation token, and the tag family
 * storage. The export also fills state that later steps read: the ignore set, the bounding-box
 * cache and the warning flag. Dispose releases the progress window and HTTP client and then
 * deletes the generated files if configuration allows it.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using Serilog;
using Newtonsoft.Json;
using RalviNix.Authentication.Controllers;
using RalviNix.Authentication.Model;
using RalviNix.Authentication.Infrastructure;
using RalviNix.Authentication.Services;
using RalviNix.SmartAnnotation.Controls;
using RalviNix.SmartAnnotation.Exceptions;
using RalviNix.SmartAnnotation.Export;
using RalviNix.SmartAnnotation.Filters;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility;
using RalviNix.SmartAnnotation.RevitJsonModels;
using RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels;
using RalviNix.SmartAnnotation.Views;
using Configuration = RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility.Configuration;

using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ConfigurationManager = System.Configuration.ConfigurationManager;
using ArrangeTag = RalviNix.SmartAnnotation.Controls.TagSymbol;
using TagSettingModel = RalviNix.SmartAnnotation.RevitJsonModels.TagSettingModel;
using ElementTypeModel = RalviNix.SmartAnnotation.RevitJsonModels.ElementTypeModel;
using UIApplication = Autodesk.Revit.UI.UIApplication;
using RalviNix.SmartAnnotation.Managers;
using RalviNix.SmartAnnotation;

namespace RalviNix.SmartAnnotation.Managers
{
    /// <summary>
    /// The main manager class, provides all the needed methods for running arrange process.
    /// </summary>
    public class SmartArrangerManager : IDisposable
    {
        #region Private Member Variables

        /// <summary>
        /// The document that is read during export and written when results are applied;
        /// transactions are opened on it here.
        /// </summary>
        private readonly Document _doc;
        /// <summary>
        /// The view that was active when the manager was built; crop extents, view directions,
        /// geometry options and rotations are all measured against it.
        /// </summary>
        private readonly View _activeView;
        private readonly UIDocument _uiDoc;
        /// <summary>
        /// Holds both the document's tag types (DocumentTagFamilySymbolList) and the tag settings
        /// chosen for arranging (SelectedTagsFamilySymbolList). Export appends to the chosen list,
        /// and GetTagSettingsBase64Str reads it afterwards.
        /// </summary>
        private readonly ArrangeTagStorage _tagFamilyStorage;
        private readonly TagSettingsTempFolderStorage _tagSettingTempFolderStorage;
        /// <summary>
        /// Folder and file names for the generated files; InitializeParameters sets them, and the
        /// file-based test factory overwrites them with existing files.
        /// </summary>
        private string _localFolderPath;
        private string _dxfFileName;
        private string _jsonFileName;
        /// <summary>
        /// Set from the submit response and included in SmartArrangerException so failures can be
        /// traced to a server request.
        /// </summary>
        private string _requestId;
        private bool _zipJsonFile;
        private bool _zipDxfFile;
        /// <summary>
        /// Set to true during export when any non-ignored tag gets bounding-box points;
        /// CorrectSelectedAnnotationTagsPosition sends a request only when it is true. Nothing in
        /// this class sets it back to false.
        /// </summary>
        private bool _isWarningOccurred;
        private string _apiUrl;
        private bool _deleteFilesAfterSendingToSl;
        private bool _generateDxfFile;
        private bool _exportGeometry;
        private readonly ReaderWriterLockSlim _lockSlim;
        /// <summary>
        /// May be null; every lookup uses ?. with ?? false, so null means no element is ignored.
        /// </summary>
        private HashSet<ElementId> _elementsToIgnore;
        /// <summary>
        /// Bounding-box cache keyed by GenerateHashForIndividualAnnotation. The first tag measured
        /// for a key is stored, and later tags with the same key reuse its box, shifted to their
        /// own location.
        /// </summary>
        private Dictionary<string, ElementJsonModel> _lastTagsPropertiesComparedJsonString;
        /// <summary>
        /// Counts CRASHED states seen while polling, across all checks of this instance; when it
        /// reaches _retryCountLimit (30) the poll aborts with an exception.
        /// </summary>
        private int _retryCount;
        private const int _retryCountLimit = 30;
        
        // Add common HttpClient instance
        private HttpClient _httpClient;
        /// <summary>
        /// Either supplied by the caller or created by CreateActionProgress. It must be non-null
        /// before the export or the online submission runs, because both read its properties and
        /// its CancellationToken.
        /// </summary>
        private IActionProgressHandler _actionProgress;
        
        // Authentication properties
        private string _userId;
        private string _username;
        /// <summary>
        /// Supplies the authentication token read in AddCommonRequestParameters.
        /// </summary>
        private readonly AccountController _accountController;

        /// <summary>
        /// Exported DXF file name, full file path.
        /// </summary>
        public string DfxFileName => Path.Combine(_localFolderPath, _dxfFileName);

        /// <summary>
        /// Exported json file name, full file path.
        /// </summary>
        public string JsonFileName => Path.Combine(_localFolderPath, _jsonFileName);

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor of the SmartArrangerManager.
        /// </summary>
        /// <param name="document">The Document instance.</param>
        /// <param name="uiApplication">The UiApplication instance.</param>
        /// <param name="actionProgress">The optional ActionProgressHandler instance.</param>
        public SmartArrangerManager(Document document, UIApplication uiApplication, IActionProgressHandler actionProgress = null)
        {
            // Captures the document, its active view and the active UI document once, so every
            // later step works on the same view even if the user switches views.
            _doc = document;
            _activeView = document.ActiveView;
            _uiDoc = uiApplication.ActiveUIDocument;
            _tagFamilyStorage = new ArrangeTagStorage(_doc, null);
            _tagSettingTempFolderStorage = new TagSettingsTempFolderStorage(_doc);
            _actionProgress = actionProgress;
            _lastTagsPropertiesComparedJsonString = new Dictionary<string, ElementJsonModel>();
            _lockSlim = new ReaderWriterLockSlim();
            // A null login id or user name becomes an empty string, so the later StringContent
            // form fields always get a value.
            _userId = uiApplication.Application.LoginUserId ?? string.Empty;
            _username = uiApplication.Application.Username ?? string.Empty;
            // The controller is built with the real Revit login id; the test factories later
            // replace _userId but not this controller.
            _accountController = new AccountController(Constants.PulginName, _userId,_username );
            // Reads configuration flags and creates the random file names before any export;
            // InitializeHttpClient only needs the timeout setting.
            InitializeParameters();
            InitializeHttpClient();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a manager instance for tests that keeps the generated files.
        /// </summary>
        /// <param name="document">Document instance.</param>
        /// <param name="uiApplication">UiApplication instance.</param>
        /// <param name="actionProgress">Optional action progress handler instance.</param>
        public static SmartArrangerManager InstanceManagerForTest(Document document, UIApplication uiApplication, IActionProgressHandler actionProgress)
        {
            // The object initializer runs after the constructor, so these values replace the
            // config-driven delete flag and the Revit login id. Generated files therefore stay on
            // disk after Dispose.
            var manager = new SmartArrangerManager(document, uiApplication, actionProgress)
            {
                _deleteFilesAfterSendingToSl = false,
                _userId = Constants.TestUserId
            };
            return manager;
        }

        /// <summary>
        /// This method sends old json and dxf file to the server for test proposes.
        /// So it doesn't call ExportFiles method after selecting annotations.
        /// </summary>
        /// <param name="document">Document instance.</param>
        /// <param name="uiApplication">UiApplication instance.</param>
        /// <param name="dxfFile">Dxf file path.</param>
        /// <param name="jsonFile">Json file path.</param>
        /// <param name="directory">Directory path include json and dxf file.</param>
        /// <param name="loginUserId">Login user id.</param>
        /// <param name="username">Username.</param>
        public static SmartArrangerManager InstanceManagerForTest(Document document, UIApplication uiApplication, string dxfFile, string jsonFile, string directory, string loginUserId, string username)
        {
            // Points the manager at existing files instead of the random names from
            // InitializeParameters, so SubmitArrangeRequest can send them without running the
            // export.
            var manager = new SmartArrangerManager(document, uiApplication)
            {
                _dxfFileName = dxfFile,
                _jsonFileName = jsonFile,
                _localFolderPath = directory,
                _deleteFilesAfterSendingToSl = false,
                _userId = loginUserId,
                _username = username
            };
            return manager;
        }

        /// <summary>
        /// It regenerates position of annotation tags except indicated tags for ignoring. 
        /// </summary>
        /// <param name="selectedElements">Selected annotation tags.</param>
        /// <param name="elementsToIgnore">Indicated annotations for ignoring.</param>
        public Result CorrectSelectedAnnotationTagsPosition(HashSet<ElementId> selectedElements = null, HashSet<ElementId> elementsToIgnore = null)
        {
            // With no caller-supplied set, the current UI selection is used or the user is asked
            // to pick. A cancelled pick returns null, and GenerateDfxAndJsonFile turns that into
            // NoAnnotationException.
            if (selectedElements == null)
            {
                Selection selectedUiElements = _uiDoc.Selection;
                selectedElements = SelectElements(selectedUiElements);
            }

            // The progress handler has to exist before export, because GetElementsBase64Str sets
            // step counts on it and checks its cancellation token.
            CreateActionProgress();
            GenerateDfxAndJsonFile(selectedElements, elementsToIgnore);
            // When no non-ignored tag got bounding-box points, nothing is sent to the server and
            // the command still reports success.
            if (!_isWarningOccurred) return Result.Succeeded;

            // Gets the server layout (online or offline mode); a null or failed result makes
            // RegeneratingAnnotationTags throw.
            RegeneratedTagsResult resultFromServer = SubmitArrangeRequest();
            RegeneratingAnnotationTags(resultFromServer);
            return Result.Succeeded;
        }

        /// <summary>
        /// Generates json file from model annotations and geometries.
        /// If ExportGeometry key in setting file is true then it will generate dxf file also.
        /// Generated dxf and json files will placed to the work directory.
        /// </summary>
        public void GenerateDfxAndJsonFile(HashSet<ElementId> selectedElements = null, HashSet<ElementId> elementsToIgnore = null)
        {
            // A null or empty selection, including a cancelled pick, stops the run before any file
            // is written.
            if (selectedElements == null || selectedElements.Count == 0)
            {
                throw new NoAnnotationException();
            }

            // Upper bound from configuration; for example, with a limit of 500, a selection of 600
            // ids throws MaxElementExceedException(500, 600).
            int maxElements = Configuration.GetConfig<int>(Configuration.ConfigKey.MaxElements);
            if (selectedElements.Count > maxElements)
            {
                throw new MaxElementExceedException(maxElements, selectedElements.Count);
            }

            // GetElementsBase64Str reads the element ids from the UI selection rather than from a
            // parameter, so the selection is set to the requested ids first.
            Selection selectedUiElements = _uiDoc.Selection;
            // Stored before export so SetCommonProperties and the warning check can mark ignored
            // elements; RegeneratingAnnotationTags reuses it later.
            _elementsToIgnore = elementsToIgnore;
            selectedUiElements.SetElementIds(selectedElements);
            ExportJsonFileAsync();
            // The selection is set to the same ids again before the DXF export, which receives the
            // UI document.
            selectedUiElements.SetElementIds(selectedElements);
            ExportDfxFile();
            // Compression runs after both files exist; SubmitNewRequest and ExecuteInOfflineMode
            // append the zip extension using the same flags.
            CompressFiles();
        }

        /// <summary>
        /// This method sends a request to the api for arranging annotations.
        /// </summary>
        public RegeneratedTagsResult SubmitArrangeRequest()
        {
            // Reads the add-in's own config file next to the executing assembly; the offline-mode
            // value must parse as a boolean or bool.Parse throws.
            System.Configuration.Configuration appConfig = ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location);
            bool runTestCaseMode = bool.Parse(appConfig.AppSettings.Settings[Configuration.OfflineTestMode].Value);
            RegeneratedTagsResult result = null;
            if (!runTestCaseMode)
            {
                result = ExecuteInOnlineMode();
            }
            else
            {
                result = ExecuteInOfflineMode();
            }
            return result;
        }

        /// <summary>
        /// Get selected elements from user.
        /// </summary>
        /// <param name="selection">Selection instance of UIDocument.</param>
        private HashSet<ElementId> SelectElements(Selection selection)
        {
            try
            {
                // The same filter validates both picked and preselected elements.
                var validElementFilter = new ValidElementFilter(_doc, true);
                ICollection<ElementId> selectedElementIds = selection.GetElementIds();
                // Only an empty selection triggers the interactive pick. A preselection in which
                // no element passes the filter gives an empty set, not a prompt.
                if (!selectedElementIds.Any())
                {
                    IList<Reference> pickedReference = selection.PickObjects(ObjectType.Element, validElementFilter, Constants.ElementSelectionPromptMessage);
                    // PickObjects blocks until the user finishes or cancels; the picked references
                    // become a set of ids.
                    return new HashSet<ElementId>(pickedReference.Select(q => q.ElementId));
                }
                else
                {
                    // Keeps only the preselected ids whose elements the filter allows.
                    IEnumerable<ElementId> validSelectedElements =
                        selectedElementIds.Where(selectedElementId => validElementFilter.AllowElement(_doc.GetElement(selectedElementId)));
                    return new HashSet<ElementId>(validSelectedElements);
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }
        }

        private void InitializeParameters()
        {
            // One random name is the shared stem, so the DXF and JSON files of a run pair up and
            // do not collide with other runs in the temp folder.
            string processId = Path.GetRandomFileName();
            _localFolderPath = Constants.TempFolderPath;
            _dxfFileName = processId + Constants.DxfFileExtensionFor3DGeometry;
            _jsonFileName = processId + Constants.JsonFileExtension;
            // All flags are read once per instance, so configuration changes take effect only for
            // managers created afterwards.
            _deleteFilesAfterSendingToSl = Configuration.GetConfig<bool>(Configuration.ConfigKey.DeleteFilesAfterSending);
            _zipDxfFile = Configuration.GetConfig<bool>(Configuration.ConfigKey.ZipDxfFile);
            _zipJsonFile = Configuration.GetConfig<bool>(Configuration.ConfigKey.ZipJsonFile);
            _apiUrl = Configuration.GetConfig(Configuration.ConfigKey.ApiUrl);
            _generateDxfFile = Configuration.GetConfig<bool>(Configuration.ConfigKey.GenerateDxfFile);
            _exportGeometry = Configuration.GetConfig<bool>(Configuration.ConfigKey.ExportGeometry);
        }

        private void InitializeHttpClient()
        {
            _httpClient = new HttpClient();
            // The client timeout in seconds comes from configuration, with a default of 3600 from
            // GetMaxTimeOut; it bounds every submit, status, cancel and test call.
            _httpClient.Timeout = TimeSpan.FromSeconds(GetMaxTimeOut());
        }

        private void CreateActionProgress()
        {
            // Creates a progress window only when the caller supplied no handler.
            if (_actionProgress == null) _actionProgress = new ProgressbarWindow(false);
        }

        private void ExportDfxFile()
        {
            // With GenerateDxfFile off, no DXF is written, and the request builders also leave out
            // the DXF entry.
            if (!_generateDxfFile) return;

            Log.Information($"#Start generating dxf file.");
            _actionProgress.ActionTitle = Properties.Resources.ProcessGeometryMessage;

            var exportDxfData = new ExportDXFData();
            bool successCreateStreamFile = exportDxfData.Export(_doc, _uiDoc, _localFolderPath, _dxfFileName);
            // A failed DXF export stops the run with an exception before compression or
            // submission.
            if (!successCreateStreamFile) throw new Exception(Constants.ExportDXFGeometryErrorMessage);
        }

        private void ExportJsonFileAsync()
        {
            Log.Information("#Start generating json file.");
            // Builds the whole export model, including the transaction that is rolled back inside
            // GetElementsBase64Str.
            JsonModel jsonModel = GetElementsBase64Str(_doc);
            // Reference loops are skipped and null members are left out of the JSON, so unset
            // optional properties such as Geometry or Connectors do not appear.
            var settings = new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore, NullValueHandling = NullValueHandling.Ignore };
            string elementsBase64Str = JsonConvert.SerializeObject(jsonModel, settings);
            WriteContentJsonFile(elementsBase64Str, _jsonFileName);
        }

        private void WriteContentJsonFile(string contentFile, string nameFile)
        {
            // A blank file name throws instead of writing into the folder path itself.
            if (string.IsNullOrWhiteSpace(nameFile))
                throw new Exception(Constants.EmptyFileNameMessage);
            string jsonFile = Path.Combine(_localFolderPath, nameFile);
            // Creates the work folder on first use.
            if (!Directory.Exists(Path.GetDirectoryName(jsonFile)))
                Directory.CreateDirectory(Path.GetDirectoryName(jsonFile));
            // StreamWriter replaces any existing file with the same name.
            using (var outputFile = new StreamWriter(jsonFile))
            {
                outputFile.WriteLine(contentFile);
            }
        }

        private JsonModel GetElementsBase64Str(Document doc)
        {
            // The element set is whatever the UI selection holds at this moment, which
            // GenerateDfxAndJsonFile set just before.
            ICollection<ElementId> selectedIds = _uiDoc.Selection.GetElementIds();
            var selectedElements = new List<Element>();
            foreach (ElementId id in selectedIds)
            {
                selectedElements.Add(doc.GetElement(id));
            }

            // Each element is counted once per pass, so 10 selected elements give 20 progress
            // steps.
            _actionProgress.TotalStepCount = selectedElements.Count * 2;
            _actionProgress.ActionTitle = Properties.Resources.GetElementsPropertiesMessage;
            _actionProgress.IsIndeterminate = false;
            // View-level data (crop regions, directions, scale, mask families and template flags)
            // is computed once and shared by all elements.
            var jsonModel = new JsonModel()
            {
                LoginUserId = _userId,
                AnnotationCrop = GetAnnotationCropModel(_activeView),
                ViewCrop = GetViewCropModel(_activeView),
                ViewDirections = GetViewDirectionsModel(_activeView),
                ViewScale = _activeView.Scale,
                MaskFamilyTypes = GetMaskFamilyTypesList(),
                ElementTypesToIgnore = new List<ElementTypeModel>(),
                ArrangeTemplate = GetArrangeTemplateSettingModel()
            };

            // First pass: builds each element's model keyed by its integer id. Non-tag elements
            // get their bounding box here; tags wait for the second pass.
            var elementsJson = new Dictionary<int, ElementJsonModel>();
            foreach (Element element in selectedElements)
            {
                ElementJsonModel elementJson = GetElementJsonModel(element);
                if (!(element is IndependentTag))
                {
                    SetBoundingBoxPoints(element, elementJson);
                }

                elementsJson.Add(element.Id.IntegerValue, elementJson);
                _actionProgress.IncrementProgress();
                // Throws OperationCanceledException after each element if the user cancelled,
                // abandoning the export.
                _actionProgress.CancellationToken.Token.ThrowIfCancellationRequested();
            }

            // Second pass runs in a transaction that is always rolled back, because
            // SetTagIsHorizontalOrVertical changes leader end conditions to read leader points and
            // those edits must not stay in the model.
            using (var transaction = new Transaction(_doc, Constants.RollBackTransactionMessage))
            {
                _ = transaction.Start(Constants.RollBackTransactionMessage);
                foreach (Element element in selectedElements)
                {
                    // Reuses the model from the first pass; ids are unique in the selection, so
                    // the lookup cannot miss.
                    ElementJsonModel elementJsonModel = elementsJson[element.Id.IntegerValue];
                    if (element is IndependentTag independentTag)
                    {
                        SetTagIsHorizontalOrVertical(independentTag, elementJsonModel);
                        // Tag boxes are measured here, after leader data is set. The cache key
                        // uses TypeId, TagOrientation and TagText, which the first pass already
                        // filled.
                        SetBoundingBoxPoints(element, elementJsonModel);
                        // Registers the tag's type in the selected tag settings when it is
                        // missing, so GetTagSettingsBase64Str later reports it.
                        ApplyMechanicalTagFamilyChangedForTag(independentTag);
                        // Any non-ignored tag with a non-empty box enables the server request.
                        if (!(_elementsToIgnore?.Contains(independentTag.Id) ?? false)
                        && elementJsonModel.BoundingBoxPoints != null
                        && elementJsonModel.BoundingBoxPoints.Any())
                            _isWarningOccurred = true;
                    }

                    SetInsulationThicknessProperty(element, elementJsonModel);
                    // Dimensions and text notes go into their own lists. Other elements, tags
                    // included, are sent only when they have a family name and a non-empty
                    // bounding box.
                    if (element is Dimension dimension)
                    {
                        DimensionJsonModel dimensionJsonModel = GetDimensionPointOnlyJsonModel(dimension, elementJsonModel);
                        jsonModel.Dimensions.Add(dimensionJsonModel);
                    }
                    else if (element is TextNote textNote)
                    {
                        TextNoteJsonModel textNoteJsonModel = GetTextNotePointOnlyJsonModel(textNote, elementJsonModel);
                        jsonModel.TextNotes.Add(textNoteJsonModel);
                    }
                    else if (!string.IsNullOrEmpty(elementJsonModel.FamilyName) && elementJsonModel.BoundingBoxPoints != null
                    && elementJsonModel.BoundingBoxPoints.Any())
                    {
                        jsonModel.Elements.Add(elementJsonModel);
                    }
                    _actionProgress.IncrementProgress();
                    _actionProgress.CancellationToken.Token.ThrowIfCancellationRequested();
                }
                // Discards every change made in this pass, including the temporary leader edits.
                transaction.RollBack();
            }

            // Tag settings are read after both passes because the second pass can add entries to
            // SelectedTagsFamilySymbolList.
            jsonModel.TagSettings = GetTagSettingsBase64Str();
            return jsonModel;
        }

        private void ApplyMechanicalTagFamilyChangedForTag(IndependentTag tag)
        {
            // Tag settings are matched by the tag's type id.
            int tagTypeId = tag.GetTypeId().IntegerValue;

            // Does nothing when the type is already among the selected settings, so each type is
            // added at most once.
            if (_tagFamilyStorage.SelectedTagsFamilySymbolList.Any(t => t.TagPosition.TagId == tagTypeId)) return;

            TagSymbolInfo familyPair = _tagFamilyStorage.DocumentTagFamilySymbolList.FirstOrDefault(t => t.TagId == tagTypeId);
            // Types unknown to the document tag list are skipped.
            if (familyPair == null) return;

            // Finds the element category paired with this tag's category in the mechanical list;
            // when none matches, ElementCategoryId becomes 0.
            BuiltInCategory? elementCategory = Repositories.ElementTypeRepository.MechanicalElementsList
                .FirstOrDefault(m => (int)m.TagCategory == tag.Category.Id.IntegerValue)
                ?.ElementCategory;
            var tagPosition = new TagPosition
            {
                TagId = tagTypeId,
                ElementCategoryId = elementCategory != null ? (int)elementCategory.Value : 0,
                HelperPointId = Constants.HelperPointDefaultId,
                DirectionFilter = ElementDirection.Normal
            };
            // Adds a setting with the default helper point and the Normal direction filter, so the
            // server gets a setting for every tag type it sees.
            var symbol = new ArrangeTag(familyPair.TagSymbol, tagPosition);
            _tagFamilyStorage.SelectedTagsFamilySymbolList.Add(symbol);
        }

        /// <summary>
        /// Without a template every flag takes its default (false, false and Constants.N_A for the
        /// active frames).
        /// </summary>
        private CropRegionSettingModel GetArrangeTemplateSettingModel()
        {
            ArrangeTemplateModel arrangeTemplateModel = GetArrangeTemplateModel();
            return new CropRegionSettingModel
            {
                CropAnnotate90DegreeLeaderAngle = arrangeTemplateModel?.Keywords.CropAnnotate90DegreeLeaderAngle ?? false,
                CropAnnotationActiveFrames = arrangeTemplateModel?.Keywords.CropAnnotationActiveFrames ?? Constants.N_A,
                LargeAnnotationInCropRegion = arrangeTemplateModel?.Keywords.LargeAnnotationInCropRegion ?? false
            };
        }

        private ArrangeTemplateModel GetArrangeTemplateModel()
        {
            var doc = new TagSettingsTempFolderStorage(_doc);
            ProjectSettings projectSettings = doc.GetProjectSettings();
            // Returns null when no project settings exist or they name no template.
            if (projectSettings?.ArrangeTemplateId == null) return null;
            int arrangeTemplateModelId = projectSettings.ArrangeTemplateId.Value;
            // The stored id is used directly as the key into the template table.
            return ArrangeTemplateConstants.ArrangeTemplates[arrangeTemplateModelId];
        }

        private TextNoteJsonModel GetTextNotePointOnlyJsonModel(TextNote textNote, ElementJsonModel elementJsonModel)
        {
            // The constructor takes the shared element data; only text and base direction are
            // added.
            var model = new TextNoteJsonModel(elementJsonModel)
            {
                Text = textNote.Text,
                Direction = ModelConverters.ToModel(textNote.BaseDirection)
            };
            return model;
        }

        private DimensionJsonModel GetDimensionPointOnlyJsonModel(Dimension dimension, ElementJsonModel elementJsonModel)
        {
            try
            {
                // Collects the dimension's text parts, shape and origin; any API failure is logged
                // and null is returned, and the caller adds that null to the Dimensions list.
                var dimensionJsonModel = new DimensionJsonModel(elementJsonModel)
                {
                    Text = dimension.ValueString,
                    TextPosition = GetTextPositionOfDimension(dimension)?.ToModel(),
                    TextAbove = dimension.Above,
                    TextBelow = dimension.Below,
                    TextPrefix = dimension.Prefix,
                    TextSuffix = dimension.Suffix,
                    DimensionShape = dimension.DimensionShape.ToString(),
                    Origin = dimension.Origin.ToModel()
                };
                // Line direction and origin are written only for straight dimension curves; other
                // curve kinds leave these fields unset.
                if (dimension.Curve is Line line)
                {
                    dimensionJsonModel.LineDirection = line.Direction.ToModel();
                    dimensionJsonModel.LineOrigin = line.Origin.ToModel();
                }

                return dimensionJsonModel;
            }
            catch (Exception e)
            {
                Log.Logger.Error(e, "An error occured while getting dimension properties.");
                return null;
            }
        }

        private XYZ GetTextPositionOfDimension(Dimension dimension)
        {
            try
            {
                // TextPosition can throw for some dimensions, so the error is logged here and null
                // is returned, which leaves the model's TextPosition null through ?.ToModel().
                return dimension?.TextPosition;
            }
            catch (Exception e)
            {
                Log.Logger.Error(e, "Get text position of dimension is failed");
                return null;
            }
        }

        private void ApplyMechanicalTagFamilyChangedTagText(Element element)
        {
            // Acts only on tags that are not ignored.
            if (!(element is IndependentTag tag)) return;
            if (_elementsToIgnore?.Contains(tag.Id) ?? false) return;

            // Looks up the selected setting for this tag type; when none exists, the orientation
            // is left as it is.
            TagSymbol symbol = _tagFamilyStorage.SelectedTagsFamilySymbolList.FirstOrDefault(t => t.TagId == tag.GetTypeId().IntegerValue);
            if (symbol == null) return;

            // Only explicit Horizontal or Vertical settings change the orientation; any other
            // setting leaves it untouched. The change edits the model, so an open transaction is
            // required.
            if (symbol.TagPosition.TagRotation == TagRotationSetting.Horizontal)
                tag.TagOrientation = TagOrientation.Horizontal;
            else if (symbol.TagPosition.TagRotation == TagRotationSetting.Vertical)
                tag.TagOrientation = TagOrientation.Vertical;
        }

        private void SetTagIsHorizontalOrVertical(IndependentTag tag, ElementJsonModel elementJsonModel)
        {
            // Tags without a leader keep TagHasLeader unset and get no leader points.
            if (tag == null) return;
            if (!tag.HasLeader) return;
            elementJsonModel.TagHasLeader = true;
            // Free leaders expose their end and elbow directly.
            if (tag.LeaderEndCondition == LeaderEndCondition.Free)
            {
                elementJsonModel.TagLeaderEnd = tag.LeaderEnd.ToModel();
                elementJsonModel.TagLeaderElbow = tag.GetLeaderElbow().ToModel();
            }
            else if (tag.LeaderEndCondition == LeaderEndCondition.Attached)
            {
                // An attached leader is switched to free only to read its end and elbow, then
                // switched back; this edits the document, so it runs inside the rolled-back
                // transaction.
                tag.LeaderEndCondition = LeaderEndCondition.Free;
                elementJsonModel.TagLeaderEnd = tag.LeaderEnd.ToModel();
                elementJsonModel.TagLeaderElbow = tag.GetLeaderElbow().ToModel();
                tag.LeaderEndCondition = LeaderEndCondition.Attached;
            }
        }

        private GeometryElement GetRawGeometry(Element element)
        {
            // Geometry is taken as it appears in the active view.
            return element.get_Geometry(new Options
            {
                View = _activeView
            });
        }

        private ElementJsonModel GetElementJsonModel(Element element)
        {
            // Steps run in this order and later ones can overwrite LocationPoint:
            // SetCommonRevitModel and SetLocationPoint set it for line-based elements, and
            // SetTagRevitProperties replaces it with the tag head for tags.
            var elementJsonModel = new ElementJsonModel();
            SetCommonProperties(element, elementJsonModel);
            SetCommonRevitModel(element, elementJsonModel);
            SetLocationPoint(element, elementJsonModel);
            SetRevitConnectors(element, elementJsonModel);
            SetLineWeight(element, elementJsonModel);
            SetGeometry(element, elementJsonModel);
            if (element is IndependentTag tag)
            {
                SetTagRevitProperties(tag, elementJsonModel);
            }
            return elementJsonModel;
        }

        private void SetLocationPoint(Element element, ElementJsonModel elementJsonModel)
        {
            // Only straight location curves give a point here; arcs and splines leave
            // LocationPoint as SetCommonRevitModel left it.
            if (element.Location is LocationCurve locationCurve)
            {
                if (locationCurve.Curve is Line line)
                {
                    XYZ originLocation = line.Origin;
                    elementJsonModel.LocationPoint = new LocationPointModel(originLocation.X, originLocation.Y,
                        originLocation.Z)
                    {
                        Rotation = GetRotation(line)
                    };
                }
            }
            else if (element is FabricationPart fabricationPart)
            {
                // Fabrication parts use their origin, and their rotation is reported as 0.
                XYZ originLocation = fabricationPart.Origin;
                elementJsonModel.LocationPoint = new LocationPointModel(originLocation.X, originLocation.Y,
                    originLocation.Z)
                {
                    Rotation = 0
                };
            }
        }

        private void SetGeometry(Element element, ElementJsonModel elementJsonModel)
        {
            if (element == null) return;
            // With ExportGeometry off, Geometry stays null and is left out of the JSON.
            if (!_exportGeometry) return;
            // Geometry is created before the null-geometry check, so an element with no view
            // geometry still gets an empty model.
            elementJsonModel.Geometry = new GeometryModel();
            GeometryElement rawGeometry = GetRawGeometry(element);
            if (rawGeometry == null) return;
            // Top-level curves and solid edges are recorded directly, and instances are expanded
            // one level; other geometry kinds are ignored.
            foreach (GeometryObject geometryObject in rawGeometry)
            {
                if (geometryObject is Curve curve)
                {
                    AddLinesAndSpline(elementJsonModel, curve);
                }
                else if (geometryObject is Solid solid)
                {
                    GetSolidVertices(elementJsonModel, solid);
                }
                else if (geometryObject is GeometryInstance geometryInstance)
                {
                    GetGeometryInstance(elementJsonModel, geometryInstance);
                }
            }
            if (element.Location is LocationCurve locationCurve)
            {
                // A spline location curve is sent as a spline in addition to whatever the view
                // geometry held.
                if (locationCurve.Curve is HermiteSpline herSpline)
                {
                    elementJsonModel.Geometry.Splines.Add(GetSpline(herSpline));
                }
            }
        }

        private void GetGeometryInstance(ElementJsonModel elementJsonModel, GeometryInstance geometryInstance)
        {
            // Instance geometry is already transformed into model coordinates; only curves and
            // solids are read, and nested instances are skipped.
            GeometryElement instanceGeometry = geometryInstance.GetInstanceGeometry();
            foreach (GeometryObject geometryObject in instanceGeometry)
            {
                if (geometryObject is Curve curve)
                {
                    AddLinesAndSpline(elementJsonModel, curve);
                }
                else if (geometryObject is Solid solid)
                {
                    GetSolidVertices(elementJsonModel, solid);
                }
            }
        }

        private void AddLinesAndSpline(ElementJsonModel elementJsonModel, Curve curve)
        {
            if (curve == null) return;
            // Lines are sent as tessellated points, bound arcs as arc models and Hermite splines
            // as NURBS data. Unbound arcs (full circles) and other curve kinds are dropped.
            if (curve is Line)
            {
                elementJsonModel.Geometry.Lines.Add(GetLineModel((Line)curve));
            }
            else if (curve is Arc && curve.IsBound)
            {
                elementJsonModel.Geometry.Arcs.Add(GetArcModel((Arc)curve));
            }
            else if(curve is HermiteSpline herSpline)
            {
                elementJsonModel.Geometry.Splines.Add(GetSpline(herSpline));
            }
        }

        private SplineModel GetSpline(HermiteSpline hermiteSpline)
        {
            // Converts the Hermite spline to a NURBS so control points, knots and degree can be
            // sent.
            var nurbSpline = NurbSpline.Create(hermiteSpline);
            var spline = new SplineModel()
            {
                ControlPoints = nurbSpline?.CtrlPoints.Select(ModelConverters.ToModel).ToList(),
                Knots = new List<double>(),
                Degree = nurbSpline?.Degree ?? 0
            };
            // Copies the knot values into the model's list one by one.
            foreach (double knot in nurbSpline.Knots)
            {
                spline.Knots.Add(knot);
            }

            return spline;
        }

        private void GetSolidVertices(ElementJsonModel elementJsonModel, Solid solid)
        {
            if (solid == null) return;
            // Solids are reduced to their edges, each turned into a curve and handled like any
            // other curve.
            foreach (var item in solid.Edges)
            {
                if (item is Edge edge)
                {
                    Curve curve = edge.AsCurve();
                    AddLinesAndSpline(elementJsonModel, curve);
                }
            }
        }

        private static ArcModel GetArcModel(Arc arc)
        {
            // Arcs are sampled at normalized parameters 0, 0.5 and 1, giving the start, midpoint
            // and end.
            var arcModel = new ArcModel
            {
                Radius = arc.Radius,
                Length = arc.Length,
                Center = ModelConverters.ToModel(arc.Center),
                Points = new List<XYZModel>
                {
                    ModelConverters.ToModel(arc.Evaluate(0, true)),
                    ModelConverters.ToModel(arc.Evaluate(0.5, true)),
                    ModelConverters.ToModel(arc.Evaluate(1, true)),
                }
            };
            return arcModel;
        }

        private void SetLineWeight(Element element, ElementJsonModel elementJsonModel)
        {
            // Every element is reported with the same line weight of 0.5.
            elementJsonModel.LineWeight = 0.5;
        }

        private void SetCommonRevitModel(Element element, ElementJsonModel elementJsonModel)
        {
            // Lines is always set, left empty for elements without a straight location curve.
            elementJsonModel.Lines = new List<LineModel>();
            Curve curve = (element.Location as LocationCurve)?.Curve;
            if (!(curve is Line line)) return;
            elementJsonModel.Lines.Add(GetLineModel(line));
            elementJsonModel.LocationPoint = new LocationPointModel(line.Origin.X, line.Origin.Y, line.Origin.Z);
            elementJsonModel.LocationPoint.Rotation = GetRotation(line);
        }

        private double GetRotation(Line line)
        {
            XYZ originalClearDirection = line.Direction;
            // In floor plans the direction is first mapped through the inverse of the project
            // location's total transform.
            bool isActiveViewPlan = IsActiveViewPlan(_doc.ActiveView);
            if (isActiveViewPlan)
            {
                Transform total = _doc.ActiveProjectLocation.GetTotalTransform().Inverse;
                originalClearDirection = total.OfVector(originalClearDirection);
            }

            // Angle from the line direction to the view's right direction, measured about the view
            // direction. A line along the view's right direction gives 0.
            double angle = originalClearDirection.AngleOnPlaneTo(_activeView.RightDirection, _activeView.ViewDirection);
            return angle;
        }

        private bool IsActiveViewPlan(View activeView)
        {
            // A view counts as a plan only when its view-type parameter equals FloorPlan; other
            // plan-like views are measured without the location transform.
            Parameter param = activeView.get_Parameter(BuiltInParameter.VIEW_TYPE);
            return param != null && param.HasValue && param.AsInteger() == (int)ViewType.FloorPlan;
        }

        private void SetRevitConnectors(Element element, ElementJsonModel elementJsonModel)
        {
            try
            {
                List<Connector> physicalConnectors = Elements.GetPhysicalConnectors(element);
                // Connectors are ordered by id, and those with no references to other elements are
                // dropped. If reading them fails, a warning is logged and Connectors stays unset.
                elementJsonModel.Connectors = physicalConnectors.OrderBy(c => c.Id).Select(c => GetConnectorModel(c, element)).Where(n => n.AllRefs.Any()).ToList();
            }
            catch (Exception e)
            {
                Log.Warning(e, Properties.Resources.InvalidConvertException, element.Id.IntegerValue);
            }
        }

        private ConnectorModel GetConnectorModel(Connector connector, Element element)
        {
            var connectorModel = new ConnectorModel
            {
                Origin = ModelConverters.ToModel(connector.Origin),
                AllRefs = new List<string>()
            };
            foreach (Connector refConnector in connector.AllRefs)
            {
                // Connector types that Elements.IsValidConnectorType rejects are not recorded.
                if (!Elements.IsValidConnectorType(refConnector.ConnectorType))
                {
                    continue;
                }
                // References back to the element itself are skipped, so only neighbouring elements
                // are listed by their integer id as a string.
                if (refConnector.Owner.Id == element.Id)
                {
                    continue;
                }
                connectorModel.AllRefs.Add(refConnector.Owner.Id.IntegerValue.ToString());
            }

            return connectorModel;
        }

        private void SetTagRevitProperties(IndependentTag tag, ElementJsonModel elementJsonModel)
        {
            // Sends tag text, parent id and the type's rotate-with-component flag; the location
            // becomes the tag head position.
            elementJsonModel.TagText = Tag.GetTagText(tag);
            elementJsonModel.ParentId = GetParentIdOfTag(tag)?.ToString();
            TagSymbolInfo domTak = _tagFamilyStorage.DocumentTagFamilySymbolList.FirstOrDefault(t => t.TagId == tag.GetTypeId().IntegerValue);
            elementJsonModel.TagRotateWithComponent = domTak?.RotateWithComponent ?? false;
            elementJsonModel.LocationPoint = new LocationPointModel(tag.TagHeadPosition.X, tag.TagHeadPosition.Y, tag.TagHeadPosition.Z);

            // Tags whose type rotates with the component are reported as horizontal with rotation
            // 0; other tags report 0 for horizontal and π/2 for vertical.
            if (elementJsonModel.TagRotateWithComponent == true)
            {
                elementJsonModel.LocationPoint.Rotation = 0;
                elementJsonModel.TagOrientation = TagOrientation.Horizontal.ToString();
            }
            else
            {
                elementJsonModel.LocationPoint.Rotation = tag.TagOrientation == TagOrientation.Horizontal ? 0 : Math.PI / 2;
                elementJsonModel.TagOrientation = tag.TagOrientation.ToString();
            }
        }

        private int? GetParentIdOfTag(IndependentTag tag)
        {
            // Returns null when the tag has no host element id.
            if (tag.TaggedElementId?.HostElementId == null) return null;
            ElementId taggedId = tag.TaggedElementId.HostElementId;
            Element taggedElement = _doc.GetElement(taggedId);
            // Tags placed on insulation or lining report the host duct or pipe id instead, so the
            // parent is the element the layer covers.
            if (taggedElement is DuctInsulation ductInsulation)
            {
                return ductInsulation.HostElementId?.IntegerValue;
            }

            if (taggedElement is PipeInsulation pipeInsulation)
            {
                return pipeInsulation.HostElementId?.IntegerValue;
            }

            if (taggedElement is DuctLining ductLining)
            {
                return ductLining.HostElementId?.IntegerValue;
            }

            return taggedId.IntegerValue;
        }

        /// <summary>
        /// Keeps the largest insulation and lining thickness found; for example, layers of 0.05 and
        /// 0.08 give 0.08.
        /// </summary>
        private void SetInsulationThicknessProperty(Element element, ElementJsonModel elementJsonModel)
        {
            try
            {
                ICollection<ElementId> insulationsIds = InsulationLiningBase.GetInsulationIds(_doc, element.Id);
                foreach (ElementId insulationId in insulationsIds)
                {
                    if (!(_doc.GetElement(insulationId) is InsulationLiningBase insulation)) continue;
                    elementJsonModel.Insulation = Math.Max(elementJsonModel.Insulation, insulation.Thickness);
                }

                ICollection<ElementId> liningIds = InsulationLiningBase.GetLiningIds(_doc, element.Id);
                foreach (ElementId lineId in liningIds)
                {
                    if (!(_doc.GetElement(lineId) is InsulationLiningBase lining)) continue;
                    elementJsonModel.Lining = Math.Max(elementJsonModel.Lining, lining.Thickness);
                }
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                elementJsonModel.Lining = 0;
                elementJsonModel.Insulation = 0;
            }
        }

        /// <summary>
        /// Generate unique hash for individual annotation based on type id, orientation and text content.
        /// </summary>
        /// <param name="elementFields">A ElementJsonModel instance.</param>
        /// <returns>A string hash.</returns>
        private string GenerateHashForIndividualAnnotation(ElementJsonModel elementFields)
        {
            // Key for sharing a measured box. Type 1234, orientation "Horizontal" and 5 characters
            // of text give "1234Horizontal5", so tags whose texts differ but have the same length
            // share a box.
            return $"{elementFields.TypeId}{elementFields.TagOrientation}{elementFields.TagText.Length}";
        }

        private void SetBoundingBoxPoints(Element element, ElementJsonModel elementJsonModel)
        {
            // Tags reuse a cached box when the key matches; elements that are not tags are always
            // measured.
            if (element is IndependentTag)
            {
                string annotationHashcode = GenerateHashForIndividualAnnotation(elementJsonModel);
                if (_lastTagsPropertiesComparedJsonString.ContainsKey(annotationHashcode))
                {
                    List<XYZModel> lastTagBoundingBoxPoints = _lastTagsPropertiesComparedJsonString[annotationHashcode].BoundingBoxPoints;
                    LocationPointModel lastTagLocationPoint = _lastTagsPropertiesComparedJsonString[annotationHashcode].LocationPoint;
                    LocationPointModel currentTagLocationPoint = elementJsonModel.LocationPoint;
                    elementJsonModel.BoundingBoxPoints = GetTransformBoundingBoxXyzModels(lastTagBoundingBoxPoints, lastTagLocationPoint, currentTagLocationPoint);
                }
                else
                {
                    elementJsonModel.BoundingBoxPoints = GetTagBoundingBoxXyzModels(element.Id);
                    // Only non-empty boxes are cached, so a failed measurement is retried for the
                    // next tag with the same key.
                    if (elementJsonModel.BoundingBoxPoints != null && elementJsonModel.BoundingBoxPoints.Any())
                        _lastTagsPropertiesComparedJsonString.Add(annotationHashcode, elementJsonModel);
                }
            }
            else
            {
                elementJsonModel.BoundingBoxPoints = GetTagBoundingBoxXyzModels(element.Id);
            }
        }

        private List<XYZModel> GetTransformBoundingBoxXyzModels(List<XYZModel> lastTagBoundingBoxPoints,
            LocationPointModel lastTagLocationPoint, LocationPointModel currentTagLocationPoint)
        {
            // An empty cached box gives an empty list.
            if (lastTagBoundingBoxPoints == null || !lastTagBoundingBoxPoints.Any()) return new List<XYZModel>();
            IEnumerable<XYZ> lastXyz = lastTagBoundingBoxPoints.Select(p => p.ToXYZ());
            // The cached box is moved by the offset between the two tag locations. With the old
            // tag at (0,0,0), the new tag at (10,5,0) and a corner at (1,1,0), the corner becomes
            // (11,6,0). Rotation is not applied.
            XYZ ln = currentTagLocationPoint.Point.ToXYZ() - lastTagLocationPoint.Point.ToXYZ();
            Transform trn = Transform.CreateTranslation(ln);
            lastXyz = lastXyz.Select(p => trn.OfPoint(p));
            return ModelConverters.ToModel(lastXyz.ToList());
        }

        private List<XYZModel> GetTagBoundingBoxXyzModels(ElementId elementId)
        {
            try
            {
                // BoundingBoxManager measures the element; a null result becomes an empty list.
                var boundingBoxManager = new BoundingBoxManager(_doc, elementId);
                var bounding = boundingBoxManager.BoundingPoints.ToModel();
                return bounding ?? new List<XYZModel>();
            }
            catch (PromptException ex)
            {
                throw ex;
            }
            catch (Exception e)
            {
                Log.Warning(e, Properties.Resources.BoundingBoxNotCreatedMessage, elementId.IntegerValue);
                return new List<XYZModel>();
            }
        }

        private LineModel GetLineModel(Line curve)
        {
            // Tessellating a line gives its end points.
            return new LineModel()
            {
                Original = curve.Origin.ToModel(),
                Points = curve.Tessellate().ToModel()
            };
        }

        private void SetCommonProperties(Element element, ElementJsonModel elementJson)
        {
            if (element == null) return;

            elementJson.ElementId = element.Id.IntegerValue.ToString();
            elementJson.UniqueId = element.UniqueId;
            elementJson.Type = element.GetType().ToString();
            elementJson.FamilyName = GeneralMethods.GetFamilyName(element);
            elementJson.TypeName = GeneralMethods.GetTypeName(element);
            elementJson.TypeId = element.GetTypeId()?.IntegerValue ?? 0;
            // The category id is cast to BuiltInCategory and sent by name.
            elementJson.CategoryName = ((BuiltInCategory)element.Category.Id.IntegerValue).ToString();
            elementJson.Pinned = element.Pinned;
            elementJson.ElementDirection = Elements.GetElementDirection(element, _activeView).ToString();
            // Ignored elements are always reported as pinned, whatever their real pin state;
            // RegeneratingAnnotationTags also skips pinned and ignored tags.
            if (_elementsToIgnore?.Contains(element.Id) ?? false) elementJson.Pinned = true;
        }

        private AnnotationCropModel GetAnnotationCropModel(View activeView)
        {
            AnnotationCropModel view = GetViewCropModel(activeView);
            // The annotation crop is used only when the parameter is on and the view crop is
            // active.
            if (activeView.get_Parameter(BuiltInParameter.VIEWER_ANNOTATION_CROP_ACTIVE).AsInteger() == 1 && view.IsActive)
            {
                ViewCropRegionShapeManager shapeManager = activeView.GetCropRegionShapeManager();
                // Each side of the view crop is pushed outward by its offset times the view scale.
                // A top of 100 with an offset of 0.1 at scale 50 gives 105.
                return new AnnotationCropModel(true)
                {
                    Top = view.Top + shapeManager.TopAnnotationCropOffset * activeView.Scale,
                    Bottom = view.Bottom - shapeManager.BottomAnnotationCropOffset * activeView.Scale,
                    Right = view.Right + shapeManager.RightAnnotationCropOffset * activeView.Scale,
                    Left = view.Left - shapeManager.LeftAnnotationCropOffset * activeView.Scale
                };
            }
            return new AnnotationCropModel(false);
        }

        private AnnotationCropModel GetViewCropModel(View activeView)
        {
            // Returns an inactive crop unless the crop region parameter is 1 and the crop box is
            // both active and visible.
            if (activeView.get_Parameter(BuiltInParameter.VIEWER_CROP_REGION).AsInteger() != 1) return new AnnotationCropModel(false);
            if (!activeView.CropBoxActive || !activeView.CropBoxVisible) return new AnnotationCropModel(false);

            // Crop box corners are moved into model coordinates before being projected.
            Transform t = activeView.CropBox.Transform;
            XYZ maxPoint = t.OfPoint(activeView.CropBox.Max);
            XYZ minPoint = t.OfPoint(activeView.CropBox.Min);

            // Get up direction of the view
            double maxZ = maxPoint.DotProduct(activeView.UpDirection);
            double minZ = minPoint.DotProduct(activeView.UpDirection);

            // Get right direction of the view
            double maxX = maxPoint.DotProduct(activeView.RightDirection);
            double minX = minPoint.DotProduct(activeView.RightDirection);
            // Max and min are taken on each axis because the projected corners need not be ordered
            // after transforming.
            return new AnnotationCropModel(true)
            {
                Top = Math.Max(maxZ, minZ),
                Bottom = Math.Min(maxZ, minZ),
                Right = Math.Max(maxX, minX),
                Left = Math.Min(maxX, minX)
            };
        }

        private ViewDirectionModel GetViewDirectionsModel(View activeView)
        {
            // Directions are rounded to nine decimals before serializing.
            return new ViewDirectionModel
            {
                ViewDirection = activeView.ViewDirection.Round(9).ToModel(),
                UpDirection = activeView.UpDirection.Round(9).ToModel(),
                RightDirection = activeView.RightDirection.Round(9).ToModel()
            };
        }

        private List<TagSettingModel> GetTagSettingsBase64Str()
        {
            ArrangeTemplateModel arrangeTemplateModel = GetArrangeTemplateModel();
            var allData = new List<TagSettingModel>();
            // One setting is produced per selected tag symbol, including any added during export.
            foreach (ArrangeTag symbol in _tagFamilyStorage.SelectedTagsFamilySymbolList)
            {
                var modifiedSymbol = new TagSettingModel
                {
                    ElementId = symbol.TagSymbol.Id.IntegerValue,
                    FamilyName = symbol.TagSymbol.FamilyName,
                    TypeName = symbol.TagSymbol.Name,
                    TypeId = symbol.TagSymbol.Id.IntegerValue,
                    FamilyRotateWithComponent = symbol.RotateWithComponent,
                    PointId = symbol.TagPosition.HelperPointId,
                    MaskFamilyTypes = symbol.TagPosition.MaskFamilyTypes,
                    Direction = symbol.TagPosition.DirectionFilter.ToString(),
                    ElementCategoryName = ((BuiltInCategory)symbol.TagPosition.ElementCategoryId).ToString()
                };
                // With a template present, the helper point id can be replaced by
                // RewriteHelperPointIdOfTag.
                if (arrangeTemplateModel != null) RewriteHelperPointIdOfTag(modifiedSymbol, arrangeTemplateModel);
                allData.Add(modifiedSymbol);
            }

            return allData;
        }
        
        /// <summary>
        /// This method sets aside the hidden annotation in below cases.
        /// 1- Setting for EXCLUDE RISER ID NUMBERS, in case remove risers works in crop region.
        /// 2- Setting for REMOVE ANNOTATION in the crop region, in case remove all annotations works in crop region.
        /// </summary>
        private void RewriteHelperPointIdOfTag(TagSettingModel modifiedSymbol, ArrangeTemplateModel annotationTemplate)
        {
            // Point ids that start with this flag are never replaced.
            var excludedFlag = Constants.AnnotationHelperPointFlag;
            // Crop-only templates replace every other point id with the duct tag helper point.
            if (annotationTemplate.Keywords.CropAnnotationOnly)
            {
                modifiedSymbol.PointId = modifiedSymbol.PointId.StartsWith(excludedFlag) ? modifiedSymbol.PointId : Constants.HelperPointDuctTagId;
            }
            else if (annotationTemplate.Keywords.RiserAnnotationInCropRegion && modifiedSymbol.Direction.Contains(ElementDirection.RiserDropper.ToString()))
            {
                modifiedSymbol.PointId = modifiedSymbol.PointId.StartsWith(excludedFlag) ? modifiedSymbol.PointId : Constants.HelperPointDuctTagId;
            }
        }

        private List<string> GetMaskFamilyTypesList()
        {
            using (var doc = new TagSettingsTempFolderStorage(_doc))
            {
                // Returns the names of the families marked as selected to avoid, or an empty list
                // when there are none.
                SettingTemplateModel model = doc.GetInfo();
                List<string> list = model.FamiliesToAvoid?.Where(f => f.Selected).Select(f => f.Name).ToList();
                return list ?? new List<string>();
            }
        }

        public void CompressFiles()
        {
            Log.Information($"#Start compressing files.");
            // The DXF is zipped only if it was generated; the original files stay on disk and
            // DeleteGeneratedFiles removes both forms.
            if (_zipDxfFile && _generateDxfFile)
                GeneralMethods.CompressFile(Path.Combine(_localFolderPath, _dxfFileName));
            if (_zipJsonFile)
                GeneralMethods.CompressFile(Path.Combine(_localFolderPath, _jsonFileName));
        }

        private RegeneratedTagsResult ExecuteInOfflineMode()
        {
            // Offline mode posts the files to the test endpoint and expects the full result in the
            // response body.
            Log.Information($"#Start sending json file to api in sync mode.");
            var requestsFile = new Dictionary<string, string>();

            // Just send required files for api works
            if (_generateDxfFile)
            {
                requestsFile.Add(Constants.DxfRequestParameterKey,
                    Path.Combine(_localFolderPath, _dxfFileName + (_zipDxfFile ? Constants.ZipFileExtension : String.Empty)));
            }

            requestsFile.Add(Constants.JsonRequestParameterKey,
                Path.Combine(_localFolderPath, _jsonFileName + (_zipJsonFile ? Constants.ZipFileExtension : String.Empty)));
            // A separate modal window is shown while the request runs.
            var actionTitle = new ProgressbarWindow(true) { ActionTitle = Properties.Resources.ServerProcessMessage };
            string result = string.Empty;
            // The continuation closes the window on its dispatcher thread and stores the response
            // text.
            Task testTask = Task.Factory.StartNew(() => ArrangeRequestInTestCase(_apiUrl, requestsFile))
                .ContinueWith(t =>
                {
                    actionTitle.Dispatcher?.Invoke(
                        () =>
                        {
                            actionTitle.Close();
                        });
                    result = t.Result;
                });
            // ShowDialog blocks until the continuation closes the window.
            _ = actionTitle.ShowDialog();
            // Waiting for the task ensures the continuation has finished and stored the result
            // before it is deserialized.
            testTask.Wait();
            return JsonConvert.DeserializeObject<RegeneratedTagsResult>(result);
        }

        private RegeneratedTagsResult ExecuteInOnlineMode()
        {
            try
            {
                // The existing progress handler switches to an indeterminate request state.
                _actionProgress.ActionTitle = Properties.Resources.SubmitRequestMessage;
                _actionProgress.IsIndeterminate = true;
                // Dialog handling is skipped when the handler is not a ProgressbarWindow; then
                // only task.Wait blocks.
                var progress = _actionProgress as ProgressbarWindow;
                Exception excep = null;

                RegeneratedTagsResult result = null;
                Task task = Task.Factory.StartNew(() =>
                  {
                      // Submit, then poll, on a background thread; an unsuccessful submit faults
                      // the task.
                      TaskSubmitResult submitResult = SubmitNewRequest();
                      if (!submitResult.success)
                          throw new Exception(Constants.SubmitTaskFailedMessage);

                      _requestId = submitResult.request_id;
                      // The progress title is changed on the window's dispatcher because the task
                      // runs off the UI thread.
                      progress?.Dispatcher?.Invoke(ServerProcess);
                      return ArrangeTagsFromServer(_requestId);
                  }, _actionProgress.CancellationToken.Token)
                  .ContinueWith(t =>
                  {
                      progress?.Dispatcher?.Invoke(() => { progress.Close(); });
                      // A fault is captured here and rethrown after the dialog closes; a faulted
                      // task gives a null result.
                      excep = t.Exception;
                      result = t.Status != TaskStatus.Faulted ? t.Result : null;
                  });
                // Hidden before ShowDialog, which then blocks until the continuation closes it.
                progress?.Hide();
                _ = progress?.ShowDialog();
                // Waiting with the token throws OperationCanceledException if the user cancels; it
                // is logged and rethrown.
                task.Wait(_actionProgress.CancellationToken.Token);
                if (excep != null) throw excep;
                return result;
            }
            catch (OperationCanceledException)
            {
                Log.Information(Constants.ProcessCanceled);
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e, Properties.Resources.CommonExceptionMessage);
                // Every other failure is wrapped with the current request id.
                throw new SmartArrangerException(_requestId, e);
            }
        }

        private RegeneratedTagsResult ArrangeTagsFromServer(string requestId)
        {
            var maxWaitTimeSubmission = GetMaxWaitTimeSubmission();
            // The configured wait in seconds is turned into milliseconds and split into 5 s
            // intervals. The default of 600 s gives 600000 / 5000 = 120, and the inclusive loop
            // makes 121 checks.
            var timeOutSec = maxWaitTimeSubmission * 1000;
            var durationPerSec = 5000;
            var t2 = (double)timeOutSec / (double)durationPerSec;
            for (var i = 0; i <= t2; i++)
            {
                // Each check comes after a 5 s sleep, so the first status request goes out 5 s
                // after submission.
                Thread.Sleep(durationPerSec);
                Log.Information("RequestId: {0}, Check {1} times.", requestId, i);
                RegeneratedTagsResult regeneratedTagsResult = InquiryRequestStatus(requestId);
                Log.Information("RequestId: {0}, Current task state from server: {1}.", requestId, regeneratedTagsResult.taskState);
                // A successful status ends the loop with the result.
                if (regeneratedTagsResult.success) return regeneratedTagsResult;

                // On cancellation the server request is deleted, and a result marked canceled is
                // returned. Its success flag is not set, so RegeneratingAnnotationTags throws for
                // it.
                if (_actionProgress.CancellationToken.IsCancellationRequested)
                {
                    // sent cancel inquiryRequestProcess for arrange request to api
                    CancelProcess(requestId);
                    return new RegeneratedTagsResult() { canceled = true };
                }

                // Throws on terminal or unknown states; other states continue the loop.
                HandleFailedTaskFromServer(regeneratedTagsResult);
            }

            // Reaching the time limit returns null, which RegeneratingAnnotationTags reports as an
            // empty result.
            return null;
        }

        private void HandleFailedTaskFromServer(RegeneratedTagsResult regeneratedTagsResult)
        {
            // The state is parsed case-insensitively; an unrecognised state throws.
            bool state = Enum.TryParse(regeneratedTagsResult.taskState, true, out TaskState currentTaskState);
            if (!state)
            {
                Log.Error("unknown value: {0}", regeneratedTagsResult);
                throw new Exception(Properties.Resources.ServerInternalErrorMessage);
            }

            switch (currentTaskState)
            {
                // These states arrive without success, so they end polling with the server's error
                // message.
                case TaskState.FAILED:
                case TaskState.COMPLETED:
                case TaskState.BLOCKED:
                case TaskState.WARNING:
                    {
                        Log.Error("Task is not started {0}", regeneratedTagsResult);
                        throw new Exception(Constants.ServiceErrorOccurredMessage + regeneratedTagsResult.errorMessage);
                    }
                // CRASHED states, including the ones InquiryRequestStatus creates for HTTP errors,
                // are counted instead of failing at once.
                case TaskState.CRASHED:
                    {
                        _retryCount++;
                        break;
                    }
            }

            // States not listed above only reach this check. After 30 crashes in total the poll
            // stops with an exception.
            if (_retryCount >= _retryCountLimit)
            {
                throw new Exception(Constants.ServiceErrorOccurredMessage + regeneratedTagsResult.errorMessage);
            }
        }

        private int GetMaxWaitTimeSubmission()
        {
            // A missing-value or non-integer setting falls back to 600 seconds.
            System.Configuration.Configuration appConfig = ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location);
            bool convertToInt = int.TryParse(appConfig.AppSettings.Settings[Configuration.MaxWaitTimeInSec].Value,
                out int maxWaitTimeSubmission);
            if (!convertToInt) maxWaitTimeSubmission = 600;
            return maxWaitTimeSubmission;
        }

        private int GetMaxTimeOut()
        {
            // A non-integer setting falls back to 3600 seconds.
            System.Configuration.Configuration appConfig = ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location);
            bool convertToInt = int.TryParse(appConfig.AppSettings.Settings[Configuration.TimeOutHttpClientInSec].Value,
                out int maxWaitTimeSubmission);
            if (!convertToInt) maxWaitTimeSubmission = 3600;
            return maxWaitTimeSubmission;
        }

        public TaskSubmitResult SubmitNewRequest()
        {
            var requestsFile = new Dictionary<string, string>();
            // File paths follow the same naming as CompressFiles, adding the zip extension when
            // compression is on.
            if (_generateDxfFile)
            {
                requestsFile.Add(Constants.DxfRequestParameterKey,
                    Path.Combine(_localFolderPath, _dxfFileName + (_zipDxfFile ? Constants.ZipFileExtension : String.Empty)));
            }

            requestsFile.Add(Constants.JsonRequestParameterKey,
                Path.Combine(_localFolderPath, _jsonFileName + (_zipJsonFile ? Constants.ZipFileExtension : String.Empty)));
            Log.Information($"#Start sending files to api in async mode");
            using (var request = new MultipartFormDataContent())
            {
                // Add common and specific request parameters
                AddCommonRequestParameters(request);

                // Add each file to one entry in multiForm
                foreach (var pair in requestsFile)
                {
                    // Each file is read fully into memory and attached under its request key with
                    // its file name.
                    request.Add(new ByteArrayContent(File.ReadAllBytes(pair.Value)), pair.Key, Path.GetFileName(pair.Value));
                }

                // Blocks on the post and can be cancelled through the progress handler's token.
                HttpResponseMessage response = _httpClient.PostAsync(_apiUrl + Constants.ArrangeBasic, request, _actionProgress.CancellationToken.Token).Result;
                string result = response.Content.ReadAsStringAsync().Result;
                // A non-success status throws with the response body included in the message.
                if (!response.IsSuccessStatusCode)
                {
                    Log.Error("HttpCode: {0}, submit task message: {1}.", response.ReasonPhrase, result);
                    throw new Exception(Properties.Resources.DefaultExceptionMessage + result);
                }
                TaskSubmitResult taskSubmitResult = JsonConvert.DeserializeObject<TaskSubmitResult>(result);
                Log.Information("Submit task has finished with taskId: {0}, successStatus: {1}.", taskSubmitResult.request_id, taskSubmitResult.success);
                // Stored so later failures and cancellation can refer to this request.
                _requestId = taskSubmitResult.request_id;
                return taskSubmitResult;
            }
        }

        private void AddCommonRequestParameters(MultipartFormDataContent request)
        {
            AuthenticationResponse currentUserToken = _accountController.GetToken();
            // A refused or missing licence gives no token: the request stops here with the subscription warning.
            if (currentUserToken == null) throw new InvalidSubscriptionException();
            // The user id and name come from the Revit login and the rest from the token;
            // valid-until is formatted with Constants.Timestamp_Format.
            request.Add(new StringContent(_userId), Constants.UserIdParameterKey);
            request.Add(new StringContent(_username), Constants.UserNameParameterKey);
            request.Add(new StringContent(currentUserToken?.plugin_name), Constants.PluginNameParameterKey);
            request.Add(new StringContent(currentUserToken?.shopify_username), Constants.ShopifyUsernameParameterKey);
            request.Add(new StringContent(currentUserToken?.valid_until.ToString(Constants.Timestamp_Format)), Constants.ValidUntilParameterKey);
            request.Add(new StringContent(currentUserToken?.signature), Constants.SignatureParameterKey);
            request.Add(new StringContent(currentUserToken?.message), Constants.OriginalMessageParameterKey);
        }

        public RegeneratedTagsResult InquiryRequestStatus(string requestId)
        {
            // Status is read with a GET on the progress path plus the request id.
            HttpResponseMessage response = _httpClient.GetAsync(_apiUrl + Constants.CheckRequestProgressStatus + requestId).Result;
            string result = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
            {
                Log.Warning("RequestId: {0}, check status message: {1}.", requestId, result);
                // HTTP failures are reported as a synthetic CRASHED state, so they count toward
                // the retry limit instead of ending the poll.
                return new RegeneratedTagsResult() { success = false, taskState = TaskState.CRASHED.ToString() };
            }
            return JsonConvert.DeserializeObject<RegeneratedTagsResult>(result);
        }

        private string ArrangeRequestInTestCase(string apiUrl, Dictionary<string, string> requestsFile)
        {
            Log.Information($"#Start sending {_jsonFileName} or {_dxfFileName} to test case api.");
            // The test endpoint gets only the files, with no authentication fields and no
            // cancellation token.
            using (var request = new MultipartFormDataContent())
            {
                foreach (var pair in requestsFile)
                {
                    request.Add(new ByteArrayContent(File.ReadAllBytes(pair.Value)), pair.Key, Path.GetFileName(pair.Value));
                }
                Log.Information($"# Send request to test case api.");
                HttpResponseMessage response = _httpClient.PostAsync(apiUrl + Constants.ArrangeTest, request).Result;
                Log.Information("Send request to test case api has finished with Status Code: " + response.ReasonPhrase);
                // A non-success status throws with the reason phrase.
                if (!response.IsSuccessStatusCode)
                {
                    throw new Exception(Properties.Resources.DefaultExceptionMessage + response.ReasonPhrase);
                }
                return response.Content.ReadAsStringAsync().Result;
            }
        }

        public void RegeneratingAnnotationTags(RegeneratedTagsResult resultFromServer)
        {
            Log.Information("#Start regenerating annotation tags from server result.");
            // Null means polling timed out or the offline response was empty.
            if (resultFromServer == null)
            {
                throw new SmartArrangerException(_requestId, new Exception(Constants.ResultFromServerIsEmpty));
            }

            // Unsuccessful results, including cancelled ones, throw with the server's error and
            // task state.
            if (!resultFromServer.success)
            {
                throw new SmartArrangerException(_requestId, new Exception(
                    Constants.ResultFromServerHasAnError + resultFromServer.errorMessage +
                    Constants.ResultStatusFromServer + resultFromServer.taskState));
            }

            // All tag changes are made in one transaction, so a failure part way rolls back all of
            // them.
            using (var t = new Transaction(_doc, Constants.ResultFromServerTransactionMessage))
            {
                t.Start();
                foreach (TagResultInformation resultPair in resultFromServer.result)
                {
                    // Ids that are not tags, pinned tags and ignored tags are left unchanged.
                    if (!(_doc.GetElement(new ElementId(resultPair.ElementId)) is IndependentTag tag)) continue;
                    if (tag.Pinned) continue;
                    if (_elementsToIgnore?.Contains(tag.Id) ?? false) continue;

                    // Position is applied before colour and leader, so leader points are set after
                    // the tag has moved.
                    SetTagPosition(resultPair, tag);
                    SetTagColor(resultPair, tag, _doc);
                    SetTagLeader(resultPair, tag, _doc);
                }
                t.Commit();
            }
        }

        private void SetTagColor(TagResultInformation resultPair, IndependentTag tag, Document doc)
        {
            // Feasibility 0 clears any graphic override on the tag in the active view.
            if (resultPair.IsFeasible == 0)
            {
                var ogsReset = new OverrideGraphicSettings();
                doc.ActiveView.SetElementOverrides(tag.Id, ogsReset);
                return;
            }
            var cRed = new OverrideGraphicSettings();
            // Any other value colours the tag's projection lines.
            Color color = ConvertFeasibleColorNumberToRgb(resultPair.IsFeasible);
            cRed.SetProjectionLineColor(color);
            doc.ActiveView.SetElementOverrides(tag.Id, cRed);
        }

        private Color ConvertFeasibleColorNumberToRgb(int isFeasibleTagColor)
        {
            // Values 1 to 8 map to fixed colours; any other value gets the same colour as 1.
            switch (isFeasibleTagColor)
            {
                case 1:
                    return new Color(255, 0, 0); // red
                case 2:
                    return new Color(255, 255, 0); // yellow
                case 3:
                    return new Color(255, 140, 0); // orange
                case 4:
                    return new Color(138, 43, 226); // purple
                case 5:
                    return new Color(124, 252, 0); // light green
                case 6:
                    return new Color(0, 0, 205); // Blue
                case 7:
                    return new Color(0, 100, 0); // dark green
                case 8:
                    return new Color(139, 69, 19); // brown
                default:
                    return new Color(255, 0, 0);
            }
        }

        private void SetTagPosition(TagResultInformation resultPair, IndependentTag tag)
        {
            // Differences are applied directly as a move vector.
            if (resultPair.IsDifference)
            {
                var xyzDiffrence = new XYZ(resultPair.Dx, resultPair.Dy, resultPair.Dz);
                tag.Location.Move(xyzDiffrence);
            }
            else
            {
                // Otherwise the values are the target head position, so the tag moves by target
                // minus current head. A head at (2,3,0) with target (5,3,0) moves by (3,0,0).
                var xyzDiffrence = new XYZ(resultPair.Dx, resultPair.Dy, resultPair.Dz);
                tag.Location.Move(xyzDiffrence - tag.TagHeadPosition);
            }
        }

        private void SetTagLeader(TagResultInformation resultPair, IndependentTag tag, Document doc)
        {
            // The leader flag is always applied, so the server can also remove leaders.
            tag.HasLeader = resultPair.Leader;
            if (!resultPair.Leader) return;
            // Automatic leaders are reattached to the element; the other leader fields are
            // ignored.
            if (resultPair.AutomaticLeader)
            {
                tag.LeaderEndCondition = LeaderEndCondition.Attached;
            }
            else
            {
                tag.LeaderEndCondition = LeaderEndCondition.Free;

                // Assumption: Leader Elbow Point is always displayed at bounding center
                if (!IsElbowPointXyzNaN(resultPair) && !IsMechanicalFamilyHasElbowRule(tag))
                {
                    var elbowPointXyz = new XYZ(resultPair.ElbowPointX, resultPair.ElbowPointY, resultPair.ElbowPointZ);
                    tag.LeaderElbow = elbowPointXyz;
                }

                // Assumption: Leader End indicated in server based on Center of Geometry of element, will override if
                // element has no geometry i.e. duct tag
                if (!IsLeaderPointXyzNaN(resultPair))
                {
                    var leaderEndPointXyz = new XYZ(resultPair.LeaderEndPointX, resultPair.LeaderEndPointY, resultPair.LeaderEndPointZ);
                    tag.LeaderEnd = leaderEndPointXyz;
                }
                else
                {
                    Element taggedElement = doc.GetElement(tag.TaggedLocalElementId);
                    XYZ geometryCenter = GeneralAnnotationMethods.GetGeometryCenterPointOfElement(taggedElement);
                    tag.LeaderEnd = geometryCenter;
                }
            }
        }

        private bool IsMechanicalFamilyHasElbowRule(IndependentTag tag)
        {
            // Reports the type's rotate-with-component flag; types not in the document list give
            // false.
            int tagTypeId = tag.GetTypeId().IntegerValue;
            TagSymbolInfo familyPair = _tagFamilyStorage.DocumentTagFamilySymbolList.FirstOrDefault(t => t.TagId == tagTypeId);
            return familyPair?.RotateWithComponent ?? false;
        }

        private bool IsLeaderPointXyzNaN(TagResultInformation resultPair)
        {
            // True only when all three coordinates are NaN; a partly NaN point is still used.
            return double.IsNaN(resultPair.LeaderEndPointX) &&
                   double.IsNaN(resultPair.LeaderEndPointY) &&
                   double.IsNaN(resultPair.LeaderEndPointZ);
        }

        private bool IsElbowPointXyzNaN(TagResultInformation resultPair)
        {
            return double.IsNaN(resultPair.ElbowPointX) &&
                   double.IsNaN(resultPair.ElbowPointY) &&
                   double.IsNaN(resultPair.ElbowPointZ);
        }

        /// <summary>
        /// This method deletes generated json and dxf file after sending request to webserver.
        /// It works according to the setting of this application.
        /// </summary>
        public void DeleteGeneratedFiles()
        {
            // Files are kept when configuration or a test factory turns deletion off.
            if (!_deleteFilesAfterSendingToSl) return;
            var dicFilesToRemove = new Dictionary<Guid, string>();
            try
            {
                // Both DXF variants, the JSON file and both zip files are removed, whichever of
                // them exist.
                dicFilesToRemove.Add(Guid.NewGuid(), Path.Combine(_localFolderPath, _dxfFileName));
                dicFilesToRemove.Add(Guid.NewGuid(), Path.Combine(_localFolderPath, Path.GetFileNameWithoutExtension(_dxfFileName) + Constants.DxfFileExtensionFor2DGeometry));
                dicFilesToRemove.Add(Guid.NewGuid(), Path.Combine(_localFolderPath, _jsonFileName));
                dicFilesToRemove.Add(Guid.NewGuid(), Path.Combine(_localFolderPath, _dxfFileName + Constants.ZipFileExtension));
                dicFilesToRemove.Add(Guid.NewGuid(), Path.Combine(_localFolderPath, _jsonFileName + Constants.ZipFileExtension));
            }
            catch
            {
                // ignored
            }
            GC.Collect();
            GC.WaitForPendingFinalizers();
            foreach (var dic in dicFilesToRemove)
            {
                try
                {
                    // Each deletion is tried separately and failures are ignored, so one locked
                    // file does not stop the rest.
                    File.Delete(dic.Value);
                }
                catch
                {
                    // ignored
                }
            }
        }

        public void CancelProcess(string requestId)
        {
            // Deletes the server request at the same path used for status checks; the response is
            // read but not checked.
            HttpResponseMessage response = _httpClient.DeleteAsync(_apiUrl + Constants.CheckRequestProgressStatus + requestId).Result;
            string result = response.Content.ReadAsStringAsync().Result;
        }

        public static bool IsViewValidForArrangeAction(View view)
        {
            // Views controlled by a view template are rejected with a message.
            if (view.ViewTemplateId.IntegerValue > 0)
            {
                string message = Properties.Resources.LockedViewMessage;
                _ = TaskDialog.Show(Properties.Resources.SmartArrangerHeader, message);
                return false;
            }

            // With temporary hide/isolate on, the user must agree to turn it off; declining stops
            // the action.
            if (view.IsTemporaryHideIsolateActive())
            {
                string message = Properties.Resources.IsolateModeMessage;
                TaskDialogResult result = TaskDialog.Show(Properties.Resources.SmartArrangerHeader, message, TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No);
                if (result != TaskDialogResult.Yes) return false;
                DisableIsolate(view);
            }
            return true;
        }

        private static void DisableIsolate(View view)
        {
            // Turning off the temporary mode changes the view, so it runs in its own committed
            // transaction.
            using (var t = new Transaction(view.Document, Constants.DisableIsolateTransactionMessage))
            {
                t.Start();
                view.DisableTemporaryViewMode(TemporaryViewMode.TemporaryHideIsolate);
                t.Commit();
            }
        }

        public void Dispose()
        {
            // The progress window and HTTP client are disposed first, then the generated files are
            // deleted according to the deletion flag.
            _actionProgress?.Dispose();
            _httpClient?.Dispose();
            DeleteGeneratedFiles();
        }

        private void ServerProcess()
        {
            // Called through the window's dispatcher once the request is accepted, switching the
            // title to the server-processing message.
            _actionProgress.ActionTitle = Properties.Resources.ServerProcessMessage;
        }

        #endregion
    }
}
