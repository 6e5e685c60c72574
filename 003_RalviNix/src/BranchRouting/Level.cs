namespace BranchRouting
{
    /// <summary>
    /// A level of the schematic: a Revit level, or one made for elements outside the levels.
    /// </summary>
    public class Level : HideableLevel
    {
        public Level()
        {
        }

        public Level(Autodesk.Revit.DB.Level level)
        {
            Id = level.Id.IntegerValue;
            Name = level.Name;
            Elevation = level.Elevation;
            ElevationProjectUnit = level.ProjectElevation;
            Active = true;
        }
    }
}
