/*
 * Hands out two values that are kept elsewhere: the fabrication parameter prefix from
 * FabricationSharedParameterModel, and the transaction title from the add-in's resources, which is
 * read again on each call.
 */
namespace RalviNix.SmartAnnotation.Helpers
{
    public static class ServiceNodesHelpers
    {
        /// <summary>
        /// Legacy fabrication parameters were named prefix + service + "_" + dimension.
        /// </summary>
        public static string GetFabricationParameterPrefix()
        {
            return Models.FabricationSharedParameterModel.ParametersPrefix;
        }

        public static string GetAddFabricationParameterTransactionTitle()
        {
            return Properties.Resources.AddNewFabricationParameterTransactionTitle;
        }
    }
}
