using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Fabrication;
using Autodesk.Revit.UI.Selection;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Repositories;

namespace RalviNix.SmartAnnotation.Filters
{
	/// <summary>
	/// Provides functionality to determine whether a Revit element should be allowed for selection or interaction during a specific task.
	/// Supports derived-type validation for elements without explicit type IDs
	///</summary>
	public class ValidElementFilter : ISelectionFilter
	{
		private readonly bool _allowLinks;
		private readonly Document _document;
		private readonly IEnumerable<BuiltInCategory> _insulationCategories;

		///<summary>
		/// Represents a filter used to select valid elements from a Revit document during an annotation-related task, such as placing tags or dimensions.
		///</summary>
		/// <param name="document">The Revit document being processed. This document must be valid and cannot be null.</param>
		///<param name="allowLinks">A boolean value indicating whether linked elements within the document should be considered valid for selection.Set to `true` to include linked elements; otherwise, set to `false` to exclude them.</param>
		public ValidElementFilter(Document document, bool allowLinks)
		{
			_document = document;
			_allowLinks = allowLinks;
			_insulationCategories = ElementTypeRepository.ElementInsulationAndLiningCategories;
		}

		/// <summary>
		/// Determines whether the specified element is allowed for selection based on its category and type.
		/// </summary>
		/// <param name="elem">The element to be evaluated.</param>
		/// <returns>True if the element is allowed; otherwise, false.</returns>
		public bool AllowElement(Element elem)
		{
			// Null elements and elements without a category are rejected first, so every later
			// check can read the category safely.
			if (elem?.Category == null)
				return false;

			var category = elem.Category.ToBuiltInCategory();

			if (category == BuiltInCategory.INVALID)
				return false;

			if (elem.Category.CategoryType == CategoryType.AnalyticalModel)
				return false;

			if (category == BuiltInCategory.OST_Cameras)
				return false;

			// Insulation and lining elements are never picked directly, even though their types
			// are looked up below.
			if (_insulationCategories.Contains(category))
				return false;

			// Links are rejected both as link instances and by the link category, so either form
			// is excluded when links are off.
			if (elem is RevitLinkInstance && !_allowLinks)
				return false;

			if (category == BuiltInCategory.OST_RvtLinks && !_allowLinks)
				return false;

			var typeId = elem.GetTypeId() ?? ElementId.InvalidElementId;
			bool noTypes = ElementTypeRepository.MechanicalElementsLookup.ContainsKey(
								  category) && ElementTypeRepository.MechanicalElementsLookup[category].NoTypes;

			bool isFabAndInsAndLining = ElementTypeRepository
				.FabricationInsulationAndLiningCategories
				.Contains(category);

			// An element with no type is allowed only when its category is a fabrication
			// insulation or lining category, or when the mechanical lookup marks that category as
			// having no types.
			if (!isFabAndInsAndLining && !noTypes && typeId.Equals(ElementId.InvalidElementId))
				return false;

			return true;
		}

		/// <summary>
		/// Determines whether the specified reference is allowed for selection.
		/// </summary>
		/// <param name="reference">The reference to be evaluated.</param>
		/// <param name="position">The position of the reference.</param>
		/// <returns>True if the reference is allowed; otherwise, false.</returns>
		public bool AllowReference(Reference reference, XYZ position)
		{
			// Only references into linked documents pass; a reference to a host element has an
			// invalid linked id and is rejected.
			if (reference.LinkedElementId == ElementId.InvalidElementId)
				return false;

			var linkedInstance = _document.GetElement(reference.ElementId) as RevitLinkInstance;
			var linkedDoc = linkedInstance?.GetLinkDocument();
			// If the host element is not a link instance or the link is unloaded, this stays null
			// and AllowElement rejects it.
			var linkedElem = linkedDoc?.GetElement(reference.LinkedElementId);

			return AllowElement(linkedElem);
		}
	}
}
