using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scene that play/ builds, as a player would: taps and simulated time.
public class GameTests
{
    /// <summary>
    /// The singleton is read on every access and never cached, so after a scene reload it gives
    /// whatever instance the new scene has set.
    /// </summary>
    static GameManagerScript gm => GameManagerScript._instance;
    static Transform Player => gm.Player.transform;

    // Starts from a saved game holding these prefs, and lets the menu run for a second.
    static void Open(params (string key, int value)[] prefs)
    {
        // PlayerPrefs lives for the whole run, so without this one test's coins, level or charges
        // would carry into the next test.
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in prefs)
            PlayerPrefs.SetInt(key, value);
        // Seeding before Start makes any UnityEngine.Random use during start and play repeat from
        // run to run.
        UnityEngine.Random.InitState(7);
        Program.Start();
        Engine.Run(1);
    }

    // Play turns the penguin right; a tap after half a second and then every second keeps it near the middle.
    // The taps are blind, so the penguin's collider is off while they run and on again after them.
    static void Play(int taps = 0)
    {
        Assert.True(Program.Click("Play"));
        Collider2D penguin = gm.Player.GetComponent<Collider2D>();
        penguin.enabled = false;
        for (int i = 0; i < taps; i++)
        {
            // With taps 3, the taps fall 0.5 s, 1.5 s and 2.5 s after Play, and the helper returns
            // right after the last one.
            Engine.Run(i == 0 ? 0.5f : 1);
            // (540, 960) is the centre of the stub's fixed 1080 by 1920 screen.
            Program.Tap(540, 960);
        }
        penguin.enabled = true;
    }

    /// <summary>
    /// This gives null when Find returns nothing, but it throws if the object exists and has no
    /// Text component.
    /// </summary>
    static string Text(string name) => Program.Find(name)?.GetComponent<Text>().text;
    static bool Shown(string name) => Program.Find(name) != null;

    /// <summary>
    /// Returns the Obs_Collider child of the first active obstacle on that piece whose collider is
    /// still on. First throws if the piece has no such obstacle.
    /// </summary>
    static GameObject Obstacle(int piece = 1) =>
        gm.poolobjs[piece].Obstacles.First(o => o.activeSelf && o.transform.Find("Obs_Collider").GetComponent<Collider2D>().enabled).transform.Find("Obs_Collider").gameObject;

    // Puts a thing of the slope where the penguin is, so that the next physics step meets them.
    static void Meet(GameObject thing)
    {
        // The physics step reports only pairs that start to overlap. Running 0.05 s lets it see
        // the new position, which it reads from the transforms.
        thing.transform.position = Player.position;
        Engine.Run(0.05f);
    }

    static string Log(Action act)
    {
        // Catches what the stub's Debug.Log and OpenURL print. The finally block puts the old
        // writer back even if act throws, so later tests still print to the real console.
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    [Fact]
    public void MenuOpensOnLevelOneWithItsButtonsAndCorners()
    {
        Open();
        Assert.True(Shown("MainScreen"));
        Assert.Equal("1", Text("txt_CurrentLevel"));
        Assert.Equal("2", Text("txt_NextLevel"));
        Assert.Equal(Program.Find("PosPlay").transform.position.y, Program.Find("Play").transform.position.y);
        // The corners are expected at plus or minus 10 vertically and plus or minus 5.625
        // horizontally (10 × 1080 / 1920). That is the view of an orthographic size-10 camera at
        // the origin.
        float w = 10 * 1080 / 1920f;
        foreach (var (corner, x, y) in new[] { ("NE", w, 10), ("NW", -w, 10), ("SE", w, -10), ("SW", -w, -10) })
            Assert.Equal((x, y), (Program.Find(corner).transform.position.x, Program.Find(corner).transform.position.y));
        // 75 / 0.5625 is about 133.333; the comparison uses 3 decimal places.
        Assert.Equal(75 / (1080 / 1920f), Program.Find("UICamera").GetComponent<Camera>().orthographicSize, 3);
    }

    [Theory]
    [InlineData(1, 7, 20, 1)]
    [InlineData(2, 8, 18, 1)]
    [InlineData(9, 15, 14, 2)]
    public void PlayStartsTheRunWithTheLevelsSlopeAndStones(int level, int obstacles, float stoneTime, int stones)
    {
        // Each row gives a level and its expected results. Level 1 gives 7 obstacles per piece, a
        // stone every 20 s and 1 stone at a time, and level 9 gives 15, 14 s and 2.
        Open(("CurrentLevel", level));
        Play(taps: 3);
        Assert.True(Shown("Trail"));
        Assert.False(Shown("MainScreen"));
        Assert.NotEqual("0%", Text("txt_ProgressPer"));
        // The first piece, under the penguin, is filled half a second after the others, with the same counts.
        PoolObject[] pieces = gm.poolobjs;
        Assert.Equal(new[] { obstacles, obstacles, obstacles }, pieces.Select(p => p.Obstacles.Count(o => o.activeSelf)));
        Assert.Equal(new[] { 5, 5, 5 }, pieces.Select(p => p.Coin.Count(o => o.activeSelf)));
        Assert.Equal(obstacles, pieces[0].NumberOfObstacles);
        Assert.Equal(stoneTime, gm.stonManager.TimeForStone);
        Assert.Equal(stones, gm.stonManager.numberOfStoneGenrate);
    }

    [Fact]
    public void TapsSteerAndTheSlopeScrollsAndIsReused()
    {
        // Play on its own, with no taps, leaves the penguin heading right.
        Open();
        Play();
        Engine.Run(0.5f);
        Assert.True(gm.Player.GetComponent<Rigidbody2D>().velocity.x > 0);
        Program.Tap(540, 960);
        Engine.Run(0.5f);
        Assert.True(gm.Player.GetComponent<Rigidbody2D>().velocity.x < 0);
        // A second tap, at (540, 100), is expected not to turn the penguin back to the right.
        Program.Tap(540, 100);
        Engine.Run(0.5f);
        Assert.True(gm.Player.GetComponent<Rigidbody2D>().velocity.x < 0);

        // With the penguin's collider off, the 6 s run below meets no obstacle.
        gm.Player.GetComponent<Collider2D>().enabled = false;
        Transform pool = gm.playManagerScript.poolObjectTrans;
        Transform front = pool.GetChild(0);
        Engine.Run(6);
        Assert.True(Program.Find("Main Camera").transform.position.y < -21);
        // After 6 s the front piece has been moved to the back of the three, 3 × 21 = 63 units
        // down, and refilled with level 1's 7 obstacles.
        Assert.Equal(front, pool.GetChild(2));
        Assert.Equal(-63, front.localPosition.y);
        Assert.Equal(7, gm.poolobjs[0].Obstacles.Count(o => o.activeSelf));
    }

    [Fact]
    public void CoinsAddUpAndTurnOnThePurchasesTheyPayFor()
    {
        // Each value sits on one side of a price: strength 20, invisibility and revive 30, thunder
        // 40.
        foreach (int coins in new[] { 19, 20, 29, 30, 39, 40 })
        {
            Open(("Coins", coins));
            Assert.Equal(coins > 19, gm.ButtonStrentPurchase.interactable);
            Assert.Equal(coins > 29, gm.ButtoninvisiblePurchase.interactable);
            Assert.Equal(coins > 29, gm.BtnReviveCoinPurchase.interactable);
            Assert.Equal(coins > 39, gm.ButtonThunderPurchase.interactable);
        }
        Open(("Coins", 19));
        Play();
        Engine.Run(0.5f);
        GameObject coin = gm.poolobjs[1].Coin.First(c => c.activeSelf);
        // One coin takes 19 to 20, which is just enough for the strength purchase.
        Meet(coin);
        Assert.False(coin.activeSelf);
        Assert.Equal("20", Text("txt_Coins"));
        Assert.True(gm.ButtonStrentPurchase.interactable);
    }

    [Fact]
    public void APowerPickedUpAddsAChargeAndShowsItsButton()
    {
        // The index order 0, 1, 2 is shared by these keys, by PowerIndex and by the button and
        // text arrays below.
        string[] keys = { "StrentPower", "InvisiblePower", "SpeedPower" };
        Open();
        Play();
        Engine.Run(0.7f);
        for (int index = 0; index < 3; index++)
        {
            GameObject power = gm.poolobjs[1].Powers[index];
            // The power is turned on and its index is forced, so each kind is tested whatever the
            // random layout placed there.
            power.SetActive(true);
            power.GetComponent<ObstacleGenerateRandom>().PowerIndex = index;
            Meet(power);
            Assert.False(power.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt(keys[index]));
            Assert.True(new[] { gm.ButtonStrenth, gm.Buttoninvisible, gm.ButtonSpeed }[index].interactable);
            Assert.Equal("1", new[] { gm.txt_strenth, gm.txt_invisible, gm.txt_speed }[index].text);
            Assert.True(new[] { gm.txt_strenth, gm.txt_invisible, gm.txt_speed }[index].gameObject.activeInHierarchy);
        }
    }

    [Fact]
    public void AHitWithNoHeartsEndsTheRunThroughTheReviveCountdown()
    {
        Open();
        Play();
        Engine.Run(0.7f);
        Meet(Obstacle());
        Assert.False(gm.Player.activeSelf);
        Assert.True(Shown("FallingPenguin"));
        // The revive screen is expected between 3.3 s and 3.5 s after the hit. It then counts down
        // from 5 to 1, once a second.
        Engine.Run(3.3f);
        Assert.False(Shown("ReviveScreen"));
        Engine.Run(0.2f);
        Assert.True(Shown("ReviveScreen"));
        for (int i = 5; i > 0; i--)
        {
            Assert.Equal(i + "", Text("txt_ReviveScreen"));
            Engine.Run(1);
        }
        // The game over screen appears one second after the count shows 1.
        Engine.Run(1);
        Assert.False(Shown("ReviveScreen"));
        Assert.True(Shown("GameOverScreen"));
        Assert.Contains(Text("txt_GameScreen"), gm.screenAnimation.GameOverTexts);
    }

    [Fact]
    public void StrengthGivesThreeHeartsThatEachTakeAHit()
    {
        // With 2 strength charges, one click leaves 1 and gives three hearts. While any heart is
        // left, both power buttons stay disabled.
        Open(("StrentPower", 2), ("InvisiblePower", 1));
        Play();
        Engine.Run(0.7f);
        Assert.True(Program.Click("ButtonStrenth"));
        Assert.Equal(1, PlayerPrefs.GetInt("StrentPower"));
        for (int hearts = 3; hearts > 0; hearts--)
        {
            Assert.Equal(hearts, gm.Hearts.Count(h => h.activeSelf));
            Assert.False(gm.ButtonStrenth.interactable || gm.Buttoninvisible.interactable);
            Meet(Obstacle());
            Assert.True(gm.Player.activeSelf);
        }
        Assert.Equal(0, gm.Hearts.Count(h => h.activeSelf));
        Assert.True(gm.ButtonStrenth.interactable && gm.Buttoninvisible.interactable);
        // The fourth hit, with no hearts left, ends the run.
        Meet(Obstacle());
        Assert.True(gm.isGameOver);
    }

    [Fact]
    public void TheLeftEdgeEndsTheRunEvenWithHearts()
    {
        Open(("StrentPower", 1));
        Play();
        Engine.Run(0.5f);
        Program.Click("ButtonStrenth");
        // The wall ends the run at once, and all three hearts are still shown.
        Meet(Program.Find("NW_Wall"));
        Assert.Equal(3, gm.Hearts.Count(h => h.activeSelf));
        Assert.True(gm.isGameOver);
        Assert.False(gm.Player.activeSelf);
    }

    [Fact]
    public void StonesRollBelowThePenguinAfterTheLevelsIntervalAndHit()
    {
        Open();
        Play();
        Collider2D penguin = gm.Player.GetComponent<Collider2D>();
        penguin.enabled = false;
        // After 20.5 s there is still no stone, even though level 1's interval is 20 s. The loop
        // then steps frame by frame until the first stone appears.
        Engine.Run(20.5f);
        Assert.DoesNotContain(gm.stonManager.StoneObstacles, s => s.activeSelf);
        while (!gm.stonManager.StoneObstacles.Any(s => s.activeSelf))
            Engine.Frame();
        StonObstacle stone = gm.stonManager.StoneObstacles.First(s => s.activeSelf).GetComponent<StonObstacle>();
        float below = Player.position.y - stone.transform.position.y;
        // The stone is expected to start 12 to 17.1 units below the penguin.
        Assert.InRange(below, 12, 17.1f);
        Vector3 start = stone.Stone.position;
        Engine.Run(1);
        // The stone rolls: within a second it has moved sideways and turned.
        Assert.NotEqual(start.x, stone.Stone.position.x);
        Assert.NotEqual(0, stone.Stone.eulerAngles.z);
        penguin.enabled = true;
        Meet(stone.Stone.gameObject);
        Assert.True(gm.isGameOver);
    }

    [Fact]
    public void InvisibilityLetsHitsPassForTenSeconds()
    {
        Open(("InvisiblePower", 1));
        Play();
        Engine.Run(0.7f);
        Program.Click("Buttoninvisible");
        Assert.Equal(0, PlayerPrefs.GetInt("InvisiblePower"));
        // Invisibility shows the penguin at half opacity, alpha 0.5.
        Assert.Equal(0.5f, gm.FinalPlayer.GetComponent<SpriteRenderer>().color.a);
        Meet(Obstacle());
        // The two hits fall about 0.05 s and 9.1 s after the click, and both are inside the ten
        // seconds.
        Engine.Run(9);
        Meet(Obstacle());
        Assert.True(gm.Player.activeSelf);
        Assert.False(gm.isGameOver);
        // By 10 s full opacity is back and the timer text is gone. The next hit ends the run.
        Engine.Run(1);
        Assert.Equal(1, gm.FinalPlayer.GetComponent<SpriteRenderer>().color.a);
        Assert.False(Shown("txt_TimerForInvisible"));
        Meet(Obstacle(2));
        Assert.True(gm.isGameOver);
    }

    [Fact]
    public void AreaBlastClearsTheObstaclesAndStonesItReaches()
    {
        Open(("SpeedPower", 1));
        Play();
        Engine.Run(0.2f);
        GameObject obstacle = Obstacle();
        // The obstacle is put 1.5 units right of the penguin and 2 units below it, and the stone
        // 8.5 units left and 2 below. The blast is expected to clear both within half a second.
        obstacle.transform.position = Player.position + new Vector3(1.5f, -2);
        GameObject stone = gm.stonManager.StoneObstacles[0];
        stone.transform.position = Player.position + new Vector3(-8.5f, -2);
        stone.SetActive(true);
        Program.Click("ButtonSpeed");
        Assert.Equal(0, PlayerPrefs.GetInt("SpeedPower"));
        Engine.Run(0.5f);
        Assert.False(obstacle.transform.parent.gameObject.activeSelf);
        Assert.False(stone.GetComponent<StonObstacle>().StoneParent.gameObject.activeSelf);
        Assert.False(gm.BlastPower.gameObject.activeSelf);
        Assert.True(gm.Player.activeSelf);
    }

    [Fact]
    public void TheShopSellsPowersForTheirPrices()
    {
        Open(("Coins", 100));
        Program.Click("Shop");
        Assert.True(Shown("ShopScreen"));
        Program.Click("ButtonStrentPurchase");
        Program.Click("ButtoninvisiblePurchase");
        Program.Click("ButtonThunderPurchase");
        // 100 − 20 − 30 − 40 leaves 10 coins.
        Assert.Equal("10", Text("txt_Coins"));
        Assert.Equal(new[] { 1, 1, 1 }, new[] { "StrentPower", "InvisiblePower", "SpeedPower" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.False(gm.ButtonStrentPurchase.interactable);
        // The disabled button is clicked anyway; the coins and charges must not change.
        Program.Click("ButtonStrentPurchase");
        Assert.Equal(10, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("StrentPower"));
        Program.Click("ShopClose");
        Assert.False(Shown("ShopScreen"));
    }

    [Theory]
    [InlineData("BtnReviveCoinPurchase", 30, 0)]
    [InlineData("BtnReviveAd", 0, 0)]
    public void ReviveOnceBringsThePenguinBack(string button, int coins, int coinsAfter)
    {
        // Paying 30 coins leaves 0. The ad row starts with 0 coins and must still have 0, and it
        // prints a line about a rewarded ad.
        Open(("Coins", coins));
        Play(taps: 3);
        Meet(Obstacle());
        // Four seconds passes the roughly 3.5 s wait before the revive screen.
        Engine.Run(4);
        string log = Log(() => Program.Click(button));
        Assert.Equal(button == "BtnReviveAd", log.Contains("rewarded ad"));
        Assert.Equal(coinsAfter, PlayerPrefs.GetInt("Coins"));
        Assert.False(Shown("ReviveScreen"));
        Assert.True(gm.Player.activeSelf);
        // The revived penguin is put back at x 0. A 5 s timer then holds the progress still until
        // it has run out.
        Assert.Equal(0, Player.position.x);
        Assert.Equal("5", Program.Find("reviveTimer").transform.GetChild(0).GetComponent<Text>().text);
        string percent = Text("txt_ProgressPer");
        Engine.Run(4.9f);
        Assert.Equal(percent, Text("txt_ProgressPer"));
        Assert.True(Shown("reviveTimer"));
        Engine.Run(0.7f);
        Assert.False(Shown("reviveTimer"));
        Assert.NotEqual(percent, Text("txt_ProgressPer"));
        // A run is revived only once. The second hit goes straight to the game over screen, with
        // no revive screen.
        Meet(Obstacle(2));
        Engine.Run(3.6f);
        Assert.False(Shown("ReviveScreen"));
        Assert.True(Shown("GameOverScreen"));
    }

    [Fact]
    public void ALevelRunsToOneHundredPercentAndNextLoadsTheNextLevel()
    {
        Open(("PrvProgress", 0));
        // SetFloat replaces the int that Open stored, since the stub's GetFloat reads only values
        // stored as floats.
        PlayerPrefs.SetFloat("PrvProgress", 40);
        Play();
        gm.Player.GetComponent<Collider2D>().enabled = false;
        // Reaching 100% from 40% takes between 61.5 s and 62 s with the collider off.
        Engine.Run(61.5f);
        Assert.False(Shown("LevelCompletScreen"));
        Engine.Run(0.5f);
        Assert.True(Shown("LevelCompletScreen"));
        Assert.Equal("100%", Text("txt_ProgressPer"));
        Assert.Equal(1, gm.Progress.fillAmount);
        Assert.True(gm.levelCompletParticle.isPlaying);
        // Finishing raises the saved level and removes the best-progress key.
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.False(PlayerPrefs.HasKey("PrvProgress"));
        Program.Click("Next");
        Engine.Run(1);
        Assert.Equal("2", Text("txt_CurrentLevel"));
        Play();
        Engine.Run(0.7f);
        // Level 2 shows 8 obstacles per piece, one more than level 1.
        Assert.Equal(8, gm.poolobjs[1].Obstacles.Count(o => o.activeSelf));
    }

    [Fact]
    public void TheBestProgressShowsOnTheSecondBarAfterARestart()
    {
        Open();
        Play(taps: 3);
        Meet(Obstacle());
        string best = Text("txt_ProgressPer");
        Assert.NotEqual("0%", best);
        Engine.Run(10);
        Program.Click("Restart");
        Engine.Run(1);
        Play();
        Engine.Run(0.2f);
        Assert.True(Shown("prvTag"));
        Assert.Equal(best, Text("txt_PrvProgressPer"));
        // The second bar's fill is 0.15 + 0.007 × the best percent; for example, 40% gives 0.43.
        Assert.Equal(0.15f + 0.007f * int.Parse(best.TrimEnd('%')), gm.PrvProgress.fillAmount, 4);
    }

    [Theory]
    [InlineData("Restart")]
    [InlineData("Home")]
    public void AfterGameOverTheSameLevelLoadsAgainWithCoinsAndCharges(string button)
    {
        // Restart and Home each print an interstitial line. The level, coins and strength charges
        // must survive the reload.
        Open(("CurrentLevel", 3), ("Coins", 5), ("StrentPower", 2));
        Play();
        Engine.Run(0.5f);
        Meet(Obstacle());
        Engine.Run(10);
        Assert.Contains("interstitial", Log(() => Program.Click(button)));
        Engine.Run(1);
        Assert.True(Shown("MainScreen"));
        Assert.Equal("3", Text("txt_CurrentLevel"));
        Assert.Equal("5", Text("txt_Coins"));
        Assert.Equal("2", gm.txt_strenth.text);
    }

    [Fact]
    public void SoundMutesMusicAndEffectsAcrossAReload()
    {
        Open();
        Program.Click("Sound");
        Assert.True(SoundManager.instance.MusicSource.mute && SoundManager.instance.SfxSource.mute);
        // Starting the program again reloads the scene; mute must still be on afterwards.
        Program.Start();
        Assert.True(SoundManager.instance.MusicSource.mute && SoundManager.instance.SfxSource.mute);
        Engine.Run(1);
        Program.Click("Sound");
        Assert.False(SoundManager.instance.MusicSource.mute || SoundManager.instance.SfxSource.mute);
    }

    [Fact]
    public void RateUsOpensTheStorePage()
    {
        Open();
        // The stub's OpenURL prints the address, so the capture holds the store address.
        Assert.Contains("OpenURL: " + gm.RateUsUrl, Log(() => Program.Click("RateUs")));
    }

    [Fact]
    public void EachLevelsTreeAndFromLevelElevenHoloObstacles()
    {
        // At level 9, every obstacle's sixth sprite is expected to be the third tree.
        Open(("CurrentLevel", 9));
        Assert.All(gm.poolobjs.SelectMany(p => p.Obstacles), o => Assert.Same(gm.Trees[2], o.transform.GetChild(0).GetComponent<ObstacleGenerateRandom>().obstacleSprites[5]));
        Open(("CurrentLevel", 11));
        string log = Log(() =>
        {
            Play();
            Engine.Run(0.7f);
        });
        // No printed output may mention an exception while level 11 plays.
        Assert.DoesNotContain("Exception", log);
        var shown = gm.poolobjs[1].Obstacles.Concat(gm.poolobjs[2].Obstacles).Where(o => o.activeSelf).ToList();
        var holo = shown.Where(o => o.transform.Find("Holo").gameObject.activeSelf && !o.transform.Find("Tree").gameObject.activeSelf).ToList();
        // At least half of the shown obstacles, but not all of them, are holo ones.
        Assert.InRange(holo.Count, shown.Count / 2, shown.Count - 1);
        Assert.All(holo, o => Assert.True(o.transform.Find("Holo").GetComponent<Collider2D>().enabled));
        Assert.All(holo, o => Assert.NotNull(o.transform.Find("Holo").GetComponent<SpriteRenderer>().sprite));
        // Past the last progress colour the colours start again from the first.
        Open(("CurrentLevel", 21));
        // Level 21 is past the last progress colour.
        Assert.Equal("22", Text("txt_NextLevel"));
        Assert.Equal(gm.ColorOfPogress[0], gm.Progress.color);
    }

    [Fact]
    public void AWorldButtonGrowsWhilePressedAndFiresOnRelease()
    {
        Open();
        Transform shop = Program.Find("Shop").transform;
        // Engine.Tap presses the Shop object at its own position.
        Engine.Tap(shop.position, shop.gameObject);
        Engine.Frame();
        // After one frame the button is at scale 1.1 and the shop is still closed. The next frame
        // returns it to scale 1 and opens the shop.
        Assert.Equal(1.1f, shop.localScale.x, 4);
        Assert.False(Shown("ShopScreen"));
        Engine.Frame();
        Assert.Equal(1, shop.localScale.x);
        Assert.True(Shown("ShopScreen"));
    }
}
