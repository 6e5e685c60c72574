using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.Services
{
    /// <summary>
    /// Checks one fabrication parameter mapping against the project: whether its parameter is
    /// already used outside fabrication, whether the parameter's data type fits the dimension, and
    /// which categories the mapping's service covers.
    /// </summary>
    public class FabricationParameterRuleEngine
    {
        private readonly ICollection<string> _reservedParameterNames;
        private readonly ICollection<string> _reservedServices;
        private readonly ISet<string> _nonFabricationBoundParameterNames;
        private readonly IDictionary<string, List<BuiltInCategory>> _serviceCategoryLookup;
        private readonly IDictionary<string, FabricationDimensionUnitType> _sharedFileParameterUnitTypes;
        private readonly IDictionary<string, FabricationDimensionUnitType> _dimensionUnitTypes;

        /// <summary>
        /// The first two collections (either may be null) name further parameters and services
        /// that count as already used.
        /// </summary>
        public FabricationParameterRuleEngine(
            ICollection<string> reservedParameterNames,
            ICollection<string> reservedServices,
            ISet<string> nonFabricationBoundParameterNames,
            IDictionary<string, List<BuiltInCategory>> serviceCategoryLookup,
            IDictionary<string, FabricationDimensionUnitType> sharedFileParameterUnitTypes,
            IDictionary<string, FabricationDimensionUnitType> dimensionUnitTypes)
        {
            _reservedParameterNames = reservedParameterNames;
            _reservedServices = reservedServices;
            _nonFabricationBoundParameterNames = nonFabricationBoundParameterNames;
            _serviceCategoryLookup = serviceCategoryLookup;
            _sharedFileParameterUnitTypes = sharedFileParameterUnitTypes;
            _dimensionUnitTypes = dimensionUnitTypes;
        }

        public FabricationParameterRuleResult Evaluate(FabricationSharedParameterModel model)
        {
            var alreadyUsed = _nonFabricationBoundParameterNames.Contains(model.ParameterName)
                              || (_reservedParameterNames?.Contains(model.ParameterName) ?? false)
                              || (_reservedServices?.Contains(model.Service) ?? false);

            var incompatible = _sharedFileParameterUnitTypes.TryGetValue(model.ParameterName, out var parameterUnitType)
                               && _dimensionUnitTypes.TryGetValue(model.Dimension, out var dimensionUnitType)
                               && parameterUnitType != dimensionUnitType;

            var serviceFound = _serviceCategoryLookup.TryGetValue(model.Service, out var categories);
            return new FabricationParameterRuleResult(alreadyUsed, incompatible, serviceFound,
                categories?.ToList() ?? new List<BuiltInCategory>());
        }
    }

    public class FabricationParameterRuleResult
    {
        public FabricationParameterRuleResult(bool isAlreadyUsedParameter, bool isIncompatibleDataType, bool isServiceFound, List<BuiltInCategory> availableCategories)
        {
            IsAlreadyUsedParameter = isAlreadyUsedParameter;
            IsIncompatibleDataType = isIncompatibleDataType;
            IsServiceFound = isServiceFound;
            AvailableCategories = availableCategories;
        }

        public bool IsAlreadyUsedParameter { get; }
        public bool IsIncompatibleDataType { get; }
        public bool IsServiceFound { get; }
        public List<BuiltInCategory> AvailableCategories { get; }
    }
}
