// The start: does Unity's part and no more. It builds the game's scene in code (art left out), fills
// the scripts' fields, activates the scene so Awake runs, presses the level and round buttons, runs
// frames and passes on the player's flicks. Everything else runs through the game's own classes.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Drives one run from the command line: a level, a round and a list of flicks go in, and a short
/// summary of the outcome is printed.
/// </summary>
public static class Program
{
    /// <summary>
    /// Kept static so Main can press it after Load has created it and attached its purchase
    /// listeners.
    /// </summary>
    public static IAPButton buyButton;

    public static int Main(string[] args)
    {
        // Parsed before the checks so one test covers every flick. For example, "3,4.5" gives {3,
        // 4.5}, while "3" (one part) or "a,2" (NaN) fails the length or NaN test below.
        // InvariantCulture keeps the dot as the decimal separator whatever the machine's locale.
        float[][] flicks = args.Skip(2).Select(a => a.Split(',').Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : float.NaN).ToArray()).ToArray();
        // Three arguments is the minimum, so at least one flick is always required.
        if (args.Length < 3 || !int.TryParse(args[0], out int level) || !int.TryParse(args[1], out int round)
            || flicks.Any(f => f.Length != 2 || f.Any(float.IsNaN)))
            return Usage();
        Load();
        var levels = GameManager._instance.levelManager.myLevels;
        // Checked only after Load, because the bounds come from the built scene: level 0 has
        // rounds 0 to 2, and level 1 has rounds 0 and 1.
        if (level < 0 || level >= levels.Count || round < 0 || round >= levels[level].myRounds.Count)
            return Usage();

        UIManager ui = UIManager._instance;
        // A round counts as over once either end panel is showing; Load hides both before play.
        Func<bool> roundOver = () => ui.levelCompletedPanel.activeSelf || ui.levelFailedPanel.activeSelf;
        // A locked level gets one purchase attempt. The result reaches GameManager through the
        // listeners Load attached: UnlockLevelSuccess(1) on completion, UnlockLevelFailure on
        // failure.
        if (!levels[level].IsUnlocked())
            buyButton.PurchaseProduct();
        ui.SelectLevel(level);
        // SelectLevel ignores a locked level and SelectRound ignores a locked round, so each step
        // reads the selection back before going on.
        if (ui.selectedLevel == level)
            ui.SelectRound(round);
        if (ui.selectedLevel == level && ui.selectedRound == round)
        {
            // Gives a round with an intro up to 10 seconds of game time to reach GamePlay; Run
            // stops early once it does.
            Engine.Run(10, () => GameManager.MyGameState == GameState.GamePlay);
            // Flicks still left when a panel appears are never sent.
            foreach (float[] flick in flicks.TakeWhile(f => !roundOver()))
            {
                // A flick is applied only after the player is back in the aiming state.
                Engine.Run(10, () => PlayerController.MyState == PlayerState.Aiming);
                // Each flick is an x,y velocity with z fixed at 0, so "4,6" becomes (4, 6, 0).
                GameManager._instance.VelocityToApply(new Vector3(flick[0], flick[1], 0));
                // Waits for the shot to settle, either back to aiming for the next coin or the
                // round over, for at most 10 seconds per flick.
                Engine.Run(10, () => PlayerController.MyState == PlayerState.Aiming || roundOver());
            }
        }

        // Printed even when the level or round was refused, in which case the lines show the state
        // with no play.
        Console.WriteLine("Coins: " + ui.coinsText.text);
        Console.WriteLine("Panel: " + (ui.levelCompletedPanel.activeSelf ? "level completed" : ui.levelFailedPanel.activeSelf ? "level failed" : "none"));
        Console.WriteLine("Stars saved: " + levels[level].myRounds[round].GetStarsEarned());
        Console.WriteLine("Underwater effect: " + (GameManager._instance.underwaterEffect.enableEffect ? "on" : "off"));
        // The bound test comes first so IsRoundUnlock is never asked about a round past the
        // level's last; the last round always prints no.
        Console.WriteLine("Next round open: " + (round + 1 < levels[level].myRounds.Count && GameManager._instance.IsRoundUnlock(level, round + 1) ? "yes" : "no"));
        return 0;
    }

    /// <summary>
    /// Exit code 1 covers malformed arguments as well as an out-of-range level or round.
    /// </summary>
    static int Usage()
    {
        Console.Error.WriteLine("usage: dotnet run --project example -- LEVEL ROUND X,Y [X,Y ...]   (one flick velocity a coin)");
        return 1;
    }

    /// <summary>
    /// The scene: camera, two levels (the second locked) of a few rounds, each round a glass between
    /// two floor triggers and three star triggers on a good flick's way, then the game's managers.
    /// </summary>
    public static void Load()
    {
        // The root stays inactive while the scene is built, so no script's Awake runs before its
        // fields are filled. Activating it at the end wakes everything at once.
        GameObject scene = new GameObject("Scene");
        scene.SetActive(false);

        GameObject cam = Add("Main Camera", scene.transform);
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraController>();
        UnderwaterEffect effect = cam.AddComponent<UnderwaterEffect>();
        Engine.Set(effect, "mat", new Material { name = "Underwater" });

        GameManager gameManager = Add("GameManager", scene.transform).AddComponent<GameManager>();
        gameManager.underwaterEffect = effect;
        // Two levels: only level 0 gets the special effect and two backgrounds, and level 1 gets
        // none.
        for (int l = 0; l < 2; l++)
        {
            SingleLevel level = new SingleLevel { levelIndex = l, levelEnv = Add("Level" + l, gameManager.transform) };
            Engine.Set(level, "useSpecialEffect", l == 0);
            Engine.Set(level, "changeBackgroundFrom", 2);
            Engine.Set(level, "backgrounds", l == 0 ? new[] { Add("Background0", level.levelEnv.transform), Add("Background1", level.levelEnv.transform) } : new GameObject[0]);
            // 3 - l rounds, which is three for level 0 and two for level 1.
            for (int r = 0; r < 3 - l; r++)
            {
                // Rounds hang under the GameManager, not under the level's environment object, and
                // only round 1 restricts panning.
                SingleRound round = new SingleRound { levelIndex = l, roundIndex = r, myRound = Add("Level" + l + "Round" + r, gameManager.transform),
                    hasIntro = true, introStartPosX = -5, introEndPosX = 10, finalPosX = 2, restrictPan = r == 1, camRightPanUnits = 6 };
                Transform t = round.myRound.transform;
                // Positions are local to the round object, which sits at the origin. The glass
                // spans x 7.25 to 8.75 at y -1.5, and a coin entering it calls SuccessfullyPotted.
                Trigger("Glass", t, 8, -1.5f, 1.5f, 1, gameManager.SuccessfullyPotted).AddComponent<SingleGlass>();
                // The two floors at y -4 span x -13 to 7 and x 10 to 30; a coin touching either
                // calls FailedToPot.
                Trigger("FloorLeft", t, -3, -4, 20, 1, gameManager.FailedToPot);
                Trigger("FloorRight", t, 20, -4, 20, 1, gameManager.FailedToPot);
                // Three 1 by 1 star triggers, at x 2, 4 and 6, each calling AddStar.
                Trigger("Star", t, 2, 3.3f, 1, 1, gameManager.AddStar);
                Trigger("Star", t, 4, 4.1f, 1, 1, gameManager.AddStar);
                Trigger("Star", t, 6, 2.5f, 1, 1, gameManager.AddStar);
                level.myRounds.Add(round);
            }
            gameManager.levelManager.myLevels.Add(level);
        }

        // The inactive parent keeps the coin template out of physics and script messages; it
        // serves only as the original for cloning.
        GameObject prefabs = Add("Prefabs", scene.transform);
        prefabs.SetActive(false);
        GameObject coin = Add("Coin", prefabs.transform);
        coin.AddComponent<Rigidbody2D>();
        // The body is what lets trigger overlaps count, since a pair needs a trigger and a body;
        // the box is 0.5 by 0.5.
        coin.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        GameController gameController = Add("GameController", scene.transform).AddComponent<GameController>();
        // The prefab field holds the CoinManager component, and cloning a component copies its
        // whole object.
        gameController.coinPrefab = coin.AddComponent<CoinManager>();
        gameController.coinInitialPosition = Add("CoinStart", gameController.transform).transform;
        gameController.handAnimator = Add("Hand", gameController.transform).AddComponent<Animator>();
        Add("Player", scene.transform).AddComponent<PlayerController>();

        UIManager ui = Add("UI", scene.transform).AddComponent<UIManager>();
        ui.coinsText = Add("Coins", ui.transform).AddComponent<Text>();
        ui.levelCompletedPanel = Add("LevelCompleted", ui.transform);
        ui.levelFailedPanel = Add("LevelFailed", ui.transform);
        // Both panels start hidden because roundOver reads them.
        ui.levelCompletedPanel.SetActive(false);
        ui.levelFailedPanel.SetActive(false);
        // Buys level 1: completion unlocks it, and failure passes the product and reason on to
        // UnlockLevelFailure.
        buyButton = Add("BuyLevel1", ui.transform).AddComponent<IAPButton>();
        buyButton.productId = "Level 1";
        buyButton.onPurchaseComplete.AddListener(() => gameManager.UnlockLevelSuccess(1));
        buyButton.onPurchaseFailed.AddListener(gameManager.UnlockLevelFailure);

        GameObject sound = Add("Sound", scene.transform);
        Engine.Set(sound.AddComponent<SoundManagerNew>(), "oneShotOrigin", sound.transform);
        // SoundManager.Play looks clips up by name, so these names must match the names the game
        // asks for.
        Engine.Set(sound.AddComponent<SoundManager>(), "clips", new[] { new AudioClip { name = "CoinFlick" }, new AudioClip { name = "CoinSpin" } });

        // Waking runs Awake and then OnEnable on each script, parents before children, now that
        // every field is set.
        scene.SetActive(true);
    }

    /// <summary>
    /// Sets the parent first and then the local position, so x and y are relative to the parent.
    /// </summary>
    static GameObject Add(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Builds a box trigger whose TriggerScriptWithName has triggeredName "Coin" and reaction as
    /// its listener.
    /// </summary>
    static GameObject Trigger(string name, Transform parent, float x, float y, float width, float height, UnityAction reaction)
    {
        GameObject go = Add(name, parent, x, y);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(width, height);
        TriggerScriptWithName trigger = go.AddComponent<TriggerScriptWithName>();
        trigger.triggeredName = "Coin";
        trigger.OnTriggered.AddListener(reaction);
        return go;
    }
}
