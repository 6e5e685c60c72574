using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.Services
{
    /// <summary>
    /// Checks one fabrication parameter mapping against the project: whether its service dimension
    /// is mapped already, whether its parameter is already used (outside fabrication or for another
    /// dimension), whether the parameter's data type fits the dimension, and which categories the
    /// mapping's service covers. Every lookup may be null.
    /// </summary>
    public class FabricationParameterRuleEngine
    {
        private readonly ICollection<string> _existingKeys;
        private readonly IDictionary<string, string> _parameterNameToDimension;
        private readonly ISet<string> _nonFabricationBoundParameterNames;
        private readonly IDictionary<string, List<BuiltInCategory>> _serviceCategoryLookup;
        private readonly IDictionary<string, FabricationDimensionUnitType> _sharedFileParameterUnitTypes;
        private readonly IDictionary<string, FabricationDimensionUnitType> _dimensionUnitTypes;

        /// <summary>
        /// existingKeys are the service and dimension pairs mapped already (joined as the
        /// view model's GetExistingKeys joins them); parameterNameToDimension maps each mapped
        /// parameter to its dimension.
        /// </summary>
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
            var duplicate = _existingKeys?.Contains(model.Service + ws.FE + model.Dimension) ?? false;

            string conflictingDimension = null;
            var usedForOtherDimension = _parameterNameToDimension != null
                                        && _parameterNameToDimension.TryGetValue(model.ParameterName, out conflictingDimension)
                                        && conflictingDimension != model.Dimension;
            var alreadyUsed = (_nonFabricationBoundParameterNames?.Contains(model.ParameterName) ?? false) || usedForOtherDimension;

            var parameterUnitType = default(FabricationDimensionUnitType);
            var dimensionUnitType = default(FabricationDimensionUnitType);
            var incompatible = (_sharedFileParameterUnitTypes?.TryGetValue(model.ParameterName, out parameterUnitType) ?? false)
                               && (_dimensionUnitTypes?.TryGetValue(model.Dimension, out dimensionUnitType) ?? false)
                               && parameterUnitType != dimensionUnitType;

            List<BuiltInCategory> categories = null;
            var serviceFound = _serviceCategoryLookup?.TryGetValue(model.Service, out categories) ?? false;
            return new FabricationParameterRuleResult(alreadyUsed, incompatible, serviceFound,
                categories?.ToList() ?? new List<BuiltInCategory>(), duplicate, usedForOtherDimension ? conflictingDimension : null);
        }
    }

    public class FabricationParameterRuleResult
    {
        public FabricationParameterRuleResult(bool isAlreadyUsedParameter, bool isIncompatibleDataType, bool isServiceFound, List<BuiltInCategory> availableCategories, bool isDuplicateDimension = false, string conflictingDimension = null)
        {
            IsDuplicateDimension = isDuplicateDimension;
            ConflictingDimension = conflictingDimension;
            IsAlreadyUsedParameter = isAlreadyUsedParameter;
            IsIncompatibleDataType = isIncompatibleDataType;
            IsServiceFound = isServiceFound;
            AvailableCategories = availableCategories;
        }

        public bool IsAlreadyUsedParameter { get; }
        public bool IsIncompatibleDataType { get; }
        public bool IsServiceFound { get; }
        public List<BuiltInCategory> AvailableCategories { get; }
        public bool IsDuplicateDimension { get; }
        public string ConflictingDimension { get; }
    }
}
