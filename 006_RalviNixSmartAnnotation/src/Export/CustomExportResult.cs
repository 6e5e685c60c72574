using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Export
{
	/// <summary>
	/// Custom export geometry result.
	/// </summary>
	internal class CustomExportResult
	{
		/// <summary>
		/// Identifies geometry not to be exported to prevent the export process timing out.
		/// </summary>
		public bool Skipped { get; init; } = false;
		/// <summary>
		/// Keyed by element; each value holds the texts rendered for that element.
		/// </summary>
		public Dictionary<Element, List<RenderedText>> ElementTexts { get; init; }
		public Dictionary<Element, ElementRenderResult> ElementRenderResult { get; init; }

		/// <summary>
		/// A new instance is built on every read, so callers may change the empty dictionaries
		/// without affecting one another.
		/// </summary>
		public static CustomExportResult Default => new()
		{
			ElementTexts = [],
			ElementRenderResult = [],
			Skipped = true,
		};
	}
}
