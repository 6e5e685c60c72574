/*
 * Plain container that groups a line's direction, origin and sample points with the Revit
 * reference it came from.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
namespace RalviNix.SmartAnnotation.Models.ElementReference
{
	public class ReferenceLineModel
	{
		public XYZ Direction { get; set; }

		public XYZ Origin { get; set; }

		public IList<XYZ> Points { get; set; }

		public Reference Reference { get; set; }
	}
}
