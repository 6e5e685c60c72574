/*
 * Named group of dimensions with a chain path number; each new group gets a fresh GUID string id
 * and an empty list, and deserialized JSON replaces both when present.
 */
using System;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels;

public class DimensionGroupModel
{
    public DimensionGroupModel()
    {
        this.Dimensions = new List<DimensionModel>();
        this.Id = Guid.NewGuid().ToString();
    }

    public string Id { get; set; }
    public int ChainPathId { get; set; }
    public List<DimensionModel> Dimensions { get; set; }
}
