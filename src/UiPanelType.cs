/// <summary>
/// Empty shows no panel, used between death and the game-over screen.
/// </summary>
public enum UiPanelType
{
    Menu, InGame, Empty, Pause, GameOver
}
