/*
 * Connector origin point with a list of id strings; neither is created here, so both stay null
 * until set.
 */
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels;

public class ConnectorModel
{
    public XYZModel Origin { get; set; }

    public List<string> AllRefs { get; set; } // Reference id list
}
