// Stand-in for Revit's Autodesk.Revit.DB.DefinitionGroup: a group of a shared parameter file.
namespace Autodesk.Revit.DB
{
    public class DefinitionGroup
    {
        internal DefinitionGroup(string name, DefinitionFile file)
        {
            Name = name;
            Definitions = new Definitions(file);
        }
        public string Name { get; }
        public Definitions Definitions { get; }
    }
}
