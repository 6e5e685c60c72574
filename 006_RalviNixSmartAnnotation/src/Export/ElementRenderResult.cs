/*
 * Holds the line segments exported for one element, each with start, end and width.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Export
{
	public class LineSegmentRecord
	{
		public XYZ Start { get; set; }
		public XYZ End { get; set; }
		public double LineWidth { get; set; }

		/// <summary>
		/// Symplifies checking the length of the line segment.
		/// </summary>
		public double Lenght => End.DistanceTo(Start);
		/// <summary>
		/// This is the unit vector from Start toward End. For example, (0,0,0) to (3,4,0) gives
		/// (0.6,0.8,0) and a length of 5.
		/// </summary>
		public XYZ Direction => (End - Start).Normalize();

		public LineSegmentRecord(XYZ start, XYZ end)
		{
			Start = start;
			End = end;
		}
	}

	public class ElementRenderResult
	{
		public List<LineSegmentRecord> LineSegments { get; init; }
	}
}
