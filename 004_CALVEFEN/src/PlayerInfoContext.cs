/*
 * An empty EZData data context that declares no properties or commands.
 */
using EZData;

public class PlayerInfoContext : Context
{
}
