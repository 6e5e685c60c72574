using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.Export
{
	/// <summary>
	/// Text rendered in the exported geometry.
	/// Contains its content and in view bounding box.
	/// </summary>
	public class RenderedText {
		/// <summary>
		/// The box is in view coordinates and bounds the text as drawn.
		/// </summary>
		public BoundingBox BoundingBox { get; init; }
		public XYZ Location { get; init; }
		/// <summary>
		/// The text content exactly as rendered in the view.
		/// </summary>
		public string Text { get; init; }
	}
}
