/*
 * Reports the outcome of a tag regeneration task: its success and cancel flags, a task state
 * string and one TagResultInformation per element with offsets and leader points. The constructor
 * creates the result list empty, so a result holding no tags still has a list unless it is set to
 * null.
 */
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels
{
    public class RegeneratedTagsResult
    {
        public RegeneratedTagsResult()
        {
            result = new List<TagResultInformation>();
        }
        public bool success { get; set; }
        public List<TagResultInformation> result { get; set; }
        public string errorMessage { get; set; }
        public bool canceled { get; set; }
        public string taskState { get; set; }
    }
    public class TagResultInformation
    {
        public int ElementId { get; set; }
        public bool IsDifference { get; set; }
        public double Dx { get; set; }
        public double Dy { get; set; }
        public double Dz { get; set; }
        public bool Leader { get; set; }
        public bool AutomaticLeader { get; set; }
        //leader end point
        public double LeaderEndPointX { get; set; }
        public double LeaderEndPointY { get; set; }
        public double LeaderEndPointZ { get; set; }
        //elbow point
        public double ElbowPointX { get; set; }
        public double ElbowPointY { get; set; }
        public double ElbowPointZ { get; set; }
        /// <summary>
        /// An int rather than a bool, so it can hold values other than zero and one.
        /// </summary>
        public int IsFeasible { get; set; }
    }
}
