// Stand-in for Revit's Autodesk.Revit.UI.RevitCommandId: names a host command.
namespace Autodesk.Revit.UI
{
    public class RevitCommandId
    {
        private RevitCommandId(string name)
        {
            Name = name;
        }
        public string Name { get; }
        public static RevitCommandId LookupPostableCommandId(PostableCommand postableCommand) => new RevitCommandId(postableCommand.ToString());
    }
}
