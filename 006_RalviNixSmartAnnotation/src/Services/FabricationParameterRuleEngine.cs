using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.Services
{
    /// <summary>
    /// Checks one fabrication parameter mapping against the project: whether its service and
    /// dimension are already mapped, whether its parameter is already used (outside fabrication or
    /// for another dimension), whether the parameter's data type fits the dimension, and which
    /// categories the mapping's service covers. A null collection means nothing to check against.
    /// </summary>
    public class FabricationParameterRuleEngine
    {
        private readonly ICollection<string> _existingKeys;
        private readonly IDictionary<string, string> _parameterNameToDimension;
        private readonly ISet<string> _nonFabricationBoundParameterNames;
        private readonly IDictionary<string, List<BuiltInCategory>> _serviceCategoryLookup;
        private readonly IDictionary<string, FabricationDimensionUnitType> _sharedFileParameterUnitTypes;
        private readonly IDictionary<string, FabricationDimensionUnitType> _dimensionUnitTypes;

        /// <param name="existingKeys">Mapped service and dimension pairs, keyed as the setting view model keys them.</param>
        /// <param name="parameterNameToDimension">The dimension each mapped parameter name is bound to.</param>
        public FabricationParameterRuleEngine(
            ICollection<string> existingKeys,
            IDictionary<string, string> parameterNameToDimension,
            ISet<string> nonFabricationBoundParameterNames,
            IDictionary<string, List<BuiltInCategory>> serviceCategoryLookup,
            IDictionary<string, FabricationDimensionUnitType> sharedFileParameterUnitTypes,
            IDictionary<string, FabricationDimensionUnitType> dimensionUnitTypes)
        {
            _existingKeys = existingKeys;
            _parameterNameToDimension = parameterNameToDimension;
            _nonFabricationBoundParameterNames = nonFabricationBoundParameterNames;
            _serviceCategoryLookup = serviceCategoryLookup;
            _sharedFileParameterUnitTypes = sharedFileParameterUnitTypes;
            _dimensionUnitTypes = dimensionUnitTypes;
        }

        public FabricationParameterRuleResult Evaluate(FabricationSharedParameterModel model)
        {
            var isDuplicateDimension = _existingKeys?.Contains(model.Service + ws.FE + model.Dimension) ?? false;

            string conflictingDimension = null;
            if (model.ParameterName != null && _parameterNameToDimension != null
                && _parameterNameToDimension.TryGetValue(model.ParameterName, out var boundDimension)
                && boundDimension != model.Dimension)
                conflictingDimension = boundDimension;

            var alreadyUsed = conflictingDimension != null
                              || (model.ParameterName != null && (_nonFabricationBoundParameterNames?.Contains(model.ParameterName) ?? false));

            var incompatible = model.ParameterName != null && model.Dimension != null
                               && _sharedFileParameterUnitTypes != null && _dimensionUnitTypes != null
                               && _sharedFileParameterUnitTypes.TryGetValue(model.ParameterName, out var parameterUnitType)
                               && _dimensionUnitTypes.TryGetValue(model.Dimension, out var dimensionUnitType)
                               && parameterUnitType != dimensionUnitType;

            List<BuiltInCategory> categories = null;
            var serviceFound = model.Service != null && _serviceCategoryLookup != null
                               && _serviceCategoryLookup.TryGetValue(model.Service, out categories);
            return new FabricationParameterRuleResult(isDuplicateDimension, alreadyUsed, conflictingDimension, incompatible, serviceFound,
                categories?.ToList() ?? new List<BuiltInCategory>());
        }
    }

    public class FabricationParameterRuleResult
    {
        public FabricationParameterRuleResult(bool isDuplicateDimension, bool isAlreadyUsedParameter, string conflictingDimension,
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
        /// <summary>The dimension the parameter is already bound to, when that is what makes it used.</summary>
        public string ConflictingDimension { get; }
        public bool IsIncompatibleDataType { get; }
        public bool IsServiceFound { get; }
        public List<BuiltInCategory> AvailableCategories { get; }
    }
}
