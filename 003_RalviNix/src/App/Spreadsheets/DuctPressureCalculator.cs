/*
 * Fills a duct model's pressure-loss fields: velocity pressure and fitting loss come from velocity
 * and the total loss coefficient, then friction loss per metre and straight-run loss come from a
 * friction factor of roughness, hydraulic diameter and Reynolds number. Inputs go to SI units
 * first and results go back to internal units.
 */
using Autodesk.Revit.DB;
using BranchRouting;
using Numerics;
using System;

namespace App.Spreadsheets
{
    internal class DuctPressureCalculator
    { 
        readonly double roughness;
        readonly Document revitDocument;

        readonly IAirProperties airProperties;

        public DuctPressureCalculator(double roughness, Document revitDocument)
        {
            this.roughness = roughness;
            this.revitDocument = revitDocument;

            airProperties = new DuctSettingsProvider(revitDocument);
        }

        public void CalculatePressureDrop(IPressureLossData model)
        {
            double velocity = UnitConverter.ToMetersPerSecond(model.Velocity);

            // A zero or non-finite velocity leaves every output of the model unchanged.
            if (velocity == 0 || double.IsNaN(velocity) || double.IsInfinity(velocity))
            {
                return;
            }

            double velocityPressure = 0.6 * Math.Pow(velocity, 2);
            model.VelocityPressure = UnitConverter.ToInternalPascals(velocityPressure);

            double fittingPressureDrop = velocityPressure * model.TotalK;
            model.FittingPressureDrop = UnitConverter.ToInternalPascals(fittingPressureDrop);

            double roughnessMm = UnitConverter.ToMillimeters(roughness);
            double length = UnitConverter.ToMeters(model.Length);

            // From here on, a bad length or diameter keeps the fitting results already written but
            // leaves the friction and straight losses unset.
            if (length == 0 || double.IsNaN(length) || double.IsInfinity(length))
            {
                return;
            }

            double diameter = UnitConverter.ToMillimeters(model.HydraulicDiameter);

            if (diameter == 0 || double.IsNaN(diameter) || double.IsInfinity(diameter))
            {
                return;
            }

            // Diameter is in mm and velocity in m/s: 200 mm at 5 m/s gives 66,400, and with 0.09
            // mm roughness the factor is about 0.0216, above 0.018, so the next step keeps it
            // unchanged.
            double reynolds = 66.4 * diameter * velocity;
            double frictionFactor = 0.11 * Math.Pow(roughnessMm / diameter + 68 / reynolds, 0.25);
            frictionFactor = (frictionFactor > 0.018 || frictionFactor == 0) ? frictionFactor : 0.85 * frictionFactor + 0.0028;
            double density = UnitConverter.ToKilogramsPerCubicMeter(airProperties.AirDensity);

            // Dividing 1000 by the diameter turns millimetres into a per-metre value; the example
            // above with density 1.2 gives about 1.62 Pa/m before the adjustment factor.
            double frictionLoss = frictionFactor * (1000 / diameter) * density * Math.Pow(velocity, 2) / 2;
            frictionLoss *= model.FrictionLossAdjFactor;

            model.FrictionLoss = UnitConverter.ToInternalPascalsPerMeter(frictionLoss);

            double straightPressureDrop = frictionLoss * length;
            model.StraightPressureDrop = UnitConverter.ToInternalPascals(straightPressureDrop);
        }
    }
}
