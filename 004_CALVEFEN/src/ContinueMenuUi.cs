using EZData;

/// <summary>
/// An empty data context with no bound values of its own.
/// </summary>
public class ContinueMenuUi : Context
{
}
