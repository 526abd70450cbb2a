/*
 * Six comparison operators for comparing values in the Fungus namespace.
 */
using UnityEngine;

namespace Fungus
{
    public enum CompareOperator
    {
        Equals,
        NotEquals,
        LessThan,
        GreaterThan,
        LessThanOrEquals,
        GreaterThanOrEquals
    }
}
