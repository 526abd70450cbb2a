/*
 * Selects no axis, or a single X, Y or Z axis.
 */
namespace Fungus
{
    public enum iTweenAxis
    {
        None,
        X,
        Y,
        Z
    }
}
