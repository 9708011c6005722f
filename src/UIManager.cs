using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level and round choice, the coin count and the end-of-round panels.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager _instance;

    public int selectedLevel;
    public int selectedRound;

    public Text coinsText;
    public GameObject levelCompletedPanel;
    public GameObject levelFailedPanel;

    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// The level button: a locked level is not taken.
    /// </summary>
    public void SelectLevel(int levelIndex)
    {
        if (!GameManager._instance.levelManager.myLevels[levelIndex].IsUnlocked())
        {
            Debug.Log("Level " + levelIndex + " is locked");
            return;
        }
        selectedLevel = levelIndex;
    }

    /// <summary>
    /// The round button: a locked round is not taken; an open one is shown and its play begins,
    /// with the intro where the round has one.
    /// </summary>
    public void SelectRound(int roundIndex)
    {
        if (!GameManager._instance.IsRoundUnlock(selectedLevel, roundIndex))
        {
            Debug.Log("Round " + roundIndex + " of level " + selectedLevel + " is locked");
            return;
        }
        selectedRound = roundIndex;
        GameManager._instance.SelectLevelAndRound(selectedLevel, roundIndex);
        levelCompletedPanel.SetActive(false);
        levelFailedPanel.SetActive(false);
        SingleRound round = GameManager._instance.GetSelectedLevel().selectedRound;
        CoinsRemaining(round.totalCoinsAvailable);
        GameManager.MyGameState = round.hasIntro ? GameState.Intro : GameState.GamePlay;
        PlayerController._instance.StartGame();
    }

    public void CoinsRemaining(int coins)
    {
        coinsText.text = coins.ToString();
    }

    public void LevelCompleted()
    {
        levelCompletedPanel.SetActive(true);
    }

    public void LevelFailed()
    {
        levelFailedPanel.SetActive(true);
    }
}
