/*
 * Parameterless, void-returning delegate raised when a variable's context changes.
 */
namespace EZData
{
    public delegate void VariableContextChangeDelegate();
}
