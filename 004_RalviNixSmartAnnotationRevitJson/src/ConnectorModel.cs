/*
 * Pairs an origin point with a list of integer references; both start null.
 */
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class ConnectorModel
    {
        public XYZModel Origin { get; set; }
        public List<int> AllRefs { get; set; }
    }
}
