/*
 * Parameterless delegate with no return value, named Command in EZData.
 */
namespace EZData
{
    public delegate void Command();
}
