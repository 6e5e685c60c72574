using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.Services
{
    /// <summary>
    /// Checks one fabrication parameter mapping against the project: whether its service and
    /// dimension are already mapped, whether its parameter is already used (for another dimension
    /// or outside fabrication), whether the parameter's data type fits the dimension, and which
    /// categories the mapping's service covers. Every lookup may be null, which skips its check.
    /// </summary>
    public class FabricationParameterRuleEngine
    {
        private readonly ISet<string>? _existingInProject;
        private readonly IDictionary<string, string>? _existingParameterNameToDimension;
        private readonly ISet<string>? _nonFabricationBoundParameterNames;
        private readonly IDictionary<string, List<BuiltInCategory>>? _serviceCategoryLookup;
        private readonly IDictionary<string, FabricationDimensionUnitType>? _sharedFileParameterUnitTypes;
        private readonly IDictionary<string, FabricationDimensionUnitType>? _dimensionUnitTypes;

        /// <param name="existingInProject">Mappings already in the project, keyed service + separator + dimension.</param>
        /// <param name="existingParameterNameToDimension">The dimension each mapped parameter already stands for.</param>
        public FabricationParameterRuleEngine(
            ISet<string>? existingInProject,
            IDictionary<string, string>? existingParameterNameToDimension,
            ISet<string>? nonFabricationBoundParameterNames,
            IDictionary<string, List<BuiltInCategory>>? serviceCategoryLookup,
            IDictionary<string, FabricationDimensionUnitType>? sharedFileParameterUnitTypes,
            IDictionary<string, FabricationDimensionUnitType>? dimensionUnitTypes)
        {
            _existingInProject = existingInProject;
            _existingParameterNameToDimension = existingParameterNameToDimension;
            _nonFabricationBoundParameterNames = nonFabricationBoundParameterNames;
            _serviceCategoryLookup = serviceCategoryLookup;
            _sharedFileParameterUnitTypes = sharedFileParameterUnitTypes;
            _dimensionUnitTypes = dimensionUnitTypes;
        }

        public FabricationParameterRuleResult Evaluate(FabricationSharedParameterModel model)
        {
            var duplicate = _existingInProject?.Contains(model.Service + ws.FE + model.Dimension) ?? false;

            string? conflictingDimension = null;
            var usedForOtherDimension = model.ParameterName != null
                                        && _existingParameterNameToDimension != null
                                        && _existingParameterNameToDimension.TryGetValue(model.ParameterName, out conflictingDimension)
                                        && conflictingDimension != model.Dimension;
            var alreadyUsed = usedForOtherDimension
                              || (model.ParameterName != null && (_nonFabricationBoundParameterNames?.Contains(model.ParameterName) ?? false));

            var incompatible = model.ParameterName != null && model.Dimension != null
                               && _sharedFileParameterUnitTypes != null && _dimensionUnitTypes != null
                               && _sharedFileParameterUnitTypes.TryGetValue(model.ParameterName, out var parameterUnitType)
                               && _dimensionUnitTypes.TryGetValue(model.Dimension, out var dimensionUnitType)
                               && parameterUnitType != dimensionUnitType;

            List<BuiltInCategory>? categories = null;
            var serviceFound = model.Service != null && (_serviceCategoryLookup?.TryGetValue(model.Service, out categories) ?? false);
            return new FabricationParameterRuleResult(duplicate, alreadyUsed, usedForOtherDimension ? conflictingDimension : null,
                incompatible, serviceFound, categories?.ToList() ?? new List<BuiltInCategory>());
        }
    }

    public class FabricationParameterRuleResult
    {
        public FabricationParameterRuleResult(bool isDuplicateDimension, bool isAlreadyUsedParameter, string? conflictingDimension,
            bool isIncompatibleDataType, bool isServiceFound, List<BuiltInCategory> availableCategories)
        {
            IsDuplicateDimension = isDuplicateDimension;
            IsAlreadyUsedParameter = isAlreadyUsedParameter;
            ConflictingDimension = conflictingDimension;
            IsIncompatibleDataType = isIncompatibleDataType;
            IsServiceFound = isServiceFound;
            AvailableCategories = availableCategories;
        }

        public bool IsDuplicateDimension { get; }
        public bool IsAlreadyUsedParameter { get; }

        /// <summary>
        /// The dimension the parameter already stands for, when that is why it is already used.
        /// </summary>
        public string? ConflictingDimension { get; }
        public bool IsIncompatibleDataType { get; }
        public bool IsServiceFound { get; }
        public List<BuiltInCategory> AvailableCategories { get; }
    }
}
