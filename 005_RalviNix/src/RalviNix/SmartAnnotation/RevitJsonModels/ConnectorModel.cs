/*
 * Holds a connector's origin point and its list of reference strings.
 */
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels
{    
    public class ConnectorModel
    {
        public XYZModel Origin { get; set; }
        public List<string> AllRefs { get; set; }
    }
}
