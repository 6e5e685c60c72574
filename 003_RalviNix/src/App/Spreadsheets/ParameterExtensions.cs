/*
 * Reports whether a parameter's definition has a data type by comparing it with an empty
 * ForgeTypeId.
 */
using Autodesk.Revit.DB;

namespace App.Spreadsheets;

internal static class ParameterExtensions
{
	public static bool HasDataType(this Parameter parameter)
	{
		if (parameter.Definition.GetDataType() == new ForgeTypeId())
		{
			return false;
		}
		return true;
	}
}
