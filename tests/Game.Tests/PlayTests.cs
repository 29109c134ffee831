using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Playing stage Ulrich through the frame loop: the player walks by the joystick and plants its bomb from the weapon
// button; the blast hits through the stand-in's physics; the boss's patterns go on from its animation events.
public class PlayTests : GamePlayTest
{
    // Up to the boss, plant, and (unless staying) walk back out of the blast's reach.
    static void PlantBombByTheBoss(bool stay = false)
    {
        Walk(new Vector2(0f, 1f), 3.3f);
        player.StartPrimaryWeaponByButton();
        // The planting animation's end (its animation event) lets the player walk again.
        player.OnFinishAttack();
        if (!stay)
        {
            Walk(new Vector2(0f, -1f), 2f);
        }
    }

    [Fact]
    public void ABombKillsTheBossWithTheScoreAndDropsThatFollow()
    {
        Ulrich ulrich = EnterUlrichFight();
        PlantBombByTheBoss();
        Assert.Equal(0, WeaponManager.Instance.primaryWeaponController.remainBombCount);

        Assert.True(RunUntil(() => ulrich.IsDead(), 180));
        Assert.Equal(StageManager.GameState.Finish, StageManager.Instance.gameState);
        Assert.Equal(1000, StageScoreManager.Instance.GetGivenTotalDamage());
        Assert.Equal(1, StageScoreManager.Instance.GetGivenDamageCount());
        Assert.Equal(1, Global.Instance.GetLogCount("KillBoss"));
        Assert.True(player.currentHp > 0);
        EngineLoop.RunFrames(30);
        Assert.NotEmpty(Object.FindObjectsOfType<Item>());
    }

    [Fact]
    public void TheBossRunsItsPatternsAndDiesOfBlastsOnItsBody()
    {
        Ulrich ulrich = EnterUlrichFight();
        // Provoked, it comes for the player (the blank move bounds hold it where it stands) and punches.
        Assert.True(RunUntil(() => ulrich.state == MovingObject.State.Attack3, 5));
        // Ten seconds on, the stick-bomb volley: its clip switches the throwing on.
        Assert.True(RunUntil(() => ulrich.state == MovingObject.State.Attack2, 11 * 60));
        ulrich.OnStickBombSwitch(1);
        EngineLoop.RunFrames(30);
        Assert.NotEmpty(Object.FindObjectsOfType<StickBomb>());
        ulrich.OnStickBombSwitch(0);
        ulrich.OnFinishAttack2();
        Assert.True(RunUntil(() => ulrich.state == MovingObject.State.Attack3, 5));

        // The boss's hit box on its body, away from its root: the blasts reach the boss through it.
        Transform body = ulrich.bodyTransform;
        body.position = ulrich.transform.position + new Vector3(3f, 0f, 0f);
        body.gameObject.AddComponent<CircleCollider2D>();
        int hp = ulrich.hp;
        SpriteRenderer look = body.GetComponentInChildren<SpriteRenderer>();
        Blast(body.position, 400);
        Assert.Equal(hp - 400, (int)ulrich.currentHp);
        // A hit flashes its body, for a fifth of a second.
        Assert.Equal("EasySprite2D/ColorRGB_EasyS2D", look.sharedMaterial.shader.name);
        EngineLoop.RunFrames(15);
        Assert.Equal("Sprites/Default", look.sharedMaterial.shader.name);
        Assert.Equal(EnemyObject.DamageState.Normal, ulrich.damagedState);
        Blast(body.position, 400);
        // Below half its HP it is damaged: it provokes again, invincible until the provoke ends.
        Assert.Equal(EnemyObject.DamageState.Damaged, ulrich.damagedState);
        Assert.Equal(MovingObject.State.Provoke, ulrich.state);
        ulrich.OnFinishProvoke();
        Assert.True(RunUntil(() => ulrich.state == MovingObject.State.Move, 5));
        Blast(body.position, 400);
        Assert.True(ulrich.IsDead());
        // Three hits, each within two seconds of the last: a combo of three, shown by the combo panel.
        Assert.Equal(3, StageScoreManager.Instance.GetMaxCombo());
        Assert.NotEmpty(Object.FindObjectsOfType<ComboText>());
        Assert.Equal(StageManager.GameState.Finish, StageManager.Instance.gameState);
        // Dead, it turns to stone.
        Assert.True(RunUntil(() => ulrich.state == MovingObject.State.Solid, 9 * 60));
    }

    // A bomb's blast (as Dynamite starts it) at a spot.
    static void Blast(Vector3 position, int damage)
    {
        ExplosionManager.Instance.StartMovingExplosion(position, 0f, 2.5f, 0.26f, damage, ++WeaponManager.primaryBombId, "Dynamite");
        EngineLoop.RunFrames(3);
    }

    [Fact]
    public void AClearThroughTheElevatorRecordsItsResultAndGoesToGameResult()
    {
        Ulrich ulrich = EnterUlrichFight();
        PlantBombByTheBoss();
        Assert.True(RunUntil(() => ulrich.IsDead(), 180));
        // The win can be shared: the social button's popup combines the shots, and its share button hands them on.
        EngineLoop.RunFrames(30);
        SocialManager.Instance.OnOpenSocialButtonClick();
        EngineLoop.RunFrames(3);
        SocialSharePopupPanel share = Object.FindObjectOfType<SocialSharePopupPanel>();
        Assert.Same(SocialManager.Instance.GetCombineTexture(), share.screenShotImage.texture);
        share.OnShareScreenShotClick();
        Assert.Contains(logs, log => log.StartsWith("[NativeShare] share") && log.Contains("ScreenShotCombine.png"));
        Assert.Equal(1, Global.Instance.GetLogCount("Share"));
        // Stone, the clear dialogue; then the elevator opens for the player.
        EndDialogue();
        Assert.True(RunUntil(() => StageManager.Instance.elevatorController.state == BaseDoorController.State.Open, 180));
        Walk(new Vector2(0f, 1f), 3.5f);
        Assert.Equal(BaseDoorController.State.Close, StageManager.Instance.elevatorController.state);
        // The door's closing animation ends.
        StageManager.Instance.elevatorController.OnFinishClose();

        Assert.Equal(StageManager.GameState.GameResult, StageManager.Instance.gameState);
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "GameResult"));
        StageScoreManager result = StageScoreManager.Instance;
        Assert.Equal(1000, result.GetGivenTotalDamage());
        Assert.Equal(1, result.GetPrimaryWeaponUseCount());
        Assert.Equal(GameData.Instance.m_dicStage["Ulrich"].exp + GameData.Instance.m_dicStage["Ulrich"].primaryItemBonusExp, result.Exp());
        Assert.True(result.GetPlayTimeToFloor() > 0);
    }

    [Fact]
    public void AClearLeftStandingGoesToGameResultWhenTheFinishTimerRunsOut()
    {
        Ulrich ulrich = EnterUlrichFight();
        PlantBombByTheBoss();
        Assert.True(RunUntil(() => ulrich.IsDead(), 180));
        EndDialogue();
        // The elevator opens and the finish timer counts down its 21 s.
        Assert.True(RunUntil(() => StageManager.Instance.finishTimerPanel.activeSelf, 180));
        FinishTimer timer = Object.FindObjectOfType<FinishTimer>();
        Assert.Same(StageManager.Instance.finishTimerPanel, timer.gameObject);
        EngineLoop.RunFrames(90);
        Assert.Equal("0:19", timer.timerText.text);
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "GameResult", 21 * 60));
        Assert.Equal(1000, StageScoreManager.Instance.GetGivenTotalDamage());
    }

    [Fact]
    public void AFailOffersRetryForFuelAndReviveFreeFirstThenForPlatinum()
    {
        EnterUlrichFight();
        GameFailPopup fail = StageManager.Instance.gameFailPopup;
        // Caught in its own blast.
        PlantBombByTheBoss(stay: true);
        Assert.True(RunUntil(() => fail.gameObject.activeSelf, 180));
        Assert.Equal(StageManager.GameState.GameResult, StageManager.Instance.gameState);
        Assert.Equal(GameData.Instance.m_dicStage["Ulrich"].energyCost.ToString(), fail.fuelCostText.text);
        Assert.Equal("0", fail.reviveCostPanelText.text);
        // The first death's dialogue, then the free revive.
        EndDialogue();
        int platinum = Global.Instance.platinumCoin;
        StageManager.Instance.OnRevive();
        Assert.Equal(StageManager.GameState.Playing, StageManager.Instance.gameState);
        Assert.Equal(player.hp, player.currentHp);
        Assert.Equal(platinum, (int)Global.Instance.platinumCoin);

        // Dead again, once the revive's three seconds of invincibility are over: now the revive costs platinum.
        EngineLoop.RunFrames(4 * 60);
        player.OnHit(new HitInfo(player.hp));
        Assert.True(RunUntil(() => fail.gameObject.activeSelf, 180));
        int cost = StageManager.Instance.revivePlatinumCoinCost;
        Assert.Equal(GameData.Instance.m_etcInfo.healForContinueCost + GameData.Instance.m_etcInfo.continueCountIncrease
            * Mathf.Min(1, GameData.Instance.m_etcInfo.maxReviveCoinCostBonusCount) - 1, cost);
        Assert.Equal(cost.ToString(), fail.reviveCostPanelText.text);
        Global.Instance.IncreasePlatinumCoin(cost);
        platinum = Global.Instance.platinumCoin;
        StageManager.Instance.OnRevive();
        Assert.Equal(StageManager.GameState.Playing, StageManager.Instance.gameState);
        Assert.Equal(platinum - cost, (int)Global.Instance.platinumCoin);

        // Dead a third time: a retry restarts the stage, for its fuel.
        EngineLoop.RunFrames(4 * 60);
        player.OnHit(new HitInfo(player.hp));
        Assert.True(RunUntil(() => fail.gameObject.activeSelf, 180));
        float fuel = Global.Instance.GetFuel();
        StageManager.Instance.OnRetry();
        Assert.Equal(1, StageManager.Instance.retryCount);
        Assert.False(fail.gameObject.activeSelf);
        Assert.True(RunUntil(() => StageManager.Instance.gameState == StageManager.GameState.Playing, 300));
        Assert.Equal(fuel - GameData.Instance.m_dicStage["Ulrich"].energyCost, Global.Instance.GetFuel(), 3);
    }

    [Fact]
    public void ARetryFromTheSkippedFirstDeathDialogueKeepsTheSoundEffects()
    {
        EnterUlrichFight();
        PlantBombByTheBoss(stay: true);
        DialogueController dialogue = StageManager.Instance.dialogueController;
        Assert.True(RunUntil(() => dialogue.communicationPanel.gameObject.activeInHierarchy, 20 * 60));
        // Skipping mutes the effects while the dialogue runs; the retry closes it.
        dialogue.OnSkipButtonClick();
        Assert.False(SoundManager.Instance.canPlayEffect);
        StageManager.Instance.OnRetry();
        Assert.True(SoundManager.Instance.canPlayEffect);
    }

    [Fact]
    public void ABazookaRocketThatHitsAWallExplodesThere()
    {
        EnterUlrichFight();
        // The button charges the Bazooka; its rocket flies once the charge is full.
        player.StartSecondaryWeaponByButton();
        Assert.True(RunUntil(() => Object.FindObjectOfType<Bazooka>() != null, 6 * 60));
        Bazooka rocket = Object.FindObjectOfType<Bazooka>();
        Collider2D wall = new GameObject("wall").AddComponent<BoxCollider2D>();
        rocket.gameObject.SendMessage("OnTriggerEnter2D", wall, SendMessageOptions.RequireReceiver);
        Assert.False(rocket.projectile.activeSelf);
        Assert.True(RunUntil(() => !rocket.gameObject.activeSelf, 120));
    }

    [Fact]
    public void TheBossAnimationEventsShakeTheCameraNearItsViewAndStop()
    {
        Ulrich ulrich = EnterUlrichFight();
        Transform view = CameraManager.Instance.transform;
        foreach (string hook in new[] { "OnCameraShakeDown", "OnCameraShakingMode1", "OnCameraShakingMode2", "OnCameraShakingMode3" })
        {
            // The clip's animation event, with the shake's time where the hook takes one.
            if (hook == "OnCameraShakingMode2")
            {
                ulrich.SendMessage(hook);
            }
            else
            {
                ulrich.gameObject.SendMessage(hook, 0.5f, SendMessageOptions.RequireReceiver);
            }
            for (int frame = 0; frame < 30; frame++)
            {
                EngineLoop.Step();
                Assert.True(view.localPosition.magnitude < 1.5f, hook);
            }
            Assert.True(RunUntil(() => view.localPosition == Vector3.zero, 90), hook);
        }
    }

    [Fact]
    public void PauseStopsTimeUntilTheBackKeyResumesAndItsMainMenuButtonLeavesTheStage()
    {
        Ulrich ulrich = EnterUlrichFight();
        StageManager.Instance.OnPauseButtonClick();
        Assert.True(StageManager.Instance.pauseGame);
        PausePopupPanel pause = Object.FindObjectOfType<PausePopupPanel>();
        Assert.Same(StageManager.Instance.pausePopupPanelObject, pause.gameObject);
        float time = Time.time;
        Vector3 position = player.transform.position;
        Walk(new Vector2(1f, 0f), 1f);
        Assert.Equal(time, Time.time);
        Assert.Equal(position, player.transform.position);

        // The phone's back key resumes, as the popup asked on showing.
        Input.ReleaseKey(KeyCode.Escape);
        EngineLoop.Step();
        Assert.False(StageManager.Instance.pausePopupPanelObject.activeSelf);
        Walk(new Vector2(1f, 0f), 1f);
        Assert.True(Time.time > time);
        Assert.NotEqual(position, player.transform.position);

        // Paused again: the main menu button, its confirm, then the closing door's event.
        StageManager.Instance.OnPauseButtonClick();
        pause.OnMainMenuButtonClick();
        EngineLoop.RunFrames(5);
        NormalPopupPanel confirm = StagePopupManager.Instance.normalPopupPanel;
        confirm.confirmButton.onClick.Invoke();
        confirm.OnDeactive();
        Assert.True(player.invincible);
        GlobalUi.Instance.sceneLoader.closingPanel.OnFinishClose();
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu"));
    }
}
