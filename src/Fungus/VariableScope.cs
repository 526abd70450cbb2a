/*
 * Two visibility levels, private or public, for Fungus variables.
 */
namespace Fungus
{
    public enum VariableScope
    {
        Private,
        Public
    }
}
