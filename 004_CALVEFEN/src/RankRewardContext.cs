using EZData;

public class RankRewardContext : Context
{
    public RankRewardContext(ViewModel viewModel)
    {
    }
}
