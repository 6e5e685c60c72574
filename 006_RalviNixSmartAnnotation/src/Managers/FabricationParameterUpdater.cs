/*
 * Copies fabrication part dimension values into mapped shared parameters, all inside one
 * transaction. The constructor reads the shared-parameter mappings and flattens the cached service
 * groups once, so an existing instance does not see later settings changes. Each part first has
 * every mapped parameter reset, then receives values for dimensions that match a mapping by name.
 * The mapping's service must also match by title, and that service's conditions must list the
 * part's type. Progress events report the part count first, then one tick per finished part.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Export;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Properties;
using RalviNix.SmartAnnotation.Repositories;
using RalviNix.SmartAnnotation.Services;

namespace RalviNix.SmartAnnotation.Managers;

internal class FabricationParameterUpdater : IFabricationParameterUpdater, ILongRunningProgress
{
	private readonly Document _document;
	private readonly IFabricationPartService _partService;
	private readonly ISettingsStorage _settingsStorage;
	private readonly IList<FabricationSharedParameterModel> _sharedParameters;
	private readonly UnitConvertService _unitConvert;
	private readonly IList<FabricationServiceButtonModel> _fabricationServices;

	public event ProgressStart? OnProgressStart;

	public event Progress? OnProgress;

	public FabricationParameterUpdater(
		Document document,
		IFabricationPartService partService = default!,
		ISettingsStorage settingsStorage = default!
		)
	{
		_document = document;
		// A null argument falls back to the default service and storage for this document.
		_partService = partService ?? new FabricationPartService(document, default!, default!);
		_settingsStorage = settingsStorage ?? new SettingsStorage(document);
		_sharedParameters = _partService.GetSharedParameters();
		var services = _settingsStorage.GetCachedFabricationServices();
		// With no cached services this list is empty, so the join in SetParameters matches nothing
		// and parts are only reset.
		_fabricationServices = services?.SelectMany(g => g.Services).ToList() ?? [];
		_unitConvert = new UnitConvertService(_document);
	}

	public void UpdateElementsParameters(IList<ElementId> elementIds, CancellationToken cancellationToken)
	{
		var parts = new List<FabricationPart>();
		foreach (var elementId in elementIds)
		{
			if (_document.GetElement(elementId) is FabricationPart part)
				parts.Add(part);
		}
		// Ids that are not found, or that are not fabrication parts, are dropped, so the progress
		// total counts only real parts.
		UpdateElementsParameters(parts, cancellationToken);
	}

	/// <summary>
	/// Update all elements parameters
	/// </summary>
	/// <param name="cancellationToken"></param>
	public void UpdateAllElementsParameters(CancellationToken cancellationToken)
	{
		var parts = GetAllFabricationParts();
		UpdateElementsParameters(parts, cancellationToken);
	}

	private void UpdateElementsParameters(IList<FabricationPart> parts, CancellationToken cancellationToken)
	{
		if (OnProgressStart is not null)
			OnProgressStart(parts.Count, Resources.FabricationParametersUpdateMessage);

		using var transaction = new Transaction(_document, Resources.UpdateFabricationParametersTransactionTitle);
		transaction.Start();
		foreach (var element in parts)
		{
			// Cancelling throws before Commit, so the disposed transaction keeps none of the edits
			// made to earlier parts.
			cancellationToken.ThrowIfCancellationRequested();

			// Resetting before setting stops a parameter whose dimension no longer matches from
			// keeping an old value.
			ClearParameters(element);
			SetParameters(element);

			if (OnProgress is not null)
				OnProgress();
		}
		transaction.Commit();
	}

	/// <summary>
	/// Clear all custom parameters
	/// </summary>
	/// <param name="part">FabricationPart element</param>
	internal void ClearParameters(FabricationPart part)
	{
		foreach (var sharedParameter in _sharedParameters)
		{
			// Mappings with an empty Guid have no parameter to look up.
			if (sharedParameter.Guid == System.Guid.Empty)
				continue;
			var parameter = part.get_Parameter(sharedParameter.Guid);
			// Hidden-when-empty parameters lose their value entirely, while the others show zero.
			if (sharedParameter.ShouldHideWhenNoValue)
			{
				parameter?.ClearValue();
			}
			else
			{
				parameter?.Set(0d);
			}
		}
	}

	private void SetParameters(FabricationPart part)
	{
		// The part's type value string is the key checked against each service's Conditions list.
		var familyName = part.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM).AsValueString();
		var dimensions = GetDimensions(part);
		// These are inner joins. A dimension named "Width", mapped to parameter P under service
		// "Duct", writes P only when a "Duct" service lists this part's type. Duplicate matches
		// write the same parameter more than once.
		var items = dimensions.Join(
				_sharedParameters,
				d => d.Name,
				p => p.Dimension,
				(d, p) => new { d, p })
			.Join(
				_fabricationServices,
				a => a.p.Service,
				s => s.Title,
				(a, s) => new { a, s })
			.Where(a => a.s.Conditions.Contains(familyName))
			.Select(a => new { a.a.d, a.a.p });

		foreach (var item in items)
		{
			var value = part.GetDimensionValue(item.d.DimensionDefinition);
			var parameter = part.get_Parameter(item.p.Guid);
			parameter?.Set(value);
		}
	}

	private IList<DimensionModel> GetDimensions(FabricationPart element)
	{
		var dimensions = element.GetDimensions().Select(d => new DimensionModel(d)).ToList();
		// The joins use the names as returned here, not the raw definition names.
		return FabricationServiceExporter.MarkDuplicateItems(dimensions);
	}

	private IList<FabricationPart> GetAllFabricationParts()
	{
		var parts = new FilteredElementCollector(_document)
			.OfClass(typeof(FabricationPart))
			.Cast<FabricationPart>();
		return parts.ToList();
	}
}
