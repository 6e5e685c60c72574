/*
 * Pressure-loss record: velocity, length, total K, friction adjustment factor and hydraulic
 * diameter are read-only inputs, while the four settable loss values are results written back into
 * it.
 */
namespace Numerics
{
    internal interface IPressureLossData
    {
        double Velocity { get; }

        double Length { get; }

        double TotalK { get; }

        double FrictionLossAdjFactor { get; }

        double HydraulicDiameter { get; }

        double FrictionLoss { get; set; }

        double StraightPressureDrop { get; set; }

        double VelocityPressure { get; set; }

        double FittingPressureDrop { get; set; }
    }
}
