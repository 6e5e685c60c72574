/*
 * Describes a connector profile by type, width, height and radius, and derives a size value from
 * them.
 */
using Autodesk.Revit.DB;
using System;

namespace RalviNix.SmartAnnotation.Managers
{
    public struct ConnectorSize
    {
        public ConnectorProfileType Type;

        public double Width;

        public double Height;

        public double Radius { get; set; }

        /// <summary>
        /// Rectangular and oval profiles return Width times Height, round profiles return pi times
        /// Radius squared, and any other type returns 0; for example, Radius 0.5 gives about 0.785.
        /// </summary>
        public double Diameter
        {
            get
            {
                if (Type == ConnectorProfileType.Rectangular)
                    return Width * Height;
                else if (Type == ConnectorProfileType.Oval)
                    return Width * Height;
                else if (Type == ConnectorProfileType.Round)
                    return Math.PI * Math.Pow(Radius, 2);
                else
                    return 0;
            }
        }
    }
}
