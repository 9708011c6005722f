/*
 * Exercises the game end to end in a simulated engine, from the flick that pots a coin through
 * stars, unlocks, purchases and sound, down to the small tween, trigger and marker components.
 * Every test starts from Engine.Reset, drives time with Engine.Run or Engine.Frame, and checks
 * state through the GameManager and UIManager singletons or through Engine.log. Play loads the
 * program and selects a level and a round in that order. Make builds a component with its fields
 * set before the object wakes. Parallel runs are disabled because these singletons and the log are
 * shared static state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game does, then the rules those rest on; the rounds run in the example's scene.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test and no state
    /// leaks from the test before it.
    /// </summary>
    public GameTests() => Engine.Reset();

    /// <summary>
    /// Reads the static singleton on each access, so it always gives the instance created by the
    /// latest Program.Load.
    /// </summary>
    static GameManager Game => GameManager._instance;
    static UIManager UI => UIManager._instance;
    static SingleLevel Level(int index) => Game.levelManager.myLevels[index];

    /// <summary>
    /// Loading must come before selection, because the selections act on the managers that
    /// Program.Load creates.
    /// </summary>
    static void Play(int level, int round)
    {
        Program.Load();
        UI.SelectLevel(level);
        UI.SelectRound(round);
    }

    /// <summary>Adds T to go (or a new object) while it is inactive, sets its fields by name, then activates it.</summary>
    static T Make<T>(GameObject go, params object[] fields) where T : Component
    {
        // With no object given, a new one named after the component type is created.
        go ??= new GameObject(typeof(T).Name);
        go.SetActive(false);
        T component = go.AddComponent<T>();
        // Fields come as name and value pairs. An odd count makes fields[i + 1] go out of range.
        for (int i = 0; i < fields.Length; i += 2)
            Engine.Set(component, (string)fields[i], fields[i + 1]);
        go.SetActive(true);
        return component;
    }

    [Fact]
    public void AGoodFlickPotsTheCoinAndCompletesTheRound()
    {
        Play(0, 0);
        Assert.True(Level(0).levelEnv.activeSelf && Level(0).myRounds[0].myRound.activeSelf);
        Assert.False(Level(1).levelEnv.activeSelf || Level(0).myRounds[1].myRound.activeSelf);
        Assert.Equal("2", UI.coinsText.text);
        // The intro is still running at 4.48 simulated seconds and has switched to gameplay by
        // 4.49.
        Engine.Run(4.48f);
        Assert.Equal(GameState.Intro, GameManager.MyGameState);
        Engine.Run(0.01f);
        Assert.Equal(GameState.GamePlay, GameManager.MyGameState);
        Assert.Equal(12, Camera.main.orthographicSize);
        Assert.Equal(2, Camera.main.transform.position.x);

        // This velocity is the one these tests use as a potting shot. Firing spends a coin, so the
        // count drops from 2 to 1.
        Game.VelocityToApply(new Vector3(4, 9, 0));
        Assert.Equal(PlayerState.Shooting, PlayerController.MyState);
        Assert.True(GameController._instance.handAnimator.GetBool("Flick"));
        Assert.Contains("Audio: plays CoinFlick at (0.00, 0.00, 0.00)", Engine.log);
        Assert.Contains("Audio: plays CoinSpin at (0.00, 0.00, 0.00)", Engine.log);
        Assert.Equal("1", UI.coinsText.text);
        Engine.Run(1);
        // Single fails unless exactly one fired coin sits under the start point. The camera is
        // then checked to share that coin's x.
        Transform coin = GameController._instance.coinInitialPosition.GetComponentsInChildren<CoinManager>().Single().transform;
        Assert.Equal(coin.position.x, Camera.main.transform.position.x);
        // The completed panel is asserted to show within the run, and the clean pot earns the full
        // three stars.
        Assert.True(Engine.Run(2, () => UI.levelCompletedPanel.activeSelf));
        Assert.Equal(3, Level(0).myRounds[0].GetStarsEarned());
        Assert.True(Game.IsRoundUnlock(0, 1));
    }

    [Fact]
    public void AMissAimsAgainWhileCoinsRemainAndEndsTheRoundWhenNoneAre()
    {
        Play(0, 0);
        Engine.Run(4.5f);
        // This velocity is the missing shot. The first miss returns to aiming with no failed
        // panel, and the second miss, with no coins left, fails the round.
        Game.VelocityToApply(new Vector3(6, 8, 0));
        Assert.True(Engine.Run(5, () => PlayerController.MyState == PlayerState.Aiming));
        Assert.False(UI.levelFailedPanel.activeSelf);
        Game.VelocityToApply(new Vector3(6, 8, 0));
        Assert.True(Engine.Run(5, () => UI.levelFailedPanel.activeSelf));
        Assert.Equal(GameState.GameOver, GameManager.MyGameState);

        // Once the game is over, a further flick spends nothing and spawns nothing: the count
        // stays 0 and only the two earlier coins exist.
        Game.VelocityToApply(new Vector3(4, 9, 0));
        Assert.Equal("0", UI.coinsText.text);
        Assert.Equal(2, GameController._instance.coinInitialPosition.GetComponentsInChildren<CoinManager>().Length);

        // With potables left, a last coin that misses or pots after a pot also ends the round.
        foreach (Vector3 last in new[] { new Vector3(6, 8, 0), new Vector3(4, 9, 0) })
        {
            // The constructor runs once per test, so each pass of the loop resets the engine
            // itself.
            Engine.Reset();
            Play(0, 0);
            // With three potables, one pot cannot finish the round. A second coin that pots
            // therefore still leaves the round unfinished when the coins run out.
            Level(0).myRounds[0].totalPotables = 3;
            Engine.Run(4.5f);
            Game.VelocityToApply(new Vector3(4, 9, 0));
            Assert.True(Engine.Run(5, () => PlayerController.MyState == PlayerState.Aiming));
            Game.VelocityToApply(last);
            Assert.True(Engine.Run(5, () => UI.levelFailedPanel.activeSelf));
        }
    }

    [Fact]
    public void LockedLevelsAndRoundsCannotBeChosen()
    {
        Program.Load();
        Assert.True(Level(0).IsUnlocked());
        Assert.False(Level(1).IsUnlocked());
        // Choosing locked level 1 is refused: the selection stays at 0 and a message is logged.
        UI.SelectLevel(1);
        Assert.Equal(0, UI.selectedLevel);
        Assert.Contains("Level 1 is locked", Engine.log);
        // Round 0 reports unlocked even on a locked level, so the lock there comes from the level.
        Assert.True(Game.IsRoundUnlock(1, 0));
        UI.SelectRound(1);
        // A refused round leaves no current level loaded.
        Assert.Null(Game.levelManager.currentLevel);
        Assert.Contains("Round 1 of level 0 is locked", Engine.log);

        // The flag overrides both level and round locks.
        Game.forceUnlockAll = true;
        Assert.True(Level(1).IsUnlocked() && Game.IsRoundUnlock(0, 2));
    }

    [Fact]
    public void OnlyThreeStarsUnlockTheNextRoundAndNeverPastTheLast()
    {
        Play(0, 0);
        // Two stars and a pot are not enough to unlock round 1.
        Game.AddStar();
        Game.AddStar();
        Game.SuccessfullyPotted();
        Assert.False(Game.IsRoundUnlock(0, 1));
        // With a third AddStar, the next pot unlocks round 1 but not round 2.
        Game.AddStar();
        Game.SuccessfullyPotted();
        Assert.True(Game.IsRoundUnlock(0, 1));
        Assert.False(Game.IsRoundUnlock(0, 2));

        // A pot in round 2, the last one named here, still shows the completed panel.
        Level(0).myRounds[2].UnlockRound();
        UI.SelectRound(2);
        Game.SuccessfullyPotted();
        Assert.True(UI.levelCompletedPanel.activeSelf);
    }

    [Fact]
    public void AnUnpaidPurchaseLeavesTheLevelLockedAndASuccessOpensIt()
    {
        Program.Load();
        // The purchase is declined, so the level stays locked. Calling UnlockLevelSuccess directly
        // then takes the success path.
        Program.buyButton.PurchaseProduct();
        Assert.Contains("IAP: Failed to buy Level 1 because PaymentDeclined", Engine.log);
        Assert.False(Level(1).IsUnlocked());
        Game.UnlockLevelSuccess(1);
        UI.SelectLevel(1);
        Assert.Equal(1, UI.selectedLevel);
    }

    [Fact]
    public void StarsAreKeptOnlyWhenBetterAndCappedAtThree()
    {
        Play(0, 0);
        SingleRound round = Level(0).myRounds[0];
        // Lower values are ignored and higher ones are capped: 2 then 1 keeps 2, and 5 is stored
        // as 3.
        round.SetStarsEarned(2);
        round.SetStarsEarned(1);
        Assert.Equal(2, round.GetStarsEarned());
        round.SetStarsEarned(5);
        Assert.Equal(3, round.GetStarsEarned());
        Game.AddStar();
        Assert.Equal(1, Game.currentStarcount);
        // Round 0 starts with 2 coins, so the reward brings it to 4.
        Game.Add2CoinsAsReward();
        Assert.Equal(4, round.totalCoinsAvailable);
    }

    [Fact]
    public void TheEffectAndSecondBackgroundStartAtChangeBackgroundFromMinusOne()
    {
        Play(0, 0);
        // In round 0 the underwater effect is off, nothing is drawn through it, and only
        // Background0 sits under the level environment.
        Engine.Frame();
        Assert.False(Game.underwaterEffect.enableEffect);
        Assert.Null(Engine.screen.drawnWith);
        Assert.Equal(new[] { "Level0", "Background0" }, Level(0).levelEnv.transform.GetComponentsInChildren<Transform>().Select(t => t.name));

        // Round 1 turns the effect on and swaps in Background1 once the intro has run. The camera
        // then ends at x 6 after the shot.
        Level(0).myRounds[1].UnlockRound();
        UI.SelectRound(1);
        Engine.Run(4.5f);
        Assert.Equal("Underwater", Engine.screen.drawnWith.name);
        Assert.Equal(new[] { "Level0", "Background1" }, Level(0).levelEnv.transform.GetComponentsInChildren<Transform>().Select(t => t.name));
        Game.VelocityToApply(new Vector3(4, 9, 0));
        Engine.Run(2);
        Assert.Equal(6, Camera.main.transform.position.x);
    }

    [Fact]
    public void TheViewportPointAndParallaxFollowTheCamera()
    {
        Program.Load();
        // Placing the controller at (0, 5, 0) gives a viewport point that is horizontally centred
        // and on the top edge.
        GameController._instance.transform.position = new Vector3(0, 5, 0);
        Transform background = new GameObject("Background").transform;
        background.position = new Vector3(0, 0, -2);
        Make<Parallaxing>(null, "backgrounds", new[] { background });
        Engine.Frame();
        Assert.Equal(new Vector3(0.5f, 1, 0), GameController._instance.testVec);

        // After the camera moves, the background's x is expected to shift by -2 times the frame's
        // deltaTime, checked to four decimal places.
        CameraController._instance.ChangeCameraXPos(1);
        Engine.Frame();
        Assert.Equal(-2 * Time.deltaTime, background.position.x, 4);
    }

    [Fact]
    public void SoundPlaysByNameUnlessSfxIsOff()
    {
        Program.Load();
        SoundManagerNew player = SoundManager._instance.GetComponent<SoundManagerNew>();
        AudioSource looper = player.GetComponent<AudioSource>();
        AudioClip music = new AudioClip { name = "Music" }, bubbles = new AudioClip { name = "Bubbles" };
        // Playing a sound by name through the trigger component reaches the sound manager and is
        // logged. An unknown name is logged as missing.
        new GameObject("Trigger").AddComponent<TriggerScriptWithName>().PlaySound("CoinSpin");
        Assert.Contains("Audio: plays CoinSpin at (0.00, 0.00, 0.00)", Engine.log);
        SoundManager._instance.Play("Splash");
        Assert.Contains("No sound named Splash", Engine.log);
        // A second looper call replaces the playing clip rather than queueing it.
        player.PlayLooper(music);
        player.PlayLooper(bubbles);
        Assert.True(looper.isPlaying && looper.clip == bubbles);
        player.StopLooper();
        Assert.False(looper.isPlaying);

        // The log is cleared so the empty check sees only calls made with sound effects off.
        // One-shots and the looper both stay silent.
        PlayerPrefs.SetInt("IsSfxOn", 0);
        Engine.log.Clear();
        SoundManager._instance.Play("CoinFlick");
        player.PlayLooper(music);
        Assert.Empty(Engine.log);
        Assert.False(looper.isPlaying);
    }

    [Fact]
    public void TriggersFireOnTheNamedColliderOrOnAnyWhenNotByName()
    {
        int fired = 0;
        GameObject glass = new GameObject("Glass", typeof(BoxCollider2D));
        glass.GetComponent<BoxCollider2D>().isTrigger = true;
        // The trigger listens only for colliders named Coin. Rock is ignored, while a clone named
        // Coin(Clone) still counts.
        TriggerScriptWithName trigger = Make<TriggerScriptWithName>(glass, "triggeredName", "Coin");
        trigger.OnTriggered.AddListener(() => fired++);
        new GameObject("Rock", typeof(Rigidbody2D), typeof(BoxCollider2D));
        Engine.Frame();
        Assert.Equal(0, fired);
        new GameObject("Coin(Clone)", typeof(Rigidbody2D), typeof(BoxCollider2D));
        Engine.Frame();
        Assert.Equal(1, fired);
        // Turning off name matching makes any collider fire, so the next Rock raises the count to
        // 2.
        trigger.isTriggeredByName = false;
        new GameObject("Rock", typeof(Rigidbody2D), typeof(BoxCollider2D));
        Engine.Frame();
        Assert.Equal(2, fired);

        TriggerReaction reaction = Make<TriggerReaction>(null);
        reaction.OnTriggered.AddListener(() => fired++);
        // Calling SuccessfullyTriggered directly raises OnTriggered without any collider.
        reaction.SuccessfullyTriggered();
        Assert.Equal(3, fired);
    }

    [Fact]
    public void TweenAndAnimationHelpersReachTheirTargets()
    {
        AnimationCurve linear = AnimationCurve.Linear(0, 0, 1, 1);
        GeneralMover mover = Make<GeneralMover>(null, "startOnAwake", true, "unitsToMove", 3f, "timeLimit", 1f);
        GeneralRotator rotator = Make<GeneralRotator>(null, "startOnAwake", true, "rotateTo", 90f);
        GameObject turned = new GameObject("Turned") { transform = { rotation = Quaternion.Euler(new Vector3(0, 0, 90)) } };
        GeneralRotator back = Make<GeneralRotator>(turned, "startOnAwake", true, "rotateTo", 0f);
        SpriteRenderer sprite = Make<GeneralColorChanger>(new GameObject("Sprite", typeof(SpriteRenderer)), "startOnAwake", true, "alphaLimits", new Vector2(0, 0.8f)).GetComponent<SpriteRenderer>();
        MoveAnimation move = Make<MoveAnimation>(null, "startOnAwake", true, "curve", linear, "timeLimit", 1f, "unitsToMove", 2f, "axisToMoveOn", new Vector3(0, 1, 0));
        RoationAnimation roll = Make<RoationAnimation>(null, "startOnAwake", true, "curve", linear, "timeLimit", 1f, "unitsToRotate", 90f, "axisToRotate", Vector3.forward);
        ScaleAnimation scale = Make<ScaleAnimation>(null, "startOnAwake", true, "curve", linear, "timeLimit", 1f, "from", Vector3.one, "to", new Vector3(2, 2, 2));
        Transform target = new GameObject("Target").transform;
        target.position = new Vector3(4, 0, 0);
        MoveTo moveTo = Make<MoveTo>(null, "timeLimit", 1f, "target", target);
        moveTo.Move();
        // Checked at the half-way point: alpha is 0.4, half of the 0.8 limit, and the rotator
        // turning from 90 to 0 stands at 45.
        Engine.Run(0.5f);
        Assert.Equal(0.4f, sprite.color.a, 4);
        Assert.Equal(45, back.transform.rotation.eulerAngles.z, 3);
        // By 1.1 seconds every one-second tween has reached its target.
        Engine.Run(0.6f);

        Assert.Equal(3, mover.transform.position.y);
        Assert.Equal(90, rotator.transform.rotation.eulerAngles.z, 3);
        Assert.Equal(0.8f, sprite.color.a, 4);
        Assert.Equal(2, move.transform.position.y);
        Assert.Equal(90, roll.transform.rotation.eulerAngles.z, 3);
        Assert.Equal(2, scale.transform.localScale.x);
        Assert.Equal(4, moveTo.transform.position.x);
        // Reverse takes a further second to carry the mover back from x 4 to its start at 0.
        moveTo.Reverse();
        Engine.Run(1);
        Assert.Equal(0, moveTo.transform.position.x);

        GameObject parent = new GameObject("Parent");
        Child child = new GameObject("Child").AddComponent<Child>();
        child.transform.parent = parent.transform;
        child.transform.position = new Vector3(1, 0, 0);
        // With test set, activation pushes the child 2 units farther out, from x 1 to x 3, with no
        // time passing.
        Make<MoveChilds>(parent, "test", true, "unitsAway", 2f, "childs", new[] { child });
        Assert.Equal(3, child.transform.position.x);
    }

    [Fact]
    public void SlotReelsComeToRestAtTheMiddlePositionAndTheMachineReportsAfter325Seconds()
    {
        // Builds three transforms at local y 0, 1 and 2, so y 1 is the middle one.
        Transform[] Row(string name) => Enumerable.Range(0, 3).Select(i => new GameObject(name) { transform = { localPosition = new Vector3(0, i, 0) } }.transform).ToArray();
        SlotRotator slot = Make<SlotRotator>(null);
        slot.totalPos = Row("Position");
        slot.allSlots = Row("Reel");
        RotatorMachineManager machine = Make<RotatorMachineManager>(null);
        machine.allSlotsOfMachines.Add(slot);
        bool completed = false;
        machine.OnSlotAnimComplete.AddListener(() => completed = true);
        machine.StartToRotateMachine();
        // The completion event has not fired by 3.23 seconds and has fired by 3.25.
        Engine.Run(3.23f);
        Assert.False(completed);
        Engine.Run(0.02f);
        Assert.True(completed);
        Engine.Run(2);
        // After the spin, every reel rests at y 1.
        Assert.All(slot.allSlots, reel => Assert.Equal(1, reel.localPosition.y));
    }

    [Fact]
    public void JarsTurnStaticAfterASecondAndExplodeRight()
    {
        Program.Load();
        GameObject stack = new GameObject("Stack");
        // The stack stays inactive until the jar is parented, so JarStack wakes with the jar
        // already among its children.
        stack.SetActive(false);
        Rigidbody2D jar = new GameObject("Jar", typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
        jar.transform.parent = stack.transform;
        JarStack jars = Make<JarStack>(stack);
        // The jar stays dynamic at 0.98 seconds and is static by 1.01.
        Engine.Run(0.98f);
        Assert.Equal(RigidbodyType2D.Dynamic, jar.bodyType);
        Engine.Run(0.03f);
        Assert.Equal(RigidbodyType2D.Static, jar.bodyType);
        // Explode makes the jar dynamic again with a positive x velocity.
        jars.Explode();
        Engine.Frame();
        Assert.True(jar.bodyType == RigidbodyType2D.Dynamic && jar.velocity.x > 0);

        // The GameManager helpers undo one another: the child made static is made dynamic again
        // through its parent.
        Game.MakeRigidBodyStatic(jar);
        Game.MakeAllChildrenRigidbodiesDynamic(stack.transform);
        Assert.Equal(RigidbodyType2D.Dynamic, jar.bodyType);
    }

    [Fact]
    public void TheCarouselScalesByDistanceAndLeavesOnlyTheNearestInteractable()
    {
        // Elements sit 0, 50 and 300 units from a centre at the origin. They scale to 1, 0.8 and
        // 0.7, and only the nearest one stays interactable.
        GameObject[] elements = new[] { 0f, 50, 300 }.Select(x => new GameObject("Element", typeof(RectTransform), typeof(CanvasGroup)) { transform = { localPosition = new Vector3(x, 0, 0) } }).ToArray();
        RectTransform center = new GameObject("Center", typeof(RectTransform)).GetComponent<RectTransform>();
        Make<LevelSelectionSizeScroller>(null, "_center", center, "_arrayOfElements", elements);
        Engine.Frame();
        Assert.Equal(new[] { 1f, 0.8f, 0.7f }, elements.Select(e => e.transform.localScale.x));
        Assert.Equal(new[] { true, false, false }, elements.Select(e => e.GetComponent<CanvasGroup>().interactable));
    }

    [Fact]
    public void ThePlayerMovesThroughItsStates()
    {
        // The player state is static, so it is read through the type rather than through the
        // instance.
        PlayerController player = Make<PlayerController>(null);
        player.StartGame();
        // The states run in the order aiming, shooting, camera following, and then back to aiming.
        Assert.Equal(PlayerState.Aiming, PlayerController.MyState);
        player.Shooting();
        Assert.Equal(PlayerState.Shooting, PlayerController.MyState);
        player.CameraStartFollowingAnim();
        Assert.Equal(PlayerState.CameraFollowing, PlayerController.MyState);
        player.CameraStopFollowingAnim();
        Assert.Equal(PlayerState.Aiming, PlayerController.MyState);
    }

    [Fact]
    public void MarkersAttachAndHoldTheirValues()
    {
        // Each marker component attaches without error, and its field keeps the enum's default
        // value.
        GameObject glass = new GameObject("Glass", typeof(SingleGlass), typeof(NameHolderScript), typeof(Test));
        Engine.Frame();
        Assert.Equal(default(GlassType), glass.GetComponent<SingleGlass>().myType);
        Assert.Equal(default(EnvObjectNames), glass.GetComponent<NameHolderScript>().myName);
        Assert.NotNull(glass.GetComponent<Test>());
    }
}
