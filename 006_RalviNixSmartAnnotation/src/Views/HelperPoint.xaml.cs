using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace RalviNix.SmartAnnotation.Views;

/// <summary>
/// Interaction logic for HelperPoint.xaml
/// </summary>
public partial class HelperPoint
{
    public const int ElementsBaseZindex = 95;

    private readonly List<ElementTag> _tagsInGroup;

    /// <summary>
    /// With an empty group this falls back to the base value, so callers always get a z-index of at
    /// least 95.
    /// </summary>
    public int HighestZIndex => _tagsInGroup.Any() ? _tagsInGroup.Max(Panel.GetZIndex) : ElementsBaseZindex;
    public HelperPoint(string pointId)
    {
        InitializeComponent();
        PointId = pointId;
        _tagsInGroup = new List<ElementTag>();
    }

    public string PointId { get; }

    public void AddTagToGroup(ElementTag tag)
    {
        // A tag belongs to at most one group, so it is removed from its old group, which then
        // repositions its remaining tags.
        if(!ReferenceEquals(tag.TagGroup, this))
            tag.TagGroup?.DeleteTagFromGroup(tag);
        
        tag.SetPositionId(this);

        // Removing before adding moves a tag that is already in the group to the end, so it gets
        // the highest z-index and the largest offset, and the group never holds it twice.
        _tagsInGroup.Remove(tag);
        _tagsInGroup.Add(tag);

        // Every tag is repositioned because the index of each tag sets both its offset and its
        // z-index.
        _tagsInGroup.ForEach(PositionTag);
    }

    public void DeleteTagFromGroup(ElementTag tag)
    {
        if (!_tagsInGroup.Contains(tag))
            return;

        _tagsInGroup.Remove(tag);

        // The indices close up after a removal, so the remaining tags are restacked with no gap.
        _tagsInGroup.ForEach(PositionTag);
    }

    private void PositionTag(ElementTag tag)
    {
        var index = _tagsInGroup.IndexOf(tag);

        // To slightly shift the position of the tag to the right to a centroid point
        // the tags have to overlap, therefore each tag after the first will be positioned at increments
        // of their width and height across the centroid to overlap each other.
        var diagonalOffset = new Vector(tag.ActualWidth / 5d * index, tag.ActualHeight / 5d * index);

        MoveToCentroid(tag, GetCentroidPoint(this) + diagonalOffset);

        // A later index is drawn above an earlier one, starting from 95.
        tag.SetValue(Panel.ZIndexProperty, ElementsBaseZindex + index);
    }

    private void MoveToCentroid(FrameworkElement control, Point targetPoint)
    {
        // Get the control's width and height
        var w = control.ActualWidth;
        var h = control.ActualHeight;

        // Set position to be half the width of the control away from the target width
        // and half the height away from the target height
        var newPoint = new Point(targetPoint.X - w / 2, targetPoint.Y - h / 2);

        // Move the control away by half its bounds to ensure that the control's
        // absolute centroid is touching the target point.
        MoveToPoint(control, newPoint);
    }

    private void MoveToPoint(FrameworkElement control, Point targetPoint)
    {
        Canvas.SetTop(control, targetPoint.Y);
        Canvas.SetLeft(control, targetPoint.X);
    }

    private Point GetCentroidPoint(Control control)
    {
        // For manually created controls that have not been rendered yet,
        // forcing a measure and arrange of the UI element to caclulate
        // the control's width and height. This can be skipped or does
        // nothing for controls that have been rendered already.
        if (control.ActualHeight <= 0d && control.ActualWidth <= 0d)
        {
            control.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            control.Arrange(new Rect(0, 0, control.DesiredSize.Width, control.DesiredSize.Height));
        }

        // Get control properties
        var top = Canvas.GetTop(control);
        var left = Canvas.GetLeft(control);
        var w = control.ActualWidth;
        var h = control.ActualHeight;

        // Calculate the centroid
        var centroid = new Point(left + w / 2, top + h / 2);

        return centroid;
    }


    /// <summary>
    /// Clear the tag group.
    /// </summary>
    public void ClearTagGroup()
    {
        // Tags are not repositioned, and each tag's own group reference is left unchanged.
        _tagsInGroup.Clear();
    }

    /// <summary>
    /// Gets the next tag in the group. If there is only one tag in the group, then that instance is
    /// returned. If its the last tag in the group, then it returns the first tag in the group. If the
    /// active tag is not in the group, then it returns null
    /// </summary>
    /// <param name="activeTag">Tag to find the next in the group</param>
    /// <returns>Next tag in group or topmost tag, null if active tag is not in group</returns>
    public ElementTag GetNextInGroup(ElementTag activeTag)
    {
        if (_tagsInGroup == null || !_tagsInGroup.Contains(activeTag))
            return null;


        var index = _tagsInGroup.IndexOf(activeTag);
        // The modulo wraps the last tag back to the first. A single tag returns itself.
        return _tagsInGroup[(index + 1) % _tagsInGroup.Count];
    }

    /// <summary>
    /// Returns the index of an element tag inside the group, -1 if not found.
    /// </summary>
    /// <param name="elementTag"></param>
    /// <returns></returns>
    public int IndexOf(ElementTag elementTag)
    {
        if (_tagsInGroup == null)
            return -1;

        return _tagsInGroup.IndexOf(elementTag);
    }
}
