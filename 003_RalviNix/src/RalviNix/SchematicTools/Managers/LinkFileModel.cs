/*
 * Holds one Revit link's state; only Name and the Active flag are serialized, while path, document
 * and instance are rebuilt from live links.
 */
using System.IO;
using Newtonsoft.Json;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Managers;

namespace RalviNix.SchematicTools.Managers
{
    public class LinkFileModel
    {
        public bool Active { get; set; }

        public string Name { get; set; }

        [JsonIgnore]
        public string Path { get; set; }

        [JsonIgnore]
        public Document Document { get; set; }

        [JsonIgnore]
        public RevitLinkInstance LinkInstance { get; set; }
    }
}
