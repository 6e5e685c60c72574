/*
 * Wraps another schematic drawer and forwards every draw call to it, while recording the editable
 * parameter values passed with edges and nodes, grouped by their parameter. ActiveValues flattens
 * those groups; drawing a parameter drops its group after forwarding, and Clear drops all groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Numerics;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Parameters;

#nullable disable
namespace App.Spreadsheets
{
  internal class SchematicValueTracker : ISchematicDrawer
  {
    private readonly ISchematicDrawer drawer;
    private readonly Dictionary<IElementParameter, IList<IEditableParameterValue>> valuesByParameter;

    public IEnumerable<IEditableParameterValue> ActiveValues => valuesByParameter.SelectMany(entry => entry.Value);

    public SchematicValueTracker(ISchematicDrawer innerDrawer)
    {
      drawer = innerDrawer;
      valuesByParameter = new Dictionary<IElementParameter, IList<IEditableParameterValue>>();
    }

    public void DrawEdge(
      ISchematicEdge edge,
      Point start,
      Point end,
      SchematicDrawOptions options,
      IEnumerable<IParameterValue> values)
    {
      // Materializing the sequence once lets it be enumerated for tracking and then handed to the
      // inner drawer without re-running a lazy source.
      List<IParameterValue> parameterValues = values.ToList();
      foreach (IParameterValue value in parameterValues)
        TrackValue(value);
      drawer.DrawEdge(edge, start, end, options, parameterValues);
    }

    public void DrawNode(ISchematicNode node, Point position, SchematicDrawOptions options, IEnumerable<IParameterValue> values)
    {
      List<IParameterValue> parameterValues = values.ToList();
      foreach (IParameterValue value in parameterValues)
        TrackValue(value);
      drawer.DrawNode(node, position, options, parameterValues);
    }

    public void DrawParameter(IElementParameter parameter)
    {
      drawer.DrawParameter(parameter);
      // A parameter never seen with an edge or node is only forwarded.
      if (!valuesByParameter.ContainsKey(parameter))
        return;
      valuesByParameter.Remove(parameter);
    }

    public void Clear() => valuesByParameter.Clear();

    private void TrackValue(IParameterValue value)
    {
      // The list is created even for a non-editable value, so such a parameter can hold an empty
      // list, which ActiveValues contributes nothing from.
      if (!valuesByParameter.ContainsKey(value.Parameter))
        valuesByParameter.Add(value.Parameter, (IList<IEditableParameterValue>) new List<IEditableParameterValue>());
      switch (value)
      {
        // Duplicates are not filtered; the same value passed twice is listed twice.
        case IEditableParameterValue _:
          valuesByParameter[value.Parameter].Add((IEditableParameterValue) value);
          break;
      }
    }
  }
}
