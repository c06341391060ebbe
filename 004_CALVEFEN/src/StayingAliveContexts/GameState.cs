namespace StayingAliveContexts
{
  public enum GameState
  {
    /// <summary>
    /// Declaration order sets the values; MainMenu is 0 and the default.
    /// </summary>
    MainMenu, //主菜单状态
    Settings, //设置状态
    Game, //游戏状态
    Paused, //游戏暂停
    GameOver //游戏结束
  }
}
