/*
 * Plays rounds started by GameTest.Round and checks GameController, DragonController, the enemy
 * classes, bullets and their UI as the frame loop advances. Round takes a mode, a dragon and a
 * stage; with found set to false, the round waits for Track to report the image target before it
 * spawns anything. Engine.Frame and Engine.Run advance time, so timed behaviour such as spawning,
 * attack delays, countdowns and fades is checked after a given number of seconds. Many tests set
 * respMonster to false and place enemies with Spawn by prefab index and position. Damage figures
 * follow a 100-point life bar, so a fill of 0.75 means 25 damage taken.
 */
using System.Linq;
using System.Net;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;
using Object = UnityEngine.Object;
using State = BaseEnemy.enemyState;

public class RoundTests : GameTest
{
    /// <summary>
    /// Finds live bullets by tag and keeps those whose BulletController.owner matches, either
    /// "Enemy" or "Player".
    /// </summary>
    static GameObject[] Bullets(string owner)
    {
        return GameObject.FindGameObjectsWithTag("Bullet").Where(b => b.GetComponent<BulletController>().owner == owner).ToArray();
    }

    /// <summary>
    /// Spawns prefab 3 far from the dragon and kills it ten times, with one frame after each so
    /// every kill is counted; ten kills are what unlock the super attack below.
    /// </summary>
    static void KillTen(GameController game)
    {
        for (int i = 0; i < 10; i++)
        {
            Spawn<BaseEnemy>(game, 3, new Vector3(400, 0, 400)).OnReceiveDamage(1000);
            Engine.Frame();
        }
    }

    [Fact]
    public void TheRoundStartsPausedWithThePickedDragonAndStage()
    {
        // Focus is set to normal first so the check below shows that the round itself switched to
        // continuous autofocus.
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
        // The round uses the "azul" dragon and the "cinza" stage, and the target is not yet found.
        GameController game = Round("terceirapessoa", "azul", "cinza", found: false);
        Assert.Same(game.water, game.currentDragon);
        Assert.True(game.water.gameObject.activeSelf && game.thirdWater.activeSelf);
        Assert.False(game.fire.gameObject.activeSelf || game.thirdFire.activeSelf);
        // The dragon starts with three hearts, and the super attack counter starts at "10" with a
        // full load image.
        Assert.Equal(3, game.water.currentHeart);
        Assert.Equal("10", game.superAttackText.text);
        Assert.Equal(1, game.superAttackLoad.fillAmount);
        Assert.Same(game.airTerrain, game.currentTerrain);
        // The "cinza" stage maps to airTerrain, but no terrain shows while the target is
        // untracked.
        Assert.DoesNotContain(new[] { game.fireTerrain, game.waterTerrain, game.airTerrain, game.earthTerrain }, t => t.activeSelf);
        Assert.Equal("02:00", game.timerUi.text);
        Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, CameraDevice.Instance.focusMode);
        // Five untracked seconds spawn nothing; once the target is tracked, one enemy appears on
        // the next frame.
        Engine.Run(5);
        Assert.Empty(game.allCreatedEnemies);
        Track(TrackableBehaviour.Status.TRACKED);
        Engine.Frame();
        Assert.Single(game.allCreatedEnemies);
        // Losing the pose pauses both the dragon and the enemies.
        Track(TrackableBehaviour.Status.NO_POSE);
        Assert.True(game.currentDragon.isPaused && game.allCreatedEnemies[0].isPaused);
    }

    [Fact]
    public void TheTimerCountsDownAndEndsTheRoundWon()
    {
        GameController game = Round();
        Engine.Run(1);
        Assert.Equal("01:59", game.timerUi.text);
        // One hundredth of a second is left, so a single frame runs the clock out; a round that
        // runs out of time is won.
        game.currentTime = 0.01f;
        Engine.Frame();
        Assert.True(game.endScreen.activeSelf && game.vencedor.gameObject.activeSelf && !game.perdedor.gameObject.activeSelf);
    }

    [Fact]
    public void TheTimerTextRollsRoundedSecondsIntoTheMinute()
    {
        GameController game = Round(found: false);
        // The text changes with no frame in between, so setting currentTime rewrites timerUi
        // itself. 119.6 rounds to 120 s and rolls into "02:00", a small negative time shows
        // "00:00", and 65.2 rounds to 65 s, giving "01:05".
        foreach ((float time, string text) in new[] { (119.6f, "02:00"), (-0.01f, "00:00"), (65.2f, "01:05") })
        {
            game.currentTime = time;
            Assert.Equal(text, game.timerUi.text);
        }
    }

    [Fact]
    public void EnemiesSpawnOnTheirTimerAndPlantsAtTheSpawnPoints()
    {
        GameController game = Round();
        Engine.Frame();
        Assert.Single(game.allCreatedEnemies);
        // Waiting exactly timeToCreateMonster seconds adds one more enemy.
        Engine.Run(game.timeToCreateMonster);
        Assert.Equal(2, game.allCreatedEnemies.Count);
        // Only enemies[1] is left to spawn, and its local position must match one of the
        // placeToSpawn points.
        game.enemies = new[] { game.enemies[1] };
        game.OnCreateEnemy();
        Assert.Contains(game.allCreatedEnemies.Last().transform.localPosition, game.placeToSpawn.Select(p => p.localPosition));
    }

    [Fact]
    public void NoSpawnAtMaxEnemiesOrOnceOverAndFirstPersonWaitsTwiceAsLong()
    {
        GameController game = Round();
        // A limit of zero holds back spawning for five seconds; after that, gameIsOver blocks
        // OnCreateEnemy even below the limit.
        game.maxEnemies = 0;
        Engine.Run(5);
        game.maxEnemies = 15;
        game.gameIsOver = true;
        game.OnCreateEnemy();
        Assert.Empty(game.allCreatedEnemies);
        Engine.Reset();
        // A first-person round waits 8 seconds between spawns.
        Assert.Equal(8, Round("primeirapessoa").timeToCreateMonster);
    }

    [Fact]
    public void AWalkerChasesThenBitesTheDragon()
    {
        GameController game = Round();
        game.respMonster = false;
        // Prefab 2 is placed 300 units from the dragon, which is close enough to start chasing on
        // the first frame.
        TreantGuard orc = Spawn<TreantGuard>(game, 2, new Vector3(300, 0, 0));
        Engine.Frame();
        Assert.Equal(State.chasePlayer, orc.currentState);
        Engine.Frame();
        Assert.True(Vector3.Distance(orc.transform.position, game.currentDragon.transform.position) < 300);
        // At 80 units it switches to attack, and half a second later its bite has taken 20 points
        // (fill 0.8).
        orc.transform.position = game.currentDragon.transform.position + new Vector3(80, 0, 0);
        Engine.Frame();
        Assert.Equal(State.attack, orc.currentState);
        Engine.Run(0.5f);
        Assert.Equal(0.8f, game.currentDragon.lifebar.fillAmount, 3);
    }

    [Fact]
    public void BeyondRangeWalkersRoamAndPlantsIdle()
    {
        GameController game = Round();
        game.respMonster = false;
        // (400, 0, 400) is about 566 units away, out of range, so this walker roams while the far
        // plant stays idle.
        BaseEnemy orc = Spawn<BaseEnemy>(game, 3, new Vector3(400, 0, 400));
        CarnivorousPlant plant = Spawn<CarnivorousPlant>(game, 0, new Vector3(-400, 0, 400));
        Engine.Run(3.5f);
        Assert.Equal(State.roam, orc.currentState);
        Assert.Equal(State.idle, plant.currentState);
    }

    [Fact]
    public void APlantCountsDownThenShootsTheDragonFromRange()
    {
        GameController game = Round();
        game.respMonster = false;
        CarnivorousPlant plant = Spawn<CarnivorousPlant>(game, 0, new Vector3(300, 0, 0));
        Engine.Frame();
        // The plant shows a 3-second countdown and stays hidden; after 3.1 s it is shown on layer
        // 12 and its timer is hidden.
        Assert.Equal("3", plant.timerui.text);
        Assert.False(plant.realPlant.activeSelf);
        Engine.Run(3.1f);
        Assert.True(plant.realPlant.activeSelf && !plant.timerui.gameObject.activeSelf);
        Assert.Equal(12, plant.gameObject.layer);
        // Half a second later it fires one enemy bullet, which hits within 1.2 s for 10 points
        // (fill 0.9) and is removed.
        Engine.Run(0.5f);
        Assert.Equal(State.rangedAttack, plant.currentState);
        Assert.Single(Bullets("Enemy"));
        Engine.Run(1.2f);
        Assert.Equal(0.9f, game.currentDragon.lifebar.fillAmount, 3);
        Assert.Empty(Bullets("Enemy"));
    }

    [Fact]
    public void AHitEnemyRecoversAndAKilledOneScoresOnceThenGoes()
    {
        GameController game = Round();
        game.respMonster = false;
        TreantGuard orc = Spawn<TreantGuard>(game, 2, new Vector3(400, 0, 400));
        Engine.Frame();
        // 40 damage leaves 0.6 of a 100-point bar, plays the hurt sound and sets "take damage",
        // which clears after 0.5 s.
        orc.OnReceiveDamage(40);
        Engine.Frame();
        Assert.Equal(0.6f, orc.lifebar.fillAmount, 3);
        Assert.True(orc.anim.GetBool("take damage") && Sound("enemy_hurt").isPlaying);
        Engine.Run(0.5f);
        Assert.False(orc.anim.GetBool("take damage"));
        orc.OnReceiveDamage(1000);
        Engine.Frame();
        // A second lethal hit on a dead enemy must not score again, so the total stays at 10
        // points for one kill.
        orc.OnReceiveDamage(1000);
        Engine.Frame();
        Assert.Equal(10, game.points);
        // The life bar is destroyed and the enemy leaves allCreatedEnemies at once; its object is
        // gone about a second later.
        Assert.True(orc.lifebar == null);
        Assert.DoesNotContain(orc, game.allCreatedEnemies);
        Engine.Run(1.1f);
        Assert.True(orc == null);
    }

    [Fact]
    public void AWallMirrorsTheHeading()
    {
        GameController game = Round();
        game.respMonster = false;
        BaseEnemy orc = Spawn<BaseEnemy>(game, 3, new Vector3(400, 0, 400));
        Engine.Frame();
        // m_heading is private, so it is read and set through reflection.
        FieldInfo heading = typeof(BaseEnemy).GetField("m_heading", BindingFlags.Instance | BindingFlags.NonPublic);
        heading.SetValue(orc, 45f);
        // x = 495 puts the walker at the wall, and the next frame mirrors a 45 degree heading to
        // -45.
        orc.transform.position = new Vector3(495, 10, 0);
        Engine.Frame();
        Assert.Equal(-45f, heading.GetValue(orc));
    }

    [Fact]
    public void ATapOnTheGroundWalksTheDragonThere()
    {
        GameController game = Round();
        game.respMonster = false;
        // The tap is the screen point of a ground position; after 2 s the dragon must be within 2
        // units of it on the ground plane, whatever its height.
        Input.Tap(Camera.main.WorldToScreenPoint(new Vector3(200, 5, 0)));
        Engine.Run(2);
        Vector3 position = game.currentDragon.transform.position;
        Assert.True(Vector3.Distance(position, new Vector3(200, position.y, 0)) <= 2);
    }

    [Fact]
    public void ATapNearAnEnemyTurnsTheDragonAndItsFireballHitsAndExplodes()
    {
        GameController game = Round();
        game.respMonster = false;
        BaseEnemy orc = Spawn<BaseEnemy>(game, 3, new Vector3(300, 0, 450));
        Engine.Frame();
        // A tap on the enemy starts an attack; the fireball exists by 0.35 s, and within 1.5 s it
        // hits for 25 (fill 0.75), disappears and leaves an "Explosion" particle system.
        Input.Tap(Camera.main.WorldToScreenPoint(orc.transform.position));
        Engine.Frame();
        Assert.True(game.currentDragon.isAttacking);
        Engine.Run(0.35f);
        Assert.Single(Bullets("Player"));
        Engine.Run(1.5f);
        Assert.Equal(0.75f, orc.lifebar.fillAmount, 3);
        Assert.Empty(Bullets("Player"));
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.gameObject.name == "Explosion");
    }

    [Fact]
    public void TheSpecialAttackHurtsEnemiesWithin400UntilItEnds()
    {
        GameController game = Round();
        game.respMonster = false;
        // The near enemy is 300 units away; the far one is about 541 units away (450 and 300 as
        // legs), outside the 400 radius.
        BaseEnemy near = Spawn<BaseEnemy>(game, 3, new Vector3(0, 0, 300));
        BaseEnemy far = Spawn<BaseEnemy>(game, 3, new Vector3(450, 0, 300));
        game.OnSpecialAttack();
        Engine.Run(0.1f);
        Assert.True(near.lifebar.fillAmount < 1);
        Assert.Equal(1, far.lifebar.fillAmount);
        // Within two seconds the special attack state and its effect are both off again.
        Engine.Run(2);
        Assert.False(game.currentDragon.isSpecialAttacking || game.currentDragon.specialAttackEffect.activeSelf);
    }

    [Fact]
    public void TheSuperAttackNeedsTenKillsHitsEveryEnemyAndResets()
    {
        GameController game = Round();
        game.respMonster = false;
        BaseEnemy orc = Spawn<BaseEnemy>(game, 3, new Vector3(400, 0, 400));
        // Before ten kills, the super attack leaves the enemy at full life.
        game.OnSuperAttack();
        Engine.Frame();
        Assert.Equal(1, orc.lifebar.fillAmount);
        KillTen(game);
        // After ten kills the button is interactable, the counter text is hidden and the load
        // image is empty.
        Assert.True(game.attack3.GetComponent<Button>().interactable && !game.superAttackText.gameObject.activeSelf);
        Assert.Equal(0, game.superAttackLoad.fillAmount);
        game.OnSuperAttack();
        Engine.Frame();
        // Firing destroys the enemy and plays the effect; about a second later the counter is back
        // to "10" and the button is locked.
        Assert.True(orc.lifebar == null && game.currentDragon.superAttack.GetComponent<ParticleSystem>().isPlaying);
        Engine.Run(1.1f);
        Assert.Equal("10", game.superAttackText.text);
        Assert.False(game.attack3.GetComponent<Button>().interactable);
    }

    [Fact]
    public void KeyAFiresTheDragonsSuperAttack()
    {
        GameController game = Round();
        BaseEnemy orc = Spawn<BaseEnemy>(game, 3, new Vector3(400, 0, 400));
        // Key A empties the enemy bar here even though no kills were made.
        Input.PressKey(KeyCode.A);
        Engine.Frame();
        Assert.Equal(0, orc.lifebar.fillAmount);
    }

    [Fact]
    public void TheJoystickMovesTheDragonAndSetsWalking()
    {
        GameController game = Round();
        DragonController dragon = game.currentDragon;
        float z = dragon.transform.position.z;
        // The parameterless call comes first, then a straight-up stick moves the dragon 10 units
        // along z in one frame.
        game.OnStartDragonMove();
        game.OnStartDragonMove(new Vector2(0, 1));
        Engine.Frame();
        Assert.True(dragon.anim.GetBool("iswalking"));
        Assert.Equal(z + 10, dragon.transform.position.z, 3);
        game.OnEndDragonMove();
        Assert.False(dragon.anim.GetBool("iswalking"));
    }

    [Fact]
    public void DamageEmptiesTheBarEachEmptyBarCostsAHeartAndNoneEndsTheRound()
    {
        GameController game = Round();
        DragonController dragon = game.currentDragon;
        // 40 damage leaves 0.6; the next 60 empties the bar, which costs a heart and refills the
        // bar, leaving two hearts with life2 shown and life3 and life5 hidden.
        dragon.OnReceiveDamage(40);
        Assert.Equal(0.6f, dragon.lifebar.fillAmount, 3);
        Assert.True(dragon.anim.GetBool("takedamage"));
        dragon.OnReceiveDamage(60);
        Assert.Equal(2, dragon.currentHeart);
        Assert.Equal(1, dragon.lifebar.fillAmount);
        Assert.True(dragon.life2.gameObject.activeSelf && !dragon.life3.gameObject.activeSelf && !dragon.life5.gameObject.activeSelf);
        // Two more full bars use up the last hearts, which hides life1 and ends the round lost.
        dragon.OnReceiveDamage(100);
        dragon.OnReceiveDamage(100);
        Assert.False(dragon.life1.gameObject.activeSelf);
        Assert.True(game.endScreen.activeSelf && game.perdedor.gameObject.activeSelf);
    }

    [Fact]
    public void AFirstPersonShotFliesFromTheScreenCentreToTheAimedEnemy()
    {
        GameController game = Round("primeirapessoa", "azul", "azul");
        game.respMonster = false;
        // The enemy stands still straight ahead at 200 units, so the crosshair shows miraon.
        BaseEnemy orc = Spawn<BaseEnemy>(game, 3, new Vector3(0, 0, 200));
        orc.walkSpeed = 0;
        Engine.Frame();
        Assert.Same(game.miraon, game.mira.sprite);
        // A normal shot takes 25 (0.75), and a special attack then takes 50 more (0.25).
        game.OnStartNormalAttack();
        Engine.Run(1.5f);
        Assert.Equal(0.75f, orc.lifebar.fillAmount, 3);
        game.OnSpecialAttack();
        Engine.Run(1.5f);
        Assert.Equal(0.25f, orc.lifebar.fillAmount, 3);
        // Moving the enemy out of the aim switches the crosshair to miraoff.
        orc.transform.position = new Vector3(400, 10, 250);
        Engine.Frame();
        Assert.Same(game.miraoff, game.mira.sprite);
    }

    [Fact]
    public void TheFirstPersonSuperAttackPlaysItsEffectAndHitsEveryEnemy()
    {
        GameController game = Round("primeirapessoa", "azul", "azul");
        game.respMonster = false;
        KillTen(game);
        BaseEnemy orc = Spawn<BaseEnemy>(game, 3, new Vector3(400, 0, 400));
        // The effect uses the dragon's superAttackColor, and the enemy is emptied within the same
        // call, before any frame; the effect stops within 0.6 s.
        game.OnSuperAttack();
        ParticleSystem effect = game.currentDragon.superAttack.GetComponent<ParticleSystem>();
        Assert.True(effect.isPlaying);
        Assert.Equal(game.currentDragon.superAttackColor, effect.startColor);
        Assert.Equal(0, orc.lifebar.fillAmount);
        Engine.Run(0.6f);
        Assert.False(effect.isPlaying);
    }

    [Fact]
    public void AHitInFirstPersonCracksTheScreenForThreeSecondsThenFades()
    {
        GameController game = Round("primeirapessoa", "azul", "azul");
        // In first person a hit shows the cracked screen at full alpha instead of the damage
        // animation; it is partly faded after 3.3 s and gone one second later.
        game.currentDragon.OnReceiveDamage(10);
        Assert.Equal(1, game.telaQuebrada.color.a);
        Assert.False(game.currentDragon.anim.GetBool("takedamage"));
        Engine.Run(3.3f);
        Assert.InRange(game.telaQuebrada.color.a, 0.01f, 0.99f);
        Engine.Run(1);
        Assert.Equal(0, game.telaQuebrada.color.a);
    }

    [Fact]
    public void AnEnemyBulletOnTheCameraDoesTripleDamageAndCracksTheScreen()
    {
        GameController game = Round("primeirapessoa", "azul", "azul");
        game.respMonster = false;
        CarnivorousPlant plant = Spawn<CarnivorousPlant>(game, 0, new Vector3(200, 0, 100));
        BaseEnemy orc = Spawn<BaseEnemy>(game, 3, new Vector3(-200, 0, 100));
        // After 3.5 s the plant on the right is shooting while the walker on the left only roams,
        // so any damage comes from the plant.
        Engine.Run(3.5f);
        Assert.Equal(State.rangedAttack, plant.currentState);
        Assert.Equal(State.roam, orc.currentState);
        // Frames run until the bar first drops, with a cap of 150 frames.
        for (int i = 0; i < 150 && game.currentDragon.lifebar.fillAmount == 1; i++)
            Engine.Frame();
        // A hit on the camera costs 30, three times the 10 seen in third person, and cracks the
        // screen.
        Assert.Equal(0.7f, game.currentDragon.lifebar.fillAmount, 3);
        Assert.Equal(1, game.telaQuebrada.color.a);
    }

    [Fact]
    public void TheRealPauseStopsTimeAndOnlyItsOwnResumeEndsIt()
    {
        GameController game = Round();
        Engine.Frame();
        // The real pause sets timeScale to 0, and tracking the target again does not unpause the
        // dragon or the enemies.
        game.OnRealPause(true);
        Assert.True(game.pauseScreen.activeSelf && !game.objtsToRemoveForPause[0].activeSelf);
        Assert.Equal(0, Time.timeScale);
        Track(TrackableBehaviour.Status.TRACKED);
        Assert.True(game.currentDragon.isPaused && game.allCreatedEnemies[0].isPaused);
        string timer = game.timerUi.text;
        // The timer text must not move during two seconds of pause.
        Engine.Run(2);
        Assert.Equal(timer, game.timerUi.text);
        game.OnRealPause(false);
        Assert.False(game.pauseScreen.activeSelf || game.currentDragon.isPaused || game.allCreatedEnemies[0].isPaused);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheEndScreenCountsKillsKeepsTheBestScoreAndClearsTheBoard()
    {
        // A stored best of 15 must outlast a round that scores only 10, and a later 20 replaces
        // it.
        PlayerPrefs.SetInt("pontuacao", 15);
        GameController game = Round();
        game.respMonster = false;
        Spawn<BaseEnemy>(game, 3, new Vector3(400, 0, 400)).OnReceiveDamage(1000);
        Engine.Frame();
        Spawn<TreantGuard>(game, 2, new Vector3(-400, 0, 400));
        // This leaves a live enemy and a player bullet for the end screen to clear.
        game.OnStartNormalAttack();
        Engine.Run(0.4f);
        game.OnShowEndScreen();
        Engine.Run(1.1f);
        // One kill of prefab 3 is counted under orcAzul; every other counter shows "x0".
        Assert.Equal(new[] { "x0", "x0", "x0", "x1" }, new[] { game.plantaVerde.text, game.plantaAmarela.text, game.orcVerde.text, game.orcAzul.text });
        Assert.Equal(15, PlayerPrefs.GetInt("pontuacao"));
        // Ending early shows the losing banner, turns on the blur, hides the controls and stops
        // the "dragon_fly" sound.
        Assert.True(game.perdedor.gameObject.activeSelf && !game.vencedor.gameObject.activeSelf && game.blur.enabled);
        Assert.False(game.interfaceJoystick[0].activeSelf || game.superAttackButton.activeSelf || game.specialAttackButton.activeSelf);
        Assert.Empty(Object.FindObjectsOfType<BaseEnemy>());
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        Assert.Empty(game.allCreatedEnemies);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Bullet"));
        Assert.False(Sound("dragon_fly").isPlaying);
        game.points = 20;
        game.OnShowEndScreen();
        Assert.Equal(20, PlayerPrefs.GetInt("pontuacao"));
    }

    [Fact]
    public void BackToTheMenuResetsTimeAndDropsTheOldSelection()
    {
        GameController game = Round();
        DragonSpecs specs = Object.FindObjectOfType<DragonSpecs>();
        game.OnRealPause(true);
        // Leaving from a paused round resets timeScale to 1 and destroys the old DragonSpecs, so
        // the menu starts a fresh selection.
        game.OnChangeScene("Menu");
        Engine.Frame();
        Assert.Equal(1, Time.timeScale);
        Assert.True(specs == null);
        Assert.NotNull(Object.FindObjectOfType<MenuController>());
    }

    [Fact]
    public void SharingOpensTheDialogWithTheScoreAndEveryParameterEscaped()
    {
        GameController game = Round();
        game.points = 30;
        game.OnShareScore();
        // Each parameter is URL-encoded and framed by "&" on both sides in the opened URL, so none
        // is the first or last query item.
        Assert.Contains("30", game.Caption);
        Assert.Contains("&link=" + WebUtility.UrlEncode(game.Link) + "&", Application.lastOpenedURL);
        Assert.Contains("&caption=" + WebUtility.UrlEncode(game.Caption) + "&", Application.lastOpenedURL);
        Assert.Contains("&picture=" + WebUtility.UrlEncode(game.Picture) + "&", Application.lastOpenedURL);
    }

    [Fact]
    public void EnemyLifeBarsShowAndHide()
    {
        GameController game = Round();
        Engine.Frame();
        game.ToggleLifes(false);
        Assert.False(game.allCreatedEnemies[0].lifebar.gameObject.activeSelf);
        game.ToggleLifes(true);
        Assert.True(game.allCreatedEnemies[0].lifebar.gameObject.activeSelf);
    }

    [Fact]
    public void FoundStatusesShowTheTargetAndOthersHideIt()
    {
        GameController game = Round(found: false);
        DragonFireball arDragon = Object.FindObjectOfType<DragonFireball>();
        TrackableBehaviour target = Object.FindObjectOfType<TrackableBehaviour>();
        // For every found status, the target first goes to NO_POSE, which hides its renderer and
        // collider and deactivates the AR dragon; the found status then turns them back on and
        // unpauses the dragon.
        foreach (TrackableBehaviour.Status status in new[] { TrackableBehaviour.Status.DETECTED, TrackableBehaviour.Status.TRACKED, TrackableBehaviour.Status.EXTENDED_TRACKED })
        {
            Track(TrackableBehaviour.Status.NO_POSE);
            Assert.False(target.GetComponent<Renderer>().enabled || target.GetComponent<BoxCollider>().enabled || arDragon.isActive);
            Track(status);
            Assert.True(target.GetComponent<Renderer>().enabled && game.currentDragon.GetComponent<SphereCollider>().enabled && arDragon.isActive);
            Assert.False(game.currentDragon.isPaused);
        }
        // LIMITED counts as lost: the dragon pauses and the AR dragon is deactivated.
        Track(TrackableBehaviour.Status.LIMITED);
        Assert.True(game.currentDragon.isPaused && !arDragon.isActive);
    }

    [Fact]
    public void TheARDragonShootsWhenItsAttackAnimationFires()
    {
        Round();
        // The bullet leaves between 0.2 and 0.4 s after Shoot.
        Object.FindObjectOfType<DragonFireball>().Shoot();
        Engine.Run(0.2f);
        Assert.Empty(Bullets("Player"));
        Engine.Run(0.2f);
        Assert.Single(Bullets("Player"));
    }

    [Fact]
    public void ALifeBarFacesTheCameraAlongItsAxisOrAwayWhenReversed()
    {
        GameController game = Round();
        Engine.Frame();
        CameraFacing facing = game.allCreatedEnemies[0].lifebar.GetComponent<CameraFacing>();
        Transform camera = Camera.main.transform;
        Engine.Frame();
        // By default, the bar's forward points opposite the camera's forward.
        Assert.True(Vector3.Distance(facing.transform.forward, -camera.forward) < 1e-3f);
        // Reversed, the bar faces along the camera's forward, and the down axis maps its up to the
        // camera's down.
        facing.reverseFace = true;
        facing.axis = CameraFacing.Axis.down;
        Engine.Frame();
        Assert.True(Vector3.Distance(facing.transform.forward, camera.forward) < 1e-3f);
        Assert.True(Vector3.Distance(facing.transform.rotation * Vector3.up, camera.rotation * Vector3.down) < 1e-3f);
    }

    [Fact]
    public void TheStickAngleRunsClockwiseFromUp()
    {
        // A bare DragonController is enough here, since AngleV2 needs no round; values are rounded
        // to three places to absorb float error, giving 0, 90, 180 and 270 for up, right, down and
        // left.
        DragonController dragon = new GameObject().AddComponent<DragonController>();
        Assert.Equal(new[] { 0f, 90f, 180f, 270f }, new[] { new Vector2(0, 1), new Vector2(1, 0), new Vector2(0, -1), new Vector2(-1, 0) }.Select(v => (float)System.Math.Round(dragon.AngleV2(v), 3)));
    }
}
