/// <summary>
/// The level score page; the warehouse's upgrade buttons give it to the main menu as the page to go
/// back to.
/// </summary>
public class LevelScoreMenu : MenuPage
{
}
