/*
 * Works with shared parameters: it creates, lists, removes and applies mappings for
 * FabricationSharedParameterModel items, reads importable ones from a JSON path, and gets or sets
 * the shared parameter file path along with a createNewFile flag.
 */
using Autodesk.Revit.DB;

using RalviNix.SmartAnnotation.Models;

using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Services
{
    public interface IFabricationPartService
    {
        void CreateNewParameter(FabricationSharedParameterModel model);

        IList<FabricationSharedParameterModel> GetSharedParameters();

        IList<FabricationSharedParameterModel> GetImportableParametersFromFile(string jsonPath);

        /// <summary>
        /// Returned as a set, so each name appears at most once.
        /// </summary>
        ISet<string> GetNonFabricationBoundParameterNames();

        /// <summary>
        /// The dictionary is keyed by string and gives one FabricationDimensionUnitType per key.
        /// </summary>
        IDictionary<string, FabricationDimensionUnitType> GetSharedFileParameterUnitTypes();

        void RemoveParameter(FabricationSharedParameterModel selectedParameter);

        string GetSharedParameterFilePath();

        void SetSharedParameterFilePath(string fileName, bool createNewFile);

        /// <summary>
        /// Each entry gives a parameter's name, group and unit type.
        /// </summary>
        IList<(string ParameterName, string GroupName, FabricationDimensionUnitType UnitType)> GetAvailableSharedFileParameters();

        void ApplyParameterMappings(IEnumerable<FabricationSharedParameterModel> models);
    }
}
