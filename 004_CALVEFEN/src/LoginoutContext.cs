/*
 * Empty binding context; its constructor takes the ViewModel but keeps nothing.
 */
using EZData;

public class LoginoutContext : Context
{
    public LoginoutContext(ViewModel viewModel)
    {
    }
}
