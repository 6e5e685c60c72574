namespace RalviNix.SmartAnnotation.Algorithms.DbScan
{
    /// <summary>
    ///     Kind of point.
    /// </summary>
    public enum PointType
    {
        /// <summary>
        /// Each point takes exactly one of these three kinds; Noise is the first member, so a
        /// default-initialised PointType reads as Noise.
        /// </summary>
        Noise,
        Core,
        Border
    }
}
