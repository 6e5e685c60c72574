/*
 * Exercises SmartAnnotation's element rules directly, without running a command. It covers the
 * size and length filters against TagSettingModel thresholds, the text and count alternate filters
 * over a row of tags, DBSCAN clustering of points, and the point-in-area test. Inputs come from a
 * PipeModel or from plain XYZ values, and results are asserted directly.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using RalviNix.SmartAnnotation.Algorithms.DbScan;
using RalviNix.SmartAnnotation.ElementTagFilter;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.TagAlternateFilter;
using Xunit;

namespace RalviNix.SmartAnnotation.Tests
{
    public class RuleTests
    {
        [Fact]
        public void Size_and_length_filters_drop_small_pipes_and_short_runs_only()
        {
            var model = new PipeModel();
            var setting = new TagSettingModel { MinSizeToIgnore = 0.5, MinLengthToIgnore = 3 };
            var size = new PipeSizeFilter();
            var length = new ElementLengthFilter();

            // A diameter of 0.5 equals MinSizeToIgnore and passes, while 0.25 falls below it and
            // fails, so the threshold is inclusive. The duct passes at 0.1, far under the
            // threshold.
            Assert.True(size.AllowElement(model.Pipe(XYZ.Zero, new XYZ(10, 0, 0), diameter: 0.5), setting));
            Assert.False(size.AllowElement(model.Pipe(XYZ.Zero, new XYZ(10, 0, 0), diameter: 0.25), setting));
            Assert.True(size.AllowElement(new Duct { Diameter = 0.1 }, setting));
            // A 2 ft run is shorter than MinLengthToIgnore of 3 and fails; a 4 ft run passes.
            Assert.False(length.AllowElement(model.Pipe(XYZ.Zero, new XYZ(2, 0, 0)), setting));
            Assert.True(length.AllowElement(model.Pipe(XYZ.Zero, new XYZ(4, 0, 0)), setting));
        }

        [Fact]
        public void Alternate_filters_skip_repeated_texts_and_keep_every_nth_element()
        {
            var model = new PipeModel();
            var pipe = model.Pipe(XYZ.Zero, new XYZ(10, 0, 0));
            var tags = new[] { "DN50", "DN50", "DN65" }.Select(text => model.Tag(pipe, text).ProxyTag()).ToList();
            var text = new TagTextAlternateFilter();
            var count = new ElementCountAlternateFilter(model.View);
            var setting = new TagSettingModel { AlternateTagText = true, AlternateDistance = 2 };

            // The text filter fails the second "DN50" because it repeats the first, and passes
            // "DN65" because it differs.
            Assert.Equal(new[] { AlternateFilterState.Pass, AlternateFilterState.Fail, AlternateFilterState.Pass }, tags.Select(t => text.AllowElement(t, null, setting).State).ToArray());
            // With AlternateDistance 2, the count filter keeps the first and third tags and drops
            // the second, whatever their text.
            Assert.Equal(new[] { AlternateFilterState.Pass, AlternateFilterState.Fail, AlternateFilterState.Pass }, tags.Select(t => count.AllowElement(t, null, setting).State).ToArray());
            // A fresh TagSettingModel makes the text filter return Skip rather than Pass or Fail.
            Assert.Equal(AlternateFilterState.Skip, text.AllowElement(tags[0], null, new TagSettingModel()).State);
        }

        [Fact]
        public void Dbscan_groups_elements_standing_within_the_radius_and_leaves_lone_ones_out()
        {
            // TaggingService.ClusterElements: 20 ft radius, two elements at least.
            var points = new[] { new XYZ(0, 0, 0), new XYZ(15, 0, 0), new XYZ(30, 0, 0), new XYZ(100, 0, 0), new XYZ(110, 0, 0), new XYZ(200, 0, 0) };

            // Points 0 and 15 lie 15 apart, as do 15 and 30, so 0, 15 and 30 form one cluster
            // through 15 even though 0 and 30 are 30 apart. Points 100 and 110 lie 10 apart and
            // form a second cluster. Point 200 has no neighbour within 20 and becomes noise.
            var result = new DbscanAlgorithm<XYZ>((a, b) => a.DistanceTo(b)).ComputeClusterDbscan(points, epsilon: 20, minimumPointsNumber: 2);

            // Points are sorted within each cluster, and clusters are sorted by their first X, so
            // the check does not depend on cluster keys or order.
            var clusters = result.Clusters.Values.Select(c => c.Select(p => p.Feature.X).OrderBy(x => x).ToArray()).OrderBy(c => c[0]).ToList();
            Assert.Equal(new[] { new[] { 0.0, 15, 30 }, new[] { 100.0, 110 } }, clusters);
            Assert.Equal(200, result.Noise.Single().Feature.X);
        }

        [Fact]
        public void A_point_within_an_area_boundary_is_inside_the_area()
        {
            var corners = new[] { XYZ.Zero, new XYZ(10, 0, 0), new XYZ(10, 10, 0), new XYZ(0, 10, 0) };
            var area = new Area();
            // Each corner is joined to the next, and % 4 closes the square from (0,10,0) back to
            // the origin, giving one closed boundary loop.
            area.BoundarySegments.Add(corners.Select((p, i) => new BoundarySegment(Line.CreateBound(p, corners[(i + 1) % 4]), ElementId.InvalidElementId)).ToList());

            Assert.True(area.IsPointInsideArea(new XYZ(5, 5, 0)));
            // (15,5,0) lies beyond x = 10, so it falls outside the square.
            Assert.False(area.IsPointInsideArea(new XYZ(15, 5, 0)));
        }
    }
}
