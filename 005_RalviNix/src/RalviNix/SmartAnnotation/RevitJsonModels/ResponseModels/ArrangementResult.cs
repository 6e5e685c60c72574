/*
 * Abstract base for arrangement results; every subclass, such as ShapeResult, inherits its Type
 * string.
 */
using System;

namespace RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels
{
    public abstract class ArrangementResult
    {
        public string Type { get; set; }
    }
}
