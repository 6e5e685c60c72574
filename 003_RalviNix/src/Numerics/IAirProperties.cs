/*
 * Read-only air density and viscosity exposed to calculations as plain doubles.
 */
namespace Numerics
{
    internal interface IAirProperties
    {
        double AirDensity { get; }
        double AirViscosity { get; }

    }
}
