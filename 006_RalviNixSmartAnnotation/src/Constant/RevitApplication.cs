using Autodesk.Revit.ApplicationServices;
using Serilog;

namespace RalviNix.SmartAnnotation.Constant
{
    /// <summary>
    /// What the add-in keeps of the running host: its log and geometric tolerances. Set by Init at the
    /// start of a job; before that the logger is Serilog's shared one and the tolerance Revit's default.
    /// </summary>
    public static class RevitApplication
    {
        public static ILogger Logger { get; private set; } = Log.Logger;

        /// <summary>
        /// Curves shorter than this (feet) cannot be drawn by the host.
        /// </summary>
        public static double ShortCurveTolerance { get; private set; } = 0.00256;

        /// <summary>
        /// Distance (feet) a leader end keeps from the start of a run, when the run is long enough.
        /// </summary>
        public static double OffsetFromStartEndRoute { get; private set; } = 1.0;

        public static void Init(Application application, ILogger logger)
        {
            Logger = logger;
            ShortCurveTolerance = application.ShortCurveTolerance;
        }
    }
}
