/// <summary>
/// Result codes for a payment attempt; only success is defined.
/// </summary>
public enum PayResult
{
    // 成功并交付
    Success = 0,
}
