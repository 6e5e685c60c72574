/*
 * Pulls annotatable geometry out of Revit elements: straight solid edges, free lines, points and a
 * face turned toward the viewer, each carrying the Reference needed to dimension or tag it. Every
 * public entry point builds its own Options, requests the element geometry and hands it to a
 * recursive walker. The walker descends into each GeometryInstance and multiplies the parent
 * transform by the instance transform, so results come back in model coordinates. The only shared
 * state is the view given at construction, which drives view-specific geometry and the
 * view-direction tests used to pick faces.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;

using System.Collections.Generic;
using System.Linq;

namespace RalviNix.SmartAnnotation.Export
{
    class GeometryExporter
    {
        /// <summary>
        /// Used as Options.View to get the geometry as shown in this view, and as the ViewDirection
        /// source for face selection.
        /// </summary>
        private readonly View _activeView;

        public GeometryExporter(View view)
        {
            _activeView = view;
        }


        /// <summary>
        /// Combines the straight edges of solids that have volume with the free-standing Line
        /// objects, then keeps only results that have a Reference. No view is set, so the geometry
        /// is not specific to the view.
        /// </summary>
        public IEnumerable<GeometryLine> GetFamilyInstanceEdges(FamilyInstance instance)
        {
            // References are required because each result must be able to host a dimension.
            var options = new Options { ComputeReferences = true };
            var genelements = instance.get_Geometry(options);
            if (genelements == null) return Enumerable.Empty<GeometryLine>();

            var edgeLines = ExtractEdgesFromSymbolGeometry(genelements, Transform.Identity);
            var lines = ExtractLinesFromSymbolGeometry(genelements, Transform.Identity);

            // Union de-duplicates by GeometryLine equality. ToList materializes the result so the
            // geometry is walked only once.
            return edgeLines.Union(lines).Where(l => l.Reference != null).ToList();
        }

        /// <summary>
        /// Get Edges from solids with a volume, but it only returns Line edges.
        /// </summary>
        /// <param name="geometryElement"></param>
        /// <param name="transform"></param>
        /// <returns></returns>
        private IEnumerable<GeometryLine> ExtractEdgesFromSymbolGeometry(GeometryElement geometryElement, Transform transform)
        {
            // Only solids with positive volume count here, so empty or zero-volume solids add no
            // edges.
            var lines = new List<GeometryLine>();

            // Recurses into nested instances, combining each instance transform with its parent's,
            // so an instance nested two levels deep gets both.
            foreach (GeometryObject gObj in geometryElement)
            {
                if (gObj is Solid solid && solid.Volume > 0)
                {
                    foreach (var edge in GetSolidEdges(solid))
                    {
                        // Curved edges such as arcs or splines are skipped, because GeometryLine
                        // holds only a Line.
                        if (!(edge.AsCurve() is Line line))
                        {
                            continue;
                        }

                        // The edge's Reference is passed explicitly, since the Line from AsCurve
                        // is not the object the dimension should attach to.
                        lines.Add(new GeometryLine(line, transform, edge.Reference));
                    }
                }

                if (gObj is GeometryInstance geometryInstance)
                {
                    lines.AddRange(ExtractEdgesFromSymbolGeometry(geometryInstance.SymbolGeometry, transform.Multiply(geometryInstance.Transform)));
                }
            }

            var validLines = lines.Where(e => e.Reference != null);
            return validLines;
        }

        /// <summary>
        /// With getEdgesInView left true, only geometry as displayed in the active view is
        /// returned. Passing false gives the view-independent geometry. A null geometry gives an
        /// empty sequence.
        /// </summary>
        public IEnumerable<GeometryLine> GetEdges(Element element, bool getEdgesInView = true)
        {
            var options = new Options
            {
                ComputeReferences = true
            };

            if (getEdgesInView)
            {
                options.View = this._activeView;
            }

            var genelements = element.get_Geometry(options);
            return genelements != null ? GetEdges(genelements, Transform.Identity) : Enumerable.Empty<GeometryLine>();
        }

        /// <summary>
        /// Same walk as ExtractEdgesFromSymbolGeometry, but it also takes zero-volume solids. The
        /// transform starts as Identity and gains each nested instance transform on the way down.
        /// </summary>
        public IEnumerable<GeometryLine> GetEdges(GeometryElement geometryElement, Transform transform)
        {
            var lines = new List<GeometryLine>();

            foreach (GeometryObject gObj in geometryElement)
            {
                if (gObj is Solid solid)
                {
                    foreach (var edge in GetSolidEdges(solid))
                    {
                        if (!(edge.AsCurve() is Line line))
                        {
                            continue;
                        }

                        lines.Add(new GeometryLine(line, transform, edge.Reference));
                    }
                }

                if (gObj is GeometryInstance geometryInstance)
                    lines.AddRange(GetEdges(geometryInstance.SymbolGeometry, transform.Multiply(geometryInstance.Transform)));
            }

            var validLines = lines.Where(e => e.Reference != null);
            return validLines;
        }

        /// <summary>
        /// Iterates lazily, so edges are read from the solid only as the caller enumerates.
        /// </summary>
        public IEnumerable<Edge> GetSolidEdges(Solid solid)
        {
            foreach (Edge edge in solid.Edges)
            {
                yield return edge;
            }
        }

        /// <summary>
        /// IncludeNonVisibleObjects brings in lines that are hidden in the view, so free lines
        /// without visible graphics can still be found.
        /// </summary>
        internal IEnumerable<GeometryLine> GetCenterLines(Element element)
        {
            var options = new Options
            {
                ComputeReferences = true,
                IncludeNonVisibleObjects = true,
                View = _activeView
            };

            var genelements = element.get_Geometry(options);

            // A null geometry is handled inside ExtractLinesFromSymbolGeometry, which returns an
            // empty list.
            return ExtractLinesFromSymbolGeometry(genelements, Transform.Identity);
        }

        internal IEnumerable<GeometryLine> ExtractLinesFromSymbolGeometry(GeometryElement geometryElement, Transform geometryInstanceTransform)
        {
            if (geometryElement == null) return new List<GeometryLine>();

            var lines = new List<GeometryLine>();

            foreach (GeometryObject gObj in geometryElement)
            {
                // Only free Line objects with a Reference are taken. The two-argument GeometryLine
                // constructor reuses that same line.Reference.
                if (gObj is Line line && line.Reference != null)
                    lines.Add(new GeometryLine(line, geometryInstanceTransform));

                if (gObj is GeometryInstance geometryInstance)
                {
                    lines.AddRange(ExtractLinesFromSymbolGeometry(geometryInstance.SymbolGeometry, geometryInstanceTransform.Multiply(geometryInstance.Transform)));
                }
            }
            return lines;
        }

        /// <summary>
        /// Mirrors GetCenterLines but collects Point objects instead of lines, again including
        /// non-visible objects.
        /// </summary>
        internal IEnumerable<GeometryPoint> GetPoints(FabricationPart fabrication)
        {
            var options = new Options
            {
                ComputeReferences = true,
                IncludeNonVisibleObjects = true,
                View = _activeView
            };

            var genelements = fabrication.get_Geometry(options);

            return ExtractPointFromSymbolGeometry(genelements, Transform.Identity);
        }

        private IEnumerable<GeometryPoint> ExtractPointFromSymbolGeometry(GeometryElement geometryElement, Transform geometryInstanceTransform)
        {
            if (geometryElement == null) return new List<GeometryPoint>();

            var points = new List<GeometryPoint>();

            foreach (GeometryObject gObj in geometryElement)
            {
                if (gObj is Point point && point.Reference != null)
                    points.Add(new GeometryPoint(point, geometryInstanceTransform));

                if (gObj is GeometryInstance geometryInstance)
                {
                    points.AddRange(ExtractPointFromSymbolGeometry(geometryInstance.SymbolGeometry, geometryInstanceTransform.Multiply(geometryInstance.Transform)));
                }
            }
            return points;
        }

        /// <summary>
        /// References are not computed because the result is only a mesh-size test. A null geometry
        /// counts as not complex.
        /// </summary>
        public bool IsComplexGeometry(Element element)
        {
            var options = new Options
            {
                ComputeReferences = false,
                IncludeNonVisibleObjects = false,
                View = _activeView
            };

            var geometry = element.get_Geometry(options);

            return geometry != null ? IsComplexGeometry(geometry) : false;
        }

        /// <summary>
        /// Returns the first face turned toward the viewer, checking top-level objects in order. A
        /// GeometryInstance is read through GetInstanceGeometry, which is already in model
        /// coordinates, so no transform is tracked here.
        /// </summary>
        internal Face FindSurfaceReferenceInElement(Element element)
        {
            var options = new Options
            {
                ComputeReferences = true,
                IncludeNonVisibleObjects = true,
                View = _activeView
            };

            var geometry = element.get_Geometry(options);
            if (geometry == null) return null;

            Face geometrySurface = null;

            foreach (GeometryObject gObj in geometry)//回転体・直方体どちらが含まれているかわからない
            {
                if (gObj is Solid solid)
                {
                    // geometrySurface is overwritten on every object, so only a non-null hit ends
                    // the loop early.
                    geometrySurface = FindSurfaceReferenceInSolid(solid);
                }
                else if (gObj is GeometryInstance geometryInstance)
                {
                    GeometryElement instanceGeometry = geometryInstance.GetInstanceGeometry();
                    geometrySurface = FindSurfaceReferenceInGeometry(instanceGeometry);
                }

                if (geometrySurface != null)
                {
                    return geometrySurface;
                }
            }

            return null;
        }

        private Face FindSurfaceReferenceInSolid(Solid solid)
        {
            if (solid == null) return null;

            foreach (Face face in solid.Faces)
            {
                // Faces without a Reference, or with Id -1, are skipped because they cannot host
                // an annotation.
                if (face.Reference == null) continue;
                if (face.Id == -1)
                {
                    continue;
                }
                // Accepts a planar face whose normal matches ViewDirection within 0.001. In a plan
                // with ViewDirection (0,0,1), a top face with normal (0,0,1) gives a dot product
                // of 1 and is taken, while a bottom face gives -1 and is skipped.
                if (face is PlanarFace planarFace && planarFace.FaceNormal.DotProduct(_activeView.ViewDirection).IsAlmostEqual(1, 0.001))
                    return planarFace;
                // A revolved face is accepted when its axis points along the view direction, for
                // example a vertical cylinder seen in plan.
                if (face is RevolvedFace revolveFace && revolveFace.Axis.DotProduct(_activeView.ViewDirection).IsAlmostEqual(1, 0.001))
                    return revolveFace;
            }
            return null;
        }

        private Face FindSurfaceReferenceInGeometry(GeometryElement element)
        {
            var solids = FindAllSolids(element);
            // Solids are tried from the smallest volume upward, so the first match comes from the
            // smallest qualifying solid.
            foreach (var solid in solids.OrderBy(s => s.Volume))
            {
                var planarface = FindSurfaceReferenceInSolid(solid);
                if (planarface != null)
                {
                    return planarface;
                }
            }

            return null;
        }

        /// <summary>
        /// Flattens all solids at any nesting depth into one list, reading nested instances through
        /// GetInstanceGeometry.
        /// </summary>
        private IEnumerable<Solid> FindAllSolids(GeometryElement element)
        {
            var solids = new List<Solid>();

            foreach (GeometryObject obj in element)
            {
                if (obj is Solid solid)
                {
                    solids.Add(solid);
                }

                if (obj is GeometryInstance geometryInstance)
                {
                    var geometryInstanceElement = geometryInstance.GetInstanceGeometry();
                    solids.AddRange(FindAllSolids(geometryInstanceElement));
                }
            }

            return solids;
        }

        /// <summary>
        /// The first Mesh or GeometryInstance met decides the result, and objects after it are not
        /// examined. A mesh with 501 triangles gives true, while one with 500 gives false.
        /// </summary>
        private bool IsComplexGeometry(GeometryElement elementGeometry)
        {
            foreach (var obj in elementGeometry)
            {
                if (obj is Mesh mesh)
                    return mesh.NumTriangles > 500;
                if (obj is GeometryInstance geometryInstance)
                    return IsComplexGeometry(geometryInstance.SymbolGeometry);
            }
            return false;
        }
    }
}
