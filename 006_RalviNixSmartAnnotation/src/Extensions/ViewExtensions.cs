/*
 * View helpers for reading the discipline safely, getting active crop boundaries, and building a
 * ViewPlane from the view's origin and axes.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;
using System;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Extensions;

static class ViewExtensions
{
  public static ViewDiscipline GetDiscipline(this View view)
  {
    // Any exception thrown while reading Discipline is swallowed, and Coordination is returned
    // instead.
    try
    {
      return view.Discipline;
    }
    catch (Exception)
    {
      return ViewDiscipline.Coordination;
    }
  }

  public static IList<CurveLoop> GetActiveCropBoundaries(this View view)
  {
    // When cropping is inactive, an empty list is returned instead of the stored crop shape.
    if (!view.CropBoxActive) return new List<CurveLoop>();
    return view.GetCropRegionShapeManager().GetCropShape();
  }

  public static ViewPlane CreatePlane(this View view)
  {
    return new ViewPlane(view.Origin, view.ViewDirection, view.RightDirection, view.UpDirection);
  }
}
