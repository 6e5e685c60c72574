/*
 * Lets internal client types expose a property name that can be read and set.
 */
namespace Authentication.Client
{
    internal interface INamed
    {
        string PropertyName { get; set; }
    }
}
