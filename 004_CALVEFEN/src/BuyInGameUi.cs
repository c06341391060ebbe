/*
 * An empty EZData context that adds no properties or behavior to Context.
 */
using EZData;

public class BuyInGameUi : Context
{
}
