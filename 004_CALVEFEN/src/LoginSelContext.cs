/*
 * Empty binding context; its constructor takes the ViewModel but keeps nothing.
 */
using EZData;

public class LoginSelContext : Context
{
    public LoginSelContext(ViewModel viewModel)
    {
    }
}
