/// <summary>
/// Round phases; UIManager starts a round in Intro if it has one, else GamePlay.
/// </summary>
public enum GameState
{
    Intro,
    GamePlay,
    GameOver
}
