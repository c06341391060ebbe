/// <summary>
/// Client constant enums for server id, platform codes, platform family, pay result and prop box
/// kinds.
/// </summary>
public enum SERVER_ID
{
    SERVER_ID_1 = 1,
}

public enum PLATFORM_ENUM
{
    iPhone = 1,
    WM = 2,
    S60 = 3,
    Android = 4,
    Oms = 5,
    /// <summary>
    /// These take implicit values after Oms, so M8 is 6 and Win8 is 12.
    /// </summary>
    M8,
    IPAD,
    WP7,
    AndriodPad,
    AndroidTV,
    WebGame,
    Win8,
    /// <summary>
    /// Hex codes give other 99, Web 254 and PC 255.
    /// </summary>
    other = 0x63,
    Web = 0xfe,
    PC = 0xff,
}

public enum PLATFORM_TYPE
{
    PLATFORM_TYPE_PC,
    PLATFORM_TYPE_IOS,
    PLATFORM_TYPE_ANDROID
}

public enum PayResult1
{
    Success
}

public enum ProbBoxType
{
    Blood,
    Bullet,
    BulletUnlimit,
    SpeedUp,
    Nuclear,
    Shield,
    Lucky
}
