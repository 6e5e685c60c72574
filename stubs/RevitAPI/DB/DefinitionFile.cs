// Stand-in for Revit's Autodesk.Revit.DB.DefinitionFile: a shared parameter file: groups of external definitions, saved as tab-separated lines.
namespace Autodesk.Revit.DB
{
    public class DefinitionFile
    {
        private DefinitionFile(string filename)
        {
            Filename = filename;
            Groups = new DefinitionGroups(this);
        }
        public string Filename { get; }
        public DefinitionGroups Groups { get; }
        public static DefinitionFile Load(string filename)
        {
            var file = new DefinitionFile(filename);
            var groups = new Dictionary<string, DefinitionGroup>();
            foreach (var line in File.ReadAllLines(filename))
            {
                var parts = line.Split('\t');
                if (parts[0] == "GROUP" && parts.Length >= 3)
                    groups[parts[1]] = file.Groups.AddGroup(parts[2]);
                else if (parts[0] == "PARAM" && parts.Length >= 6 && groups.TryGetValue(parts[5], out var group))
                    group.Definitions.AddLoaded(new ExternalDefinition(parts[2], new Guid(parts[1]), new ForgeTypeId(parts[3])));
            }
            return file;
        }
        /// <summary>
        /// Writes only GUID, name, data type and group of each definition, so Description and
        /// Visible set at creation are lost, while Revit's file keeps them in further columns under
        /// a META header.
        /// </summary>
        internal void Save()
        {
            var lines = new List<string>();
            var groupIndex = 1;
            foreach (var group in Groups)
            {
                var id = (groupIndex++).ToString();
                lines.Add($"GROUP\t{id}\t{group.Name}");
                foreach (ExternalDefinition definition in group.Definitions)
                    lines.Add($"PARAM\t{definition.GUID}\t{definition.Name}\t{definition.GetDataType().TypeId}\t\t{id}");
            }
            File.AppendAllText(Filename, string.Empty);
            var existing = File.ReadAllLines(Filename).Where(l => !l.StartsWith("GROUP\t") && !l.StartsWith("PARAM\t"));
            File.WriteAllLines(Filename, existing.Concat(lines));
        }
    }
}
