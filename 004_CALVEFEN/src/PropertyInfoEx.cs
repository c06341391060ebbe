/*
 * An empty EZData data context that declares no properties or commands of its own.
 */
using EZData;

public class PropertyInfoEx : Context
{
}
