/*
 * Two flow regimes, laminar and turbulent, fixed at values 0 and 1.
 */
namespace Numerics
{
    internal enum FlowRegime
    {
        Laminar = 0,
        Turbulent = 1,
    }
}
