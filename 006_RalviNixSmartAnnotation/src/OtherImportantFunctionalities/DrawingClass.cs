/*
 * Draws temporary geometry in a Revit document for visual checks: a model line between two points,
 * and a point marker placed as a family instance at each point of a surface. Each drawing method
 * opens and commits its own transaction, so it must be called while no other transaction is open
 * on the document. Marker placement goes through the nested XYZElement type, which keeps one
 * loaded family symbol in a static field and loads, activates and places it as needed.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.RevitJsonModels;
using System;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.OtherImportantFunctionalities
{
    public class DrawingClass
    {
        /// <summary>
        /// Copies the model's X, Y and Z into a Revit XYZ and draws through the XYZ overload.
        /// </summary>
        public void DrawLine(Document doc, XYZModel a, XYZModel b)
        {
            DrawLine(doc, new XYZ(a.X, a.Y, a.Z), new XYZ(b.X, b.Y, b.Z));
        }
        public void DrawLine(Document doc, XYZ a, XYZ b)
        {
            using (Transaction trans = new Transaction(doc, TransName.TempLineCreation.GetDescription()))
            {
                trans.Start();
                // The two points must be distinct, because Line.CreateBound rejects a zero-length
                // line.
                Line line = Line.CreateBound(a, b);
                XYZ direction = (b - a).Normalize();
                // The helper axis must not be parallel to the line, or the cross product below
                // would be zero; Z is used unless the line is nearly vertical, in which case X is
                // used.
                XYZ helper = Math.Abs(direction.Z) < 0.99 ? XYZ.BasisZ : XYZ.BasisX;
                // For a=(0,0,0) and b=(10,0,0), the direction is (1,0,0), the helper is Z and the
                // normal is (0,-1,0), so the sketch plane is the XZ plane through a, which
                // contains the line as a model curve requires.
                Plane plane = Plane.CreateByNormalAndOrigin(direction.CrossProduct(helper).Normalize(), a);
                doc.Create.NewModelCurve(line, SketchPlane.Create(doc, plane));
                trans.Commit();
            }
        }
        /// <summary>
        /// All markers are placed inside one transaction, so one commit adds every point to the
        /// document.
        /// </summary>
        internal void DraftSurface(Document doc, List<XYZModel> surfacePoints)
        {
            using (Transaction trans = new Transaction(doc, TransName.TempLineCreation.GetDescription()))
            {
                trans.Start();
                var xyzModelList = ModelConverters.ToModel(surfacePoints);
                foreach (var point in xyzModelList)
                {
                    // Each constructor call places one instance in the document; the wrapper
                    // object is not kept.
                    XYZElement xyzElementTemp = new XYZElement(doc, point);
                }
                trans.Commit();
            }
        }
        public class XYZElement
        {
            /// <summary>
            /// Shared by every XYZElement and every document, and replaced when it is invalid or
            /// belongs to another document.
            /// </summary>
            static FamilySymbol familySymbol;
            FamilyInstance instance = null;

            public XYZElement(Document doc, XYZ vertex)
            {
                // The symbol is held in a static field, so it is loaded once per document and reused
                // for every later instance in that document.
                if (familySymbol == null || !familySymbol.IsValidObject || !familySymbol.Document.Equals(doc)) LoadFamilySymbol(doc, "CURVE_COLLECTORS.rfa", "1. Point", out familySymbol);
                // Revit only places instances of an active symbol, and the document is regenerated
                // so the activation takes effect before placement.
                if (familySymbol != null && !familySymbol.IsActive)
                {
                    familySymbol.Activate();
                    doc.Regenerate();
                }
                instance = doc.Create.NewFamilyInstance(vertex, familySymbol, StructuralType.NonStructural);

            }
            /// <summary>
            /// Returns false when the symbol cannot be loaded or when loading throws; any exception
            /// is logged as a warning, not rethrown.
            /// </summary>
            static bool LoadFamilySymbol(Document targetDoc, string famName, string symbolName, out FamilySymbol familySymbol)
            {
                bool success = false;
                familySymbol = null;

                try
                {
                    success = targetDoc.LoadFamilySymbol(famName, symbolName, out familySymbol);
                    if (success == false) return false;
                    success = true;
                }
                catch(Exception e)
                {
                    Serilog.Log.Warning(e, "No specific name family loaded.");
                }
                return success;
            }
        }
    }
}
