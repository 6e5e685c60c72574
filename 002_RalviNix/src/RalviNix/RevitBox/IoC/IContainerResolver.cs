namespace RalviNix.RevitBox.IoC
{
    /// <summary>
    /// Container the command info carries; no member is read yet.
    /// </summary>
    public interface IContainerResolver
    {
    }
}
