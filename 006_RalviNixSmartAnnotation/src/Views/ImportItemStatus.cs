namespace RalviNix.SmartAnnotation.Views
{
	/// <summary>
	/// Import item status with meaning of setting data item in a specific status
	/// </summary>
	public enum ImportItemStatus
	{
		/// <summary>
		/// Object is ready to import
		/// </summary>
		Ready,

		/// <summary>
		/// Dimension already exists and duplication in file
		/// </summary>
		DuplicateDimension,

		/// <summary>
		/// Service does not provide this but it is suggested
		/// </summary>
		ServiceNotFound,

		/// <summary>
		/// Parameter has been used in file
		/// </summary>
		AlreadyUsedParameter,
		
		/// <summary>
		/// The data type of Revit parameter and External Parameter are different
		/// </summary>
		IncompatibleDataType
	}
}
