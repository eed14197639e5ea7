// The game's one scene, "Game", built in code: the objects, components and field values that a
// Unity scene file would hold, and the buttons' wiring. World objects are in world units; the
// objects under Canvas sit at pixel positions on the 1080x1920 screen.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to the parent: pixels under
    /// Canvas, units in the world. SetActive during Build calls no script, since the Engine holds
    /// callbacks until the build ends.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Makes a new object just to carry one component, and returns that component rather than the
    /// object.
    /// </summary>
    static T Add<T>(string name, Transform parent, float x = 0, float y = 0, bool active = true) where T : Component, new() =>
        Make(name, parent, x, y, active).AddComponent<T>();

    /// <summary>
    /// The tag goes on the object itself. Every collider made here is a trigger, which the Engine
    /// requires before it reports a contact.
    /// </summary>
    static BoxCollider2D Trigger(GameObject go, float width, float height, string tag)
    {
        go.tag = tag;
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = true;
        return box;
    }

    /// <summary>
    /// Names count from 1: Sprites("Rock", 6) gives Rock1 to Rock6.
    /// </summary>
    static Sprite[] Sprites(string name, int count) => Enumerable.Range(1, count).Select(i => new Sprite { name = name + i }).ToArray();

    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// The listener runs when the Engine releases a tap on this object, and only while interactable
    /// is true.
    /// </summary>
    static Button UIButton(string name, Transform parent, float x, float y, UnityAction click, bool interactable = true)
    {
        var button = Add<Button>(name, parent, x, y);
        button.onClick.AddListener(click);
        button.interactable = interactable;
        return button;
    }

    // A world button on the main screen: ButtonXX grows while pressed and fires on release.
    static Transform WorldButton(string name, Transform parent, float x, float y, UnityAction click)
    {
        var button = Add<ButtonXX>(name, parent, x, y);
        button.invoke = new UnityEvent();
        button.invoke.AddListener(click);
        button.Scale = new Vector3(0.1f, 0.1f, 0);
        return button.transform;
    }

    public static void Build()
    {
        // One object carries the managers and both audio sources. Their fields are filled in after
        // AddComponent but before Awake, because Awake runs only once Build has returned, so
        // SoundManager finds MusicSource and SfxSource already set.
        var manager = new GameObject("GameManager");
        var gm = manager.AddComponent<GameManagerScript>();
        var play = manager.AddComponent<PlayManagerScript>();
        var sound = manager.AddComponent<SoundManager>();
        sound.MusicSource = manager.AddComponent<AudioSource>();
        sound.SfxSource = manager.AddComponent<AudioSource>();
        manager.AddComponent<AdMangaer>();
        gm.playManagerScript = play;
        gm.RateUsUrl = "https://play.google.com/store/apps/details?id=com.example.penguinsurf";
        // poolingChangedValue equals the 21-unit spacing of the three slope pieces built below.
        play.poolingSpeed = 3;
        play.poolingChangedValue = 21;

        var cam = Make("Main Camera", null);
        cam.tag = "MainCamera";
        // z is -10 and orthographicSize is 10, so the camera sees 10 units above and below its
        // centre. Program.Click uses the same size to turn world points into pixels.
        cam.transform.localPosition = new Vector3(0, 0, -10);
        var camera = cam.AddComponent<Camera>();
        camera.orthographicSize = 10;
        play.camTrans = cam.transform;

        // The player is a child of the camera, so it sits 4 units above the camera's centre and
        // moves with it.
        var player = Make("Player", cam.transform, 0, 4);
        var playerManager = player.AddComponent<PlayerManager>();
        playerManager.obstacleTouchEvent = new UnityEvent();
        playerManager.PowerTouchEvent = new UnityEvent();
        playerManager.CoinTouchEvent = new UnityEvent();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Rigidbody2D>().gravityScale = 0;
        player.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        Make("Trail", player.transform, active: false);
        var blast = Make("BlastPower", player.transform, active: false);
        blast.AddComponent<BlastPower>();
        // BlastPower starts inactive with an Untagged trigger. As a child of the player, it sits
        // on the player's position when switched on.
        Trigger(blast, 1, 1, "Untagged");
        blast.AddComponent<Rigidbody2D>().gravityScale = 0;
        var playerSprite = Make("PlayerSprite", player.transform);
        playerSprite.AddComponent<SpriteRenderer>();
        gm.Player = player;
        gm.FinalPlayer = playerSprite;
        gm.BlastPower = blast.transform;
        play.Player = player.transform;
        gm.thunderPower = Add<SpriteRenderer>("Thunder", player.transform, active: false);

        // Three pieces of slope, 21 units each; the front one is moved below the others as the camera passes it.
        var pool = Make("Pool", null);
        play.poolObjectTrans = pool.transform;
        gm.poolobjs = new PoolObject[3];
        for (int p = 0; p < 3; p++)
        {
            // Each PoolObject sits inside a holder named PieceN placed at y = -21 × N, so the
            // pieces start at 0, -21 and -42. The PoolObject itself starts inactive.
            var piece = Add<PoolObject>("PoolObject", Make("Piece" + p, pool.transform, 0, -21 * p).transform, active: false);
            piece.Obstacles = new List<GameObject>();
            piece.Coin = new List<GameObject>();
            piece.Powers = new List<GameObject>();
            gm.poolobjs[p] = piece;
            for (int i = 0; i < 21; i++)
            {
                // x = i × 4 mod 9 - 4 steps through -4, 0, 4, -1, 3 and so on, always within -4 to
                // 4. Meanwhile y runs from 10 down to -10, one unit per row.
                var obstacle = Make("Obstacle", piece.transform, i * 4 % 9 - 4, 10 - i);
                Add<ObstacleGenerateRandom>("Tree", obstacle.transform).obstacleSprites = Sprites("Rock", 6);
                // The Tree was the obstacle's first child, so GetChild(0) returns it, and the
                // sprite renderer goes on the same object as its ObstacleGenerateRandom.
                obstacle.transform.GetChild(0).gameObject.AddComponent<SpriteRenderer>();
                // The Holo variant starts inactive, while Obs_Collider is the obstacle's trigger
                // that starts active. Both are tagged Obstacle.
                var holo = Add<ObstacleHoloGenerateRandom>("Holo", obstacle.transform, active: false);
                holo.obstacleSprites = Sprites("Holo", 3);
                holo.gameObject.AddComponent<SpriteRenderer>();
                Trigger(holo.gameObject, 0.6f, 0.6f, "Obstacle");
                Trigger(Make("Obs_Collider", obstacle.transform), 0.6f, 0.6f, "Obstacle");
                piece.Obstacles.Add(obstacle);
            }
            for (int i = 0; i < 8; i++)
            {
                // x = i × 5 mod 9 - 4 gives -4, 1, -3, 2 and so on. y falls 2.6 per coin, from 9.5
                // for the first to -8.7 for the eighth.
                var coin = Make("Coin", piece.transform, i * 5 % 9 - 4, 9.5f - i * 2.6f);
                Trigger(coin, 0.5f, 0.5f, "Coin");
                piece.Coin.Add(coin);
            }
            for (int i = 0; i < 3; i++)
            {
                // There are three powers per piece, at x -3, 0, 3 and y 6, -1, -8. Each
                // ObstacleGenerateRandom is given three sprites named after the powers instead of
                // rocks.
                var power = Make("Power", piece.transform, 3 * i - 3, 6 - 7 * i);
                Trigger(power, 0.6f, 0.6f, "Power");
                power.AddComponent<SpriteRenderer>();
                power.AddComponent<ObstacleGenerateRandom>().obstacleSprites = new[] { "Strength", "Invisibility", "Blast" }.Select(n => new Sprite { name = n }).ToArray();
                piece.Powers.Add(power);
            }
        }

        var stones = Add<StoneObstacleManager>("Stones", null);
        stones.Player = player.transform;
        stones.StoneObstacles = new GameObject[3];
        gm.stonManager = stones;
        for (int i = 0; i < 3; i++)
        {
            var stone = Add<StonObstacle>("StonObstacle", stones.transform, active: false);
            // Only the middle stone, i = 1, is left: its StartPos is at x -7 and its EndPos at 7.
            // The other two run from 7 to -7.
            stone.isLeft = i == 1;
            float start = stone.isLeft ? -7 : 7;
            stone.StartPos = Make("StartPos", stone.transform, start).transform;
            stone.EndPos = Make("EndPos", stone.transform, -start).transform;
            stone.StoneParent = Make("StoneParent", stone.transform).transform;
            // The Stone and its Trail share StoneParent, so moving StoneParent moves both. Only
            // the Stone carries the Obstacle-tagged trigger.
            stone.Stone = Make("Stone", stone.StoneParent).transform;
            Trigger(stone.Stone.gameObject, 1, 1, "Obstacle");
            stone.Trail = Make("Trail", stone.StoneParent);
            stones.StoneObstacles[i] = stone.gameObject;
        }

        // The screen's corners; the walls on the left and right keep the penguin on the screen.
        float halfWidth = 10 * 1080 / 1920f;
        Add<NE_Reposition>("NE", cam.transform, halfWidth, 10).cam = camera;
        Add<NW_Reposition>("NW", cam.transform, -halfWidth, 10).cam = camera;
        Add<SE_Reposition>("SE", cam.transform, halfWidth, -10).cam = camera;
        Add<SW_Reposition>("SW", cam.transform, -halfWidth, -10).cam = camera;
        // Find("NE") relies on NE having been added just above. Each wall sits 10 units below its
        // top corner, level with the camera's centre on that edge. At 40 units tall it spans twice
        // the view, as an Obstacle trigger.
        Trigger(Make("NE_Wall", cam.transform.Find("NE"), 0, -10), 0.2f, 40, "Obstacle");
        Trigger(Make("NW_Wall", cam.transform.Find("NW"), 0, -10), 0.2f, 40, "Obstacle");

        var uiCamera = Make("UICamera", null);
        uiCamera.AddComponent<Camera>();
        uiCamera.AddComponent<ScreenWiseSet>();
        Add<ScaleWithScreenSize>("Background", null).gameObject.AddComponent<SpriteRenderer>();
        Add<InputSliderScript>("InputSlider", null).playerTrans = player.transform;
        play.dragParticle = Add<ParticleSystem>("DragParticle", null);
        gm.levelCompletParticle = Add<ParticleSystem>("LevelCompleteParticle", null);
        // 21 colours: (0, 1, 0.5) at i = 0, then (0.5, 0.5, 0.5) at i = 10, then (1, 0, 0.5) at i
        // = 20.
        gm.ColorOfPogress = Enumerable.Range(0, 21).Select(i => new Color(i / 20f, 1 - i / 20f, 0.5f)).ToArray();
        gm.Trees = Sprites("Tree", 7);
        gm.ThunderPowerSprites = Sprites("Thunder", 8);
        gm.ButtonClickClip = Clip("ButtonClick");
        gm.ShopBuyButtonClip = Clip("ShopBuy");
        gm.LevelCompletClip = Clip("LevelComplete");
        gm.LevelFailClip = Clip("LevelFail");
        gm.DirectionChangeClip = Clip("DirectionChange");
        gm.invisiblePowerStartClip = Clip("InvisibleStart");
        gm.touchCoinClip = Clip("Coin");
        gm.touchPowerClip = Clip("Power");
        gm.CollideWithObstacle = Clip("Collide");
        gm.tunderPowerStartClip = Clip("ThunderStart");

        // The falling penguin and board shown after a crash.
        var anim = Add<ScreenAnimationScript>("Canvas", null);
        var canvas = anim.transform;
        gm.screenAnimation = anim;
        // FackPlayer hangs from the camera, not the Canvas, so it and the falling penguin and
        // board are in world units.
        anim.FackPlayer = Make("FackPlayer", cam.transform).transform;
        anim.tran_Penguin = Make("FallingPenguin", anim.FackPlayer, 0, 0.3f, false).transform;
        anim.tran_surfbord = Make("FallingSurfboard", anim.FackPlayer, 0, -0.3f, false).transform;

        // The HUD.
        gm.Progress = Add<Image>("Progress", canvas, 540, 1800);
        gm.PrvProgress = Add<Image>("PrvProgress", canvas, 540, 1780);
        // Both bars start 15 percent full; Show prints Progress.fillAmount to three decimals.
        gm.Progress.fillAmount = gm.PrvProgress.fillAmount = 0.15f;
        gm.tag = Add<Image>("Tag", canvas, 140, 1800);
        gm.Border = Add<Image>("Border", canvas, 540, 1800);
        gm.ProgressPos1 = Make("ProgressPos1", canvas, -400).transform;
        gm.ProgressPos2 = Make("ProgressPos2", canvas, 400).transform;
        gm.PerLable = Make("PerLable", canvas, 140, 1850).transform;
        gm.txt_ProgressPer = Add<Text>("txt_ProgressPer", gm.PerLable);
        gm.txt_ProgressPer.text = "0%";
        gm.prvTag = Make("prvTag", canvas, 140, 1740).transform;
        gm.txt_PrvProgressPer = Add<Text>("txt_PrvProgressPer", gm.prvTag);
        gm.txt_CurrentLevel = Add<Text>("txt_CurrentLevel", canvas, 80, 1800);
        gm.txt_NextLevel = Add<Text>("txt_NextLevel", canvas, 1000, 1800);
        gm.txt_Coins = Add<Text>("txt_Coins", canvas, 980, 1680);
        gm.txt_Coins.text = "0";
        // Three hearts at x 60, 140 and 220, all inactive. They share one name, which is how Show
        // counts the active ones.
        gm.Hearts = Enumerable.Range(0, 3).Select(i => Make("Heart", canvas, 60 + 80 * i, 1680, false)).ToArray();
        // The three power buttons pass 0, 1 and 2 to Action_ActivePower. They start
        // non-interactable, so a click on them does nothing while they stay off.
        gm.ButtonStrenth = UIButton("ButtonStrenth", canvas, 270, 100, () => gm.Action_ActivePower(0), false);
        gm.Buttoninvisible = UIButton("Buttoninvisible", canvas, 540, 100, () => gm.Action_ActivePower(1), false);
        gm.ButtonSpeed = UIButton("ButtonSpeed", canvas, 810, 100, () => gm.Action_ActivePower(2), false);
        // Each badge is a child of its button, 60 pixels right of it and 60 up, and holds that
        // power's Text.
        gm.txt_strenth = Add<Text>("txt_strenth", Make("Badge", gm.ButtonStrenth.transform, 60, 60).transform);
        gm.txt_invisible = Add<Text>("txt_invisible", Make("Badge", gm.Buttoninvisible.transform, 60, 60).transform);
        gm.txt_speed = Add<Text>("txt_speed", Make("Badge", gm.ButtonSpeed.transform, 60, 60).transform);
        // The invisible timer and the revive timer start hidden. No field keeps txt_ReviveTimer,
        // so it is reached only through reviveTimer's hierarchy.
        gm.txt_TimerForInvisible = Add<Text>("txt_TimerForInvisible", Make("InvisibleTimer", canvas, 540, 1500, false).transform);
        gm.reviveTimer = Make("reviveTimer", canvas, 540, 1200, false);
        Add<Text>("txt_ReviveTimer", gm.reviveTimer.transform);

        var main = Make("MainScreen", canvas);
        gm.MainScreen = main;
        // The four main buttons start at y -300, below the screen's 0 to 1920 range, and Play and
        // Shop share the start point. The Pos objects hold points up on the screen. Since they sit
        // under Canvas, these buttons are clicked at their pixel position.
        anim.PlayButton = WorldButton("Play", main.transform, 540, -300, gm.Action_StartGame);
        anim.SoundButton = WorldButton("Sound", main.transform, 340, -300, gm.Action_Sound);
        anim.ShopButton = WorldButton("Shop", main.transform, 540, -300, gm.Action_Shop);
        anim.RateusButton = WorldButton("RateUs", main.transform, 740, -300, gm.Action_RateUsButton);
        // The title starts at y 2200, above the screen's top at 1920, while PosTitle is at 1400.
        anim.Title = Make("Title", main.transform, 540, 2200).transform;
        anim.PosPlayButton = Make("PosPlay", main.transform, 540, 800).transform;
        anim.PosSoundButton = Make("PosSound", main.transform, 340, 600).transform;
        anim.PosShopButton = Make("PosShop", main.transform, 540, 600).transform;
        anim.PosRateusButton = Make("PosRateUs", main.transform, 740, 600).transform;
        anim.posTitle = Make("PosTitle", main.transform, 540, 1400).transform;
        UIButton("Share", main.transform, 540, 400, gm.Action_Share);

        // The other screens start inactive. Their names are the ones Program.Screens lists, so
        // Show reports each one while it is active.
        var shop = Make("ShopScreen", canvas, active: false);
        gm.ShopScreen = shop;
        gm.ButtonStrentPurchase = UIButton("ButtonStrentPurchase", shop.transform, 540, 1200, () => gm.Action_PowerPurchase(0));
        gm.ButtoninvisiblePurchase = UIButton("ButtoninvisiblePurchase", shop.transform, 540, 1000, () => gm.Action_PowerPurchase(1));
        gm.ButtonThunderPurchase = UIButton("ButtonThunderPurchase", shop.transform, 540, 800, () => gm.Action_PowerPurchase(2));
        UIButton("ShopClose", shop.transform, 900, 1500, gm.Action_ShopClose);

        var revive = Make("ReviveScreen", canvas, active: false);
        gm.ReviveScreen = revive;
        anim.ReviveScreenParent = Make("RevivePopup", revive.transform, 540, 1000).transform;
        anim.ReviveBg = Add<Image>("ReviveBg", revive.transform, 540, 960);
        anim.txt_ReviveScreen = Add<Text>("txt_ReviveScreen", revive.transform, 540, 1200);
        // true picks the coin revive, false the ad revive.
        gm.BtnReviveCoinPurchase = UIButton("BtnReviveCoinPurchase", revive.transform, 540, 800, () => gm.Action_ReviveButton(true));
        UIButton("BtnReviveAd", revive.transform, 540, 600, () => gm.Action_ReviveButton(false));

        // Each background is a sibling of its screen under Canvas, not a child, so it is switched
        // on its own.
        anim.GameOverBg = Make("GameOverBg", canvas, 540, 960, false);
        var over = Make("GameOverScreen", canvas, active: false);
        gm.GameOverScreen = over;
        anim.GameOverPop = Make("GameOverPop", over.transform, 540, 1100).transform;
        anim.GameOverMessagePop = Make("GameOverMessagePop", over.transform, 540, 1400).transform;
        anim.txt_GameScreen = Add<Text>("txt_GameScreen", anim.GameOverMessagePop);
        // Bear starts 300 pixels left of its screen's origin, and PosBear is 300 pixels to the
        // right.
        anim.Bear = Make("Bear", over.transform, -300, 700).transform;
        anim.PosBear = Make("PosBear", over.transform, 300, 700).transform;
        anim.GameOverTexts = new List<string> { "So close!", "Mind the trees!", "Try again!" };
        UIButton("Home", over.transform, 340, 400, gm.Action_HomeButton);
        UIButton("Restart", over.transform, 740, 400, gm.Action_RestartButton);

        anim.LevelComplertBg = Make("LevelComplertBg", canvas, 540, 960, false);
        var complete = Make("LevelCompletScreen", canvas, active: false);
        gm.LevelCompletScreen = complete;
        anim.LevelComplitPop = Make("LevelComplitPop", complete.transform, 540, 1100).transform;
        anim.LevelCompletMessagePop = Make("LevelCompletMessagePop", complete.transform, 540, 1400).transform;
        anim.txt_LevelComplit = Add<Text>("txt_LevelComplit", anim.LevelCompletMessagePop);
        anim.Peguin = Make("Peguin", complete.transform, -300, 700).transform;
        anim.PosPeguin = Make("PosPeguin", complete.transform, 300, 700).transform;
        anim.LevelCompliteTexts = new List<string> { "Well done!", "Great ride!", "Level complete!" };
        // Next calls Action_NextLevelButton. Replay calls Action_RestartGame, not the Game Over
        // screen's Action_RestartButton.
        UIButton("Next", complete.transform, 740, 400, gm.Action_NextLevelButton);
        UIButton("Replay", complete.transform, 340, 400, gm.Action_RestartGame);
    }
}
