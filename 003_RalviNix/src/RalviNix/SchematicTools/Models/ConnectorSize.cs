/*
 * Holds a connector's profile shape and dimensions, and computes its cross-sectional area from
 * whichever dimensions match that shape.
 */
using Autodesk.Revit.DB;
using System;


namespace RalviNix.SchematicTools.Models
{
    public struct ConnectorSize
    {
        public ConnectorProfileType Type;
        public double Width;
        public double Height;
        public double Radius { get; set; }

        /// <summary>
        /// Returns an area, not a diameter: rectangular gives Width·Height, oval π·Width·Height/4,
        /// round π·Radius², and any other profile 0.
        /// </summary>
        public double Diameter
        {
            get
            {
                if (Type == ConnectorProfileType.Rectangular)
                {
                    return (Width * Height);
                }
                else if (Type == ConnectorProfileType.Oval)
                {
                    return (Math.PI * Width * Height) / 4;
                }
                else if (Type == ConnectorProfileType.Round)
                {
                    return Math.PI * Math.Pow(Radius, 2);
                }
                return 0;
            }
        }
    }
}
